/*
 * Holds the BCR, MSR and OCR port names of a splitter plugin, stored under the model keys
 * "bcr_port", "msr_port" and "ocr_port". Each setter stores a new value only when it differs and
 * passes the inherited ValidatePort, then signals both the property and PluginConfigDesc.
 * SlavePorts turns the three names into a list without repeats. IsCompatibleModel accepts a model
 * by its plugin_type value alone.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace evbelor
{
	public class PluginConfigSplitter : PluginConfigDefault
	{
		#region Constructors

		public PluginConfigSplitter() : base(PluginType.Splitter)
		{
			// Clear sets all three ports to "", which differs from the initial null, so each value
			// goes through ValidatePort.
			Clear();
		}

		public PluginConfigSplitter(PluginConfigSplitter pluginConfig) : base(pluginConfig)
		{
			this.OcrPort = pluginConfig.OcrPort;
			this.BcrPort = pluginConfig.BcrPort;
			this.MsrPort = pluginConfig.MsrPort;
		}
		#endregion

		#region Model Properties/Fields

		private string _ocrPort;
		public string OcrPort
		{
			get
			{
				return _ocrPort;
			}

			set
			{
				if (_ocrPort != value && ValidatePort(value))
				{
					_ocrPort = value;
					FirePropertyChanged("OcrPort");
					FirePropertyChanged("PluginConfigDesc");
				}
			}
		}


		private string _bcrPort;
		public string BcrPort
		{
			get
			{
				return _bcrPort;
			}

			set
			{
				if (_bcrPort != value && ValidatePort(value))
				{
					_bcrPort = value;
					FirePropertyChanged("BcrPort");
					FirePropertyChanged("PluginConfigDesc");
				}
			}
		}


		private string _msrPort;
		public string MsrPort
		{
			get
			{
				return _msrPort;
			}

			set
			{
				if (_msrPort != value && ValidatePort(value))
				{
					_msrPort = value;
					FirePropertyChanged("MsrPort");
					FirePropertyChanged("PluginConfigDesc");
				}
			}
		}
		#endregion

		#region Config Description/Control Methods

		public override string PluginConfigDesc
		{
			get
			{
				// For example, "Splitter: BCR=COM3 MSR=COM4 OCR=COM5".
				return "Splitter: BCR=" + BcrPort + " MSR=" + MsrPort + " OCR=" + OcrPort;
			}
		}

		public override Control[] ConfigControls
		{
			get { return new Control[]{ new PluginConfigSplitterControl(this) }; }
		}
		#endregion

		#region IPluginConfig(Default) Properties/Methods

		public override string[] SlavePorts
		{
			get
			{
				// BcrPort always comes first, and MsrPort and OcrPort are added only when not
				// already present. For example, BCR "COM3", MSR "COM3" and OCR "COM4" give
				// ["COM3", "COM4"], and three empty names give [""].
				List<string> ports = new List<string>();
				ports.Add(BcrPort);

				if (ports.IndexOf(MsrPort, 0) < 0)
				{
					ports.Add(MsrPort);
				}

				if (ports.IndexOf(OcrPort, 0) < 0)
				{
					ports.Add(OcrPort);
				}

				return ports.ToArray();
			}
		}

		public override object Clone()
		{
			return new PluginConfigSplitter(this);
		}
		public override bool Validate(string propertyName, string value)
		{
			switch (propertyName)
			{
				case "BcrPort":
					return ValidatePort(value);
				case "MsrPort":
					return ValidatePort(value);
				case "OcrPort":
					return ValidatePort(value);
			}

			return base.Validate(propertyName, value);
		}
		public override bool Validate()
		{
			// &= runs all three port checks even after one fails.
			bool result = base.Validate();
			result &= ValidatePort(_bcrPort);
			result &= ValidatePort(_msrPort);
			result &= ValidatePort(_ocrPort);

			return result;
		}
		public override void Reload()
		{
			base.Reload();

			// Missing keys load as "", the same value Clear sets.
			BcrPort = GetModelValue("bcr_port", "");
			MsrPort = GetModelValue("msr_port", "");
			OcrPort = GetModelValue("ocr_port", "");
		}
		public override void Save()
		{
			SetModelValue("bcr_port", BcrPort);
			SetModelValue("msr_port", MsrPort);
			SetModelValue("ocr_port", OcrPort);

			base.Save();
		}
		public override void Clear()
		{
			BcrPort = "";
			MsrPort = "";
			OcrPort = "";

			base.Clear();
		}

		public override bool IsCompatibleModel(Dictionary<string, string> modelData)
		{
			// Only plugin_type is examined, compared after ToLower, so "DataStreamSplitter" also
			// matches. Other keys in modelData play no part.
			if (modelData.ContainsKey("plugin_type") && modelData["plugin_type"].ToLower() == "datastreamsplitter")
			{
				return true;
			}

			return false;
		}

		#endregion

	}
}
