/*
 * Lists the plugin kinds, with Unknown as zero, and a plugin configuration model that adds its
 * type, descriptions, edit controls and slave ports.
 */
using System;
using System.Windows.Forms;

namespace evbelor
{
    public enum PluginType
    {
        Unknown = 0,
        Splitter,
        Concentrator,
        NfcBoarding,
        Converter,
        HKMacaoFilter
    }

    public interface IPluginConfig : IModel
    {
        PluginType PluginType { get; set; }
        string PluginTypeDesc { get; }
        string PluginConfigDesc { get; }
        Control[] ConfigControls { get; }
        string[] SlavePorts { get; }
    }
}
