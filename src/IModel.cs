/*
 * A cloneable, change-notifying key/value model that validates, tracks unsaved changes, loads,
 * reloads, saves and clears its data, and tests whether given data is compatible.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;

namespace evbelor
{
    public interface IModel : ICloneable, INotifyPropertyChanged
    {
        bool Validate(string propertyName, string value);
        bool Validate();
        string ValidationResult { get; }
        bool IsDirty { get; set; }
        void Load(Dictionary<string, string> modelData, bool clear);
        void Reload();
        void Save();
        void Clear();
        bool IsCompatibleModel(Dictionary<string, string> modelData);
        Dictionary<string, string> ModelData { get; }
    }
}
