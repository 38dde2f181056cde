/*
 * Holds a device's configuration as a string-keyed dictionary of model values, with typed get and
 * set helpers that fall back to defaults, plus a device type and a caption description. Load
 * merges incoming data into the dictionary and then Reload copies the caption back into
 * DeviceTypeDesc, while Save writes the caption and a fixed signal timer back into it, so the
 * dictionary is the state these steps share. Compatibility checks test incoming data against
 * per-type defaults and regex match codes from the factory. Hex vendor and product id lists split
 * on '|' are compared pairwise.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.ComponentModel;

namespace evbelor
{
    public class DeviceConfig : IDeviceConfig, IModel, ICloneable, INotifyPropertyChanged
    {
        private DeviceType _deviceType;
        private string _deviceTypeDesc;
        private bool _isDirty;
        /// <summary>
        /// Backing store for all model values, kept as strings; the ModelData setter can replace
        /// this whole instance, and Reload, Save and Clear then work on the new one.
        /// </summary>
        private Dictionary<string, string> _modelData = new Dictionary<string, string>();        
        
        public static string GetDeviceTypeDescription(DeviceType deviceType)
        {
            return DeviceConfigFactory.GetDeviceTypeDescription(deviceType);	
        }

        public static string ExtendedConfigDescription { get { return "Extended Configuration"; } }		

        protected void FirePropertyChanged(String propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        protected string GetModelValue(string key, string defValue)
        {
            string value = defValue;
            if (_modelData.ContainsKey(key))
            {
                value = _modelData[key];
            }
            return value;
        }

        /// <summary>
        /// Returns defValue when the key is absent or its text is not a valid Int32, e.g. "3000"
        /// gives 3000 while "abc" or "" gives defValue; the reset on failure is needed because
        /// TryParse leaves value at 0.
        /// </summary>
        protected int GetModelValue(string key, int defValue)
        {
            int value = defValue;
            if (!_modelData.ContainsKey(key) || (!Int32.TryParse(_modelData[key], out value)))
            {
                value = defValue;
            }
            return value;
        }

        protected void SetModelValue(string key, string val)
        {
            _modelData[key] = val;
        }

        protected void SetModelValue(string key, int val)
        {
            _modelData[key] = val.ToString();
        }

        /// <summary>
        /// Splits on '|' and keeps only parts that start with "0x" in any case and parse as hex,
        /// e.g. "0x04D8|0x1234|abc" gives [0x04D8, 0x1234]. Parts that are dropped shift the
        /// positions of later entries, and a null argument throws.
        /// </summary>
        protected int[] GetHidIdList(string hidId)
        {
            var result = new List<int>();
            var hidIdParts = hidId.Split(new char[] {'|'});
            foreach (var hidIdPart in hidIdParts)
            {
                if (hidIdPart.ToLower().StartsWith("0x"))
                {
                    var val = -1;
                    if (int.TryParse(hidIdPart.Substring(2), NumberStyles.HexNumber, null, out val))
                    {
                        result.Add(val);
                    }
                }
            }
            return result.ToArray();
        }

        /// <summary>
        /// Pairs the i-th vid with the i-th pid on each side and returns true if any pair from the
        /// first lists equals any pair from the second; extra entries in the longer list of a side
        /// are ignored. E.g. "0x1|0x2" with "0xA|0xB" against "0x2" with "0xB" matches on (0x2,
        /// 0xB).
        /// </summary>
        protected bool CompareHidIdLists(string vid1, string pid1, string vid2, string pid2)
        {
            var vid1List = GetHidIdList(vid1);
            var pid1List = GetHidIdList(pid1);
            var vid2List = GetHidIdList(vid2);
            var pid2List = GetHidIdList(pid2);
            
            var minId1Len = Math.Min(vid1List.Length, pid1List.Length);
            for (var i1 = 0; i1 < minId1Len; i1++)
            {
                if (CompareHidIdLists(vid1List[i1], pid1List[i1], vid2List, pid2List))
                {
                    return true;
                }
            }
            return false;
        }

        protected bool CompareHidIdLists(int vid1, int pid1, int[] vid2, int[] pid2)
        {
            var minId2Len = Math.Min(vid2.Length, pid2.Length);
            for (var i2 = 0; i2 < minId2Len; i2++)
            {
                if ((vid1 == vid2[i2]) && (pid1 == pid2[i2]))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns false for a type with no defaults. Otherwise the key must be in both modelData
        /// and the defaults or in neither, and a key in neither counts as compatible. A present
        /// value is lowercased and tested against the key's match code, which is an unanchored
        /// Regex, so it can match anywhere unless the pattern anchors it; without a match code the
        /// value must equal the default ignoring case. DeviceTypeMatchCodes is indexed without a
        /// check, so it needs an entry for every type that has defaults.
        /// </summary>
        protected bool IsCompatibleModelValue(string key, Dictionary<string, string> modelData)
        {
            var result = DeviceConfigFactory.DeviceTypeDefaults.ContainsKey(DeviceType);
            if (result)
            {
                var defaults = DeviceConfigFactory.DeviceTypeDefaults[DeviceType];
                var matchCodes = DeviceConfigFactory.DeviceTypeMatchCodes[DeviceType];

                result = result && modelData.ContainsKey(key) == defaults.ContainsKey(key);
                if (result && modelData.ContainsKey(key))
                {
                    if (matchCodes.ContainsKey(key))
                    {
                        var matchCode = new Regex(matchCodes[key]);
                        result = matchCode.IsMatch(modelData[key].ToLower());
                    }
                    else
                    {
                        result = modelData[key].ToLower() == defaults[key].ToLower();
                    }
                }
            }
            return result;
        }

        public DeviceConfig(DeviceType deviceType, String deviceTypeDesc) 
        { 
            _deviceType = deviceType;
            _deviceTypeDesc = deviceTypeDesc;
        }

        public DeviceConfig(DeviceType deviceType)
        {
            _deviceType = deviceType;
            _deviceTypeDesc = GetDeviceTypeDescription(deviceType);
        }

        /// <summary>
        /// Copies the entries into this instance's own dictionary, so later changes to either
        /// config's model data do not affect the other.
        /// </summary>
        public DeviceConfig(DeviceConfig deviceConfig)
        {
            _deviceType = deviceConfig._deviceType;
            _deviceTypeDesc = deviceConfig._deviceTypeDesc;
            _modelData.Clear();

            foreach (var keyPair in deviceConfig._modelData)
            {
                _modelData.Add(keyPair.Key, keyPair.Value);
            }
        }

        /// <summary>
        /// Raises PropertyChanged only on an actual change; DeviceTypeDesc and the model data are
        /// left as they are.
        /// </summary>
        public DeviceType DeviceType
        {
            get { return _deviceType; }
            set
            {
                if (_deviceType != value)
                {
                    _deviceType = value;
                    FirePropertyChanged("DeviceType");
                }
            }
        }

        public String DeviceTypeDesc
        {
            get { return _deviceTypeDesc; }
            protected set { _deviceTypeDesc = value; }
        }

        public virtual string DeviceConfigDesc
        {
            get { return ""; }
        }

        public virtual Control[] ConfigControls
        {
            get
            {
                return new Control[] { };                
            }
        }

        /// <summary>
        /// Builds a new list on every read, so derived classes can override it to add or drop
        /// constraints.
        /// </summary>
        public virtual IDeviceConstraint[] ConfigConstraints
        {
            get
            {
                var constraints = new List<IDeviceConstraint>();

                constraints.Add(new DeviceConstraintValidType());
                constraints.Add(new DeviceConstraintUniqueCom());
                constraints.Add(new DeviceConstraintUniqueType());
                constraints.Add(new DeviceConstraintValidPlugin());

                return constraints.ToArray();
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;        
        
        #region ICloneable Members

        /// <summary>
        /// Always constructs the base type, so a derived class with extra state has to override
        /// this to clone as itself.
        /// </summary>
        public virtual object Clone()
        {
            return new DeviceConfig(this);
        }

        #endregion

        #region Bindable Validation

        public virtual bool Validate(String propertyName, String value)
        {
            return true;
        }

        public virtual bool Validate()
        {
            return true;
        }

        public string ValidationResult
        {
            get;
            protected set;
        }
        #endregion        

        #region Load/Save/IsDirty

        public virtual bool IsDirty
        {
            get { return _isDirty; }
            set 
            { 
                _isDirty = value;
            }
        }

        /// <summary>
        /// With clear false, incoming keys overwrite existing ones and other keys stay; Remove
        /// before Add avoids the exception Add throws on a duplicate key. Writes go through the
        /// virtual ModelData, while Reload reads _modelData directly.
        /// </summary>
        public virtual void Load(Dictionary<string, string> modelData, bool clear)
        {
            if (clear)
            {
                ModelData.Clear();
            }
            foreach (var modelItem in modelData)
            {
                ModelData.Remove(modelItem.Key);
                ModelData.Add(modelItem.Key, modelItem.Value);
            }
            Reload();
        }

        /// <summary>
        /// Leaves DeviceTypeDesc unchanged when there is no caption key, for example after Clear.
        /// </summary>
        public virtual void Reload()
        {
            if (_modelData.ContainsKey("caption"))
            {
                DeviceTypeDesc = _modelData["caption"];
            }
        }

        /// <summary>
        /// Replaces any signal_timer value loaded earlier with "3000" on every save.
        /// </summary>
        public virtual void Save()
        {
            _modelData["caption"] = DeviceTypeDesc;
            _modelData["signal_timer"] = "3000";
        }

        /// <summary>
        /// Resets the caption to the factory description for the current type, so a later Save
        /// writes that instead of a previously loaded caption.
        /// </summary>
        public virtual void Clear()
        {
            _modelData.Clear();
            DeviceTypeDesc = GetDeviceTypeDescription(DeviceType);
        }

        #endregion

        #region IModel

        public virtual Dictionary<string, string> ModelData 
        {
            get { return _modelData; }
            set { _modelData = value; }
        }

        public virtual bool IsCompatibleModel(Dictionary<string, string> modelData)
        {
            // default implementation - any derived class should override it
            return false;
        }

        #endregion
    }
}
