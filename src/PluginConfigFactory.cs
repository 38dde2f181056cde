/*
 * Builds default model data and a plugin-to-device compatibility map for each plugin type, first
 * from the embedded XML resource and then from h2sdev.xml in the current directory, and then
 * registers one prototype config per plugin type. CreatePluginConfig hands out copies of those
 * prototypes with defaults reloaded, and GetPluginTypeFromModel asks each prototype whether some
 * model data belongs to it. All state sits in three static dictionaries shared by every caller.
 * Defaults must exist before RegisterPluginConfig runs, because a config whose type has no
 * defaults is silently not registered.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;

namespace evbelor
{
  public class PluginConfigFactory
  {
    /// <summary>
    /// Registered prototype configs keyed by plugin type; filled only by RegisterPluginConfig.
    /// </summary>
    private static Dictionary<PluginType, IPluginConfig> _pluginConfigs;
    /// <summary>
    /// Normalized default model data per plugin type, taken from the XML plus the Unknown fallback.
    /// </summary>
    private static Dictionary<PluginType, Dictionary<string, string>> _pluginTypeDefaults;
		/// <summary>
		/// Device types each plugin type accepts, built from the add and del constraints in the
		/// XML.
		/// </summary>
		private static Dictionary<PluginType, List<DeviceType>> _pluginDeviceMap;

		static PluginConfigFactory()
    {
      _pluginConfigs = new Dictionary<PluginType, IPluginConfig>();
      _pluginTypeDefaults = new Dictionary<PluginType, Dictionary<string, string>>();
			_pluginDeviceMap = new Dictionary<PluginType, List<DeviceType>>();

      // Must run before the registrations below, since RegisterPluginConfig skips any type without
      // defaults.
      GeneratePluginTypeDefaults();

      RegisterPluginConfig(new PluginConfig(PluginType.Unknown));
      RegisterPluginConfig(new PluginConfig(PluginType.HKMacaoFilter));
      RegisterPluginConfig(new PluginConfigConcentrator());
			RegisterPluginConfig(new PluginConfigSplitter());
      RegisterPluginConfig(new PluginConfigConverter());
			RegisterPluginConfig(new PluginConfigNfcBoarding());
    }

    protected static void GeneratePluginTypeDefaults()
    {
			_pluginTypeDefaults.Clear();
			_pluginDeviceMap.Clear();
			// The embedded resource loads first, and the external file then replaces defaults per
			// plugin type and adjusts the device map. On a load error a message box is shown and
			// whatever was loaded before the error stays in place.
			LoadPluginTypeDefaults(null);
			LoadPluginTypeDefaults("h2sdev.xml");

			// Guarantees Unknown has defaults, so it registers in the constructor even when
			// neither XML defines it.
			if (!_pluginTypeDefaults.ContainsKey(PluginType.Unknown))
			{
				Dictionary<string, string> md_unknown = new Dictionary<string,string>();

				// Plugin settings
				md_unknown["plugin"] = "";
				md_unknown["plugin_type"] = "";
				md_unknown["plugin_desc"] = PluginConfig.GetPluginTypeDescription(PluginType.Unknown);

				md_unknown["dev_dtr_state"] = "?";
				md_unknown["dev_rts_state"] = "?";

				_pluginTypeDefaults[PluginType.Unknown] = PluginConfig.NormalizeModelData(md_unknown);
			}
    }

		/// <summary>
		/// A null file name selects the embedded resource. Returns true on success, or false after
		/// showing the error to the user.
		/// </summary>
		protected static bool LoadPluginTypeDefaults(string fileName)
		{
			XmlDocument document = new XmlDocument();

			try
			{
				if (fileName == null)
				{
					document.LoadXml(Properties.Resources.h2sdev);
				}
				else
				{
					document.Load(fileName);
				}

				if (document.DocumentElement.Name != "h2sdev")
				{
					throw new Exception("Unexpected root element '" + document.DocumentElement.Name + "'.");
				}

				XmlNodeList xml_plugins = document.SelectNodes("/h2sdev/plugins/plugin");

				// first loop
				foreach (XmlElement xml_plugin in xml_plugins)
				{
					string plugin_type_string = xml_plugin.GetAttribute("type");
					// Enum.Parse is case-sensitive and throws on a name that is not a PluginType,
					// which ends processing of the rest of the file through the catch.
					PluginType plugin_type = (PluginType)Enum.Parse(typeof(PluginType), plugin_type_string);

					Dictionary<string, string> md_defaults = new Dictionary<string, string>();

					// load properties into model data dictionary
					XmlNodeList xml_props = xml_plugin.SelectNodes("property");
					foreach (XmlElement xml_prop in xml_props)
					{
						string k = xml_prop.GetAttribute("key");
						string v = xml_prop.GetAttribute("value");

						md_defaults[k] = v;
					}

					// A later plugin element of the same type replaces the earlier defaults
					// instead of merging with them.
					_pluginTypeDefaults[plugin_type] = PluginConfig.NormalizeModelData(md_defaults);
				}

				// second loop
				foreach (XmlElement xml_plugin in xml_plugins)
				{
					// Constraints are applied in a second pass over the same plugin elements, in
					// document order.
					string plugin_type_string = xml_plugin.GetAttribute("type");
					PluginType plugin_type = (PluginType)Enum.Parse(typeof(PluginType), plugin_type_string);

					// process constraints
					XmlNodeList xml_constraints = xml_plugin.SelectNodes("constraint");
					foreach (XmlElement xml_constraint in xml_constraints)
					{
						string str_device = null;
						// One element may carry both attributes, and add is applied first, so
						// add="*" with del="X" leaves every device type except X.
						if (xml_constraint.HasAttribute("add"))
						{
							str_device = xml_constraint.GetAttribute("add");
							if (str_device == "*")
							{
								// "*" expands to every key of
								// DeviceConfigFactory.DeviceTypeDefaults at the time of this call.
								List<DeviceType> devs = new List<DeviceType>(DeviceConfigFactory.DeviceTypeDefaults.Keys);
								AddPluginConstraint(plugin_type, devs.ToArray());
							}
							else
							{
								AddPluginConstraint(plugin_type, new DeviceType(str_device));
							}
						}
						if (xml_constraint.HasAttribute("del"))
						{
							str_device = xml_constraint.GetAttribute("del");
							if (str_device == "*")
							{
								List<DeviceType> devs = new List<DeviceType>(DeviceConfigFactory.DeviceTypeDefaults.Keys);
								RemovePluginConstraint(plugin_type, devs.ToArray());
							}
							else
							{
								RemovePluginConstraint(plugin_type, new DeviceType(str_device));
							}
						}
					}

				} // foreach (XmlElement xml_plugin in xml_plugins)


				return true;
			}
			catch (Exception exc)
			{
				MessageBox.Show(
					"Error loading device type template. Using default device type template:\n\n" + exc.Message,
					null, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}
		}

		/// <summary>
		/// Creates an empty list even when nothing is removed, which makes the plugin type count as
		/// mapped in IsCompatibleDevice.
		/// </summary>
		protected static void RemovePluginConstraint(PluginType pluginType, DeviceType deviceType)
		{
			if (!_pluginDeviceMap.ContainsKey(pluginType))
			{
				_pluginDeviceMap.Add(pluginType, new List<DeviceType>());
			}
			if (_pluginDeviceMap[pluginType].Contains(deviceType))
			{
				_pluginDeviceMap[pluginType].Remove(deviceType);
			}
		}

		protected static void RemovePluginConstraint(PluginType pluginType, DeviceType[] deviceTypes)
		{
			foreach (DeviceType dev in deviceTypes)
			{
				RemovePluginConstraint(pluginType, dev);
			}
		}

		/// <summary>
		/// Keeps each list free of duplicates, using DeviceType's own equality.
		/// </summary>
		protected static void AddPluginConstraint(PluginType pluginType, DeviceType deviceType)
		{
			if (!_pluginDeviceMap.ContainsKey(pluginType))
			{
				_pluginDeviceMap.Add(pluginType, new List<DeviceType>());
			}
			if (!_pluginDeviceMap[pluginType].Contains(deviceType))
			{
				_pluginDeviceMap[pluginType].Add(deviceType);
			}
		}

		protected static void AddPluginConstraint(PluginType pluginType, DeviceType[] deviceTypes)
		{
			foreach (DeviceType dev in deviceTypes)
			{
				AddPluginConstraint(pluginType, dev);
			}
		}

		// checks to see if device type is compatible wiith the plugin
		public static bool IsCompatibleDevice(PluginType pluginType, DeviceType deviceType)
		{
			if (pluginType == PluginType.Unknown)
			{
				// handle unknown by returning true for everything
				return true;
			}

			if (!_pluginDeviceMap.ContainsKey(pluginType)) 
			{ 
				// unregistered plugin types are not compatible
				return false;
			}

			// consult plugin device map to check for compatibility
			return _pluginDeviceMap[pluginType].Contains(deviceType);
		}

		public static string[] SupportedProtocols
		{
			get
			{
				// A new array is built on every call.
				return new string[] { "Default", "Sita", "Arinc", "TravelSky" };
			}
		}

    public static Dictionary<PluginType, Dictionary<string, string>> PluginTypeDefaults
    {
      // Returns the live dictionary, so changes made by callers alter the factory's state.
      get { return _pluginTypeDefaults; }
    }

		public static Dictionary<PluginType, List<DeviceType>> PluginDeviceMap
		{
			get { return _pluginDeviceMap; }
		}

    public static void RegisterPluginConfig(IPluginConfig pluginConfig)
    {
      // Adding a second config of an already registered type throws from Dictionary.Add.
      if (_pluginTypeDefaults.ContainsKey(pluginConfig.PluginType))
      {
        // load in the defaults
        pluginConfig.Load(_pluginTypeDefaults[pluginConfig.PluginType], false);

        // register the plugin
        _pluginConfigs.Add(pluginConfig.PluginType, pluginConfig);
      }
    }

    public static PluginType[] RegisteredPluginTypes
    {
      get
      {
        // Returns a snapshot array, so later registrations do not change it.
        List<PluginType> pluginTypes = new List<PluginType>(_pluginConfigs.Keys);
        return pluginTypes.ToArray();
      }
    }

    public static IPluginConfig[] RegisteredPluginConfigs
    {
      get
      {
        List<IPluginConfig> pluginConfigs = new List<IPluginConfig>(_pluginConfigs.Values);
        return pluginConfigs.ToArray();
      }
    }

    public static IPluginConfig CreatePluginConfig(PluginType pluginType)
    {
      // An unregistered type yields a fresh Unknown config rather than a clone.
      if (!_pluginConfigs.ContainsKey(pluginType))
      {
        return new PluginConfig(PluginType.Unknown);
      }
      else
      {
        // Callers receive a clone, not the registered prototype, and defaults are loaded into it
        // again with the flag set to true.
        IPluginConfig pluginConfig = (IPluginConfig)_pluginConfigs[pluginType].Clone();
        if (_pluginTypeDefaults.ContainsKey(pluginType))
        {
          pluginConfig.Load(_pluginTypeDefaults[pluginType], true);
        }
        return pluginConfig;
      }
    }

    public static PluginType GetPluginTypeFromModel(Dictionary<string, string> modelData)
    {
      // The first config whose IsCompatibleModel accepts the data wins, in dictionary enumeration
      // order; with no match the result is Unknown.
      foreach(KeyValuePair<PluginType, IPluginConfig> kvp in _pluginConfigs)
      {
        if (kvp.Value.IsCompatibleModel(modelData))
        {
          return kvp.Value.PluginType;
        }
      }
      return PluginType.Unknown;
    }
  }
}
