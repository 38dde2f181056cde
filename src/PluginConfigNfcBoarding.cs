using System;
using System.Windows.Forms;

namespace evbelor
{
	/// <summary>
	/// Keeps the PC/SC reader name and the three-letter departure airport code for the NFC boarding
	/// pass add-on. Both travel in "plugin_args" under the keys "ReaderName" and "Airport".
	/// </summary>
	public class PluginConfigNfcBoarding : PluginConfigDefault
	{
		#region Constructors

		public PluginConfigNfcBoarding() : base(PluginType.NfcBoarding)
		{
			Clear();
		}

		public PluginConfigNfcBoarding(PluginConfigNfcBoarding pluginConfig) : base(pluginConfig)
		{
			// Copied directly, since the setters would drop the empty values set by Clear.
			_readerName = pluginConfig._readerName;
			_airport = pluginConfig._airport;
		}
		#endregion

		#region Model Properties/Fields

		private string _readerName;
		public string ReaderName
		{
			get
			{
				return _readerName;
			}

			set
			{
				// An invalid or unchanged name is dropped, and the old value stays.
				if (_readerName != value && ValidateReaderName(value))
				{
					_readerName = value;
					FirePropertyChanged("ReaderName");
					FirePropertyChanged("PluginConfigDesc");
				}
			}
		}


		private string _airport;
		public string Airport
		{
			get
			{
				return _airport;
			}

			set
			{
				if (_airport != value && ValidateAirport(value))
				{
					_airport = value;
					FirePropertyChanged("Airport");
					FirePropertyChanged("PluginConfigDesc");
				}
			}
		}
		#endregion

		#region Property-Specific Validation Methods

		protected bool ValidateReaderName(string readerName)
		{
			ValidationResult = null;
			if (String.IsNullOrEmpty(readerName))
			{
				ValidationResult = "Please select a reader name!";
				return false;
			}
			return true;
		}

		protected bool ValidateAirport(string airport)
		{
			ValidationResult = null;
			Validator validator = new Validator(airport);
			if (!validator.Validate(@"^[A-Z]{3}$"))
			{
				ValidationResult = "Departure Airport must be a three-letter upper-case code, e.g. FRA!";
				return false;
			}
			return true;
		}
		#endregion

		#region Config Description/Control Methods

		public override string PluginConfigDesc
		{
			get
			{
				return "NFC Boarding: Reader=" + ReaderName + " Airport=" + Airport;
			}
		}

		public override Control[] ConfigControls
		{
			get { return new Control[]{ new PluginConfigNfcBoardingControl(this) }; }
		}
		#endregion

		#region IPluginConfig(Default) Properties/Methods

		public override object Clone()
		{
			return new PluginConfigNfcBoarding(this);
		}
		public override bool Validate(string propertyName, string value)
		{
			switch (propertyName)
			{
				case "ReaderName":
					return ValidateReaderName(value);
				case "Airport":
					return ValidateAirport(value);
			}

			return base.Validate(propertyName, value);
		}
		public override bool Validate()
		{
			bool result = base.Validate();
			result &= ValidateReaderName(_readerName);
			result &= ValidateAirport(_airport);

			return result;
		}
		public override void Reload()
		{
			base.Reload();

			// A missing key gives an empty value, which the setters drop, so the old value stays.
			ReaderName = GetModelValue("ReaderName", "");
			Airport = GetModelValue("Airport", "");
		}
		public override void Save()
		{
			SetModelValue("ReaderName", ReaderName);
			SetModelValue("Airport", Airport);

			base.Save();
		}
		public override void Clear()
		{
			// Set directly, since the setters reject empty values.
			_readerName = "";
			_airport = "";

			base.Clear();
		}

		#endregion

	}
}
