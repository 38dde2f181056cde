/*
 * Holds the server address, port, channel, heartbeat and encryption flag of a network device, and
 * maps them to and from two model strings: "server" as host:port and "settings" as key=value pairs
 * joined by ';'. Every setter except Encryption's runs the matching Validate method and silently
 * keeps the old value when the check fails, leaving the message in ValidationResult. Reload and
 * Clear set all five properties to the defaults before anything else is applied. Save writes them
 * back in the same format that Reload parses.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace evbelor
{
	public class DeviceConfigNetwork : DeviceConfig
	{
		#region Constructors

		public DeviceConfigNetwork() : base(DeviceType.Network)
		{
			// Clear runs after the base constructor, so a new instance starts at localhost:10001,
			// channel 0 and heartbeat 1500, with encryption on.
			Clear();
		}

		public DeviceConfigNetwork(DeviceType deviceType) : base(deviceType)
		{
			Clear();
		}

		public DeviceConfigNetwork(DeviceConfigNetwork deviceConfig) : base(deviceConfig)
		{
			// Values are copied through the setters, so each one is checked again before it is
			// stored.
			this.Server = deviceConfig.Server;
			this.Port = deviceConfig.Port;
			this.Heartbeat = deviceConfig.Heartbeat;
			this.Channel = deviceConfig.Channel;
			this.Encryption = deviceConfig.Encryption;
		}
		#endregion

		#region Model Properties/Fields

		private string _server;
		public string Server
		{
			get
			{
				return _server;
			}

			set
			{
				// A value that fails validation is dropped without an exception, so the previous
				// server stays and ValidationResult holds the message. Assigning the same value
				// again raises no event.
				if (_server != value && ValidateServer(value))
				{
					_server = value;
					// DeviceConfigDesc is built from Server, Port and Channel, so listeners are
					// told that it changed too. Heartbeat and Encryption are not part of it, so
					// their setters raise only their own name.
					FirePropertyChanged("Server");
					FirePropertyChanged("DeviceConfigDesc");
				}
			}
		}

		private int _port;
		public int Port
		{
			get
			{
				return _port;
			}

			set
			{
				if (_port != value && ValidatePort(value))
				{
					_port = value;
					FirePropertyChanged("Port");
					FirePropertyChanged("DeviceConfigDesc");
				}
			}
		}

		private short _channel;
		public short Channel
		{
			get
			{
				return _channel;
			}

			set
			{
				if (_channel != value && ValidateChannel(value))
				{
					_channel = value;
					FirePropertyChanged("Channel");
					FirePropertyChanged("DeviceConfigDesc");
				}
			}
		}

		private bool _encryption;
		public bool Encryption
		{
			get
			{
				return _encryption;
			}

			set
			{
				if (_encryption != value)
				{
					_encryption = value;
					FirePropertyChanged("Encryption");
				}
			}
		}

		private int _heartbeat;
		public int Heartbeat
		{
			get
			{
				return _heartbeat;
			}

			set
			{
				if (_heartbeat != value && ValidateHeartbeat(value))
				{
					_heartbeat = value;
					FirePropertyChanged("Heartbeat");
				}
			}
		}
		#endregion

		#region Property-Specific Validation Methods

		protected bool ValidateServer(string server)
		{
			// One Validator runs both patterns, so on failure ValidationResult carries the message
			// from the second pattern, the name pattern. For example, "localhost:10001" fails both
			// because neither allows ':', and "" fails both because the name pattern needs at
			// least one character.
			Validator validator = new Validator(server);
			// An IPv4 address or a DNS name
			if (!validator.Validate(@"^(([0-9]|[1-9][0-9]|1[0-9]{2}|2[0-4][0-9]|25[0-5])\.){3}([0-9]|[1-9][0-9]|1[0-9]{2}|2[0-4][0-9]|25[0-5])$") && !validator.Validate(@"^(([a-zA-Z0-9]|[a-zA-Z0-9][a-zA-Z0-9\-]*[a-zA-Z0-9])\.)*([A-Za-z0-9]|[A-Za-z0-9][A-Za-z0-9\-]*[A-Za-z0-9])$"))
			{
				ValidationResult = validator.ValidationResult;
				return false;
			}
			return true;
		}

		protected bool ValidateHeartbeat(string heartbeat)
		{
			return ValidateHeartbeat(new Validator(heartbeat));
		}
		protected bool ValidateHeartbeat(int heartbeat)
		{
			return ValidateHeartbeat(new Validator(heartbeat));
		}
		/// <summary>
		/// The string and numeric overloads both wrap their argument in a Validator, so UI text and
		/// stored ints share one inclusive range check from 0 to 999999. Text that is not an
		/// integer fails the same way as an out-of-range number.
		/// </summary>
		protected bool ValidateHeartbeat(Validator validator)
		{
			ValidationResult = null;
			if (!validator.Validate(0, 999999))
			{
				ValidationResult = "Heartbeat must be a positive number between 0 (no heartbeat) and 999999!";
				return false;
			}
			return true;
		}

		protected bool ValidateChannel(string channel)
		{
			return ValidateChannel(new Validator(channel));
		}
		protected bool ValidateChannel(short channel)
		{
			return ValidateChannel(new Validator(channel));
		}
		protected bool ValidateChannel(Validator validator)
		{
			ValidationResult = null;
			// The range is inclusive, so 255 passes while 256 and -1 fail. The message set here
			// replaces the generic one held by the Validator.
			if (!validator.Validate(0, 255))
			{
				ValidationResult = "Channel must be a positive number between 0 and 255!";
				return false;
			}
			return true;
		}
		protected bool ValidatePort(Validator validator)
		{
			ValidationResult = null;
			// Port 0 lies inside the accepted range, so it is stored like any other value.
			if (!validator.Validate(0, 65535))
			{
				ValidationResult = "Server Port must be a positive number between 0 and 65535!";
				return false;
			}
			return true;
		}
		protected bool ValidatePort(string port)
		{
			return ValidatePort(new Validator(port));
		}
		protected bool ValidatePort(int port)
		{
			return ValidatePort(new Validator(port));
		}
		#endregion

		#region Config Description/Control Methods

		public override string DeviceConfigDesc
		{
			get
			{
				// With the defaults this reads "localhost:10001 [Channel 0]".
				return Server + ":" + Port + " [Channel " + Channel + "]";
			}
		}

		public override Control[] ConfigControls
		{
			// A new control, bound to this instance, is built on every read.
			get { return new Control[] { new DeviceConfigNetworkControl(this) }; }
		}

		public override IDeviceConstraint[] ConfigConstraints
		{
			// A fresh array of four constraint objects is returned on every read.
			get { return new IDeviceConstraint[] { new DeviceConstraintValidType(), new DeviceConstraintUniqueCom(), new DeviceConstraintValidPlugin(), new DeviceConstraintUniqueNetwork() }; }
		}
		#endregion

		#region IDeviceConfig(Network) Methods

		public override object Clone()
		{
			return new DeviceConfigNetwork(this);
		}
		/// <summary>
		/// Checks raw text for one property before it is assigned, using the same rules as the
		/// setters. Names not handled here fall through to the base class.
		/// </summary>
		public override bool Validate(string propertyName, string value)
		{
			switch (propertyName)
			{
				case "Server":
					return ValidateServer(value);
				case "Heartbeat":
					return ValidateHeartbeat(value);
				case "Channel":
					return ValidateChannel(value);
				case "Port":
					return ValidatePort(value);
			}

			return base.Validate(propertyName, value);
		}
		public override bool Validate()
		{
			// &= does not short-circuit, so every check runs even after an earlier one fails.
			bool result = base.Validate();
			result &= ValidateServer(_server);
			result &= ValidatePort(_port);
			result &= ValidateChannel(_channel);
			result &= ValidateHeartbeat(_heartbeat);

			return result;
		}
		public override void Reload()
		{
			base.Reload();

			string server = GetModelValue("server", "localhost:10001");
			string settings = GetModelValue("settings", "heartbeat=1500;channel=0;encrypt=1");

			// Resetting first matters because the setters ignore invalid values and "encrypt" can
			// only turn encryption off. Without it, a rejected or missing stored value would keep
			// whatever the previous load left behind.
			Server = "localhost";
			Port = 10001;
			Heartbeat = 1500;
			Channel = 0;
			Encryption = true;

			string[] serverAr = server.Split(':');

			if (serverAr.Length > 0)
			{
				Server = serverAr[0];

				if (serverAr.Length > 1)
				{
					int port = 0;
					// A port that is not a number, or lies outside 0..65535, leaves the default 10001.
					if (int.TryParse(serverAr[1], out port))
					{
						Port = port;
					}
				}
			}

			string[] settingsAr = settings.Split(';');

			// For example, "heartbeat=3000;channel=5;encrypt=0" yields Heartbeat 3000, Channel 5
			// and encryption off. Entries without exactly one '=' and unknown keys are skipped,
			// and keys match case-sensitively. A repeated key is applied again, so its last valid
			// value wins.
			foreach (string set in settingsAr)
			{
				string[] setAr = set.Split('=');
				if (setAr.Length == 2)
				{
					switch (setAr[0])
					{
						case "heartbeat":
							int heartbeat = 1500;
							if (Int32.TryParse(setAr[1], out heartbeat))
							{
								Heartbeat = heartbeat;
							}
							break;
						case "channel":
							short channel = 0;
							// A value such as "300" parses as a short but the Channel setter then
							// rejects it, leaving 0. Text outside the short range fails TryParse.
							if (short.TryParse(setAr[1], out channel))
							{
								Channel = channel;
							}
							break;
						case "encrypt":
							// Only "0" disables encryption; "1" or any other text keeps the true
							// set above.
							if (setAr[1] == "0")
							{
								Encryption = false;
							}
							break;
					}
				}
			}
		}
		public override void Save()
		{
			// Written as host:port so that Reload's split on ':' reads it back. The settings
			// string below uses the same keys as Reload, and the defaults produce
			// "heartbeat=1500;channel=0;encrypt=1".
			SetModelValue("server", Server + ":" + Port.ToString());

			System.Text.StringBuilder settings = new System.Text.StringBuilder();
			settings.Append("heartbeat=");
			settings.Append(Heartbeat.ToString());

			settings.Append(";channel=");
			settings.Append(Channel.ToString());

			settings.Append(";encrypt=");
			if (Encryption)
			{
				settings.Append("1");
			}
			else
			{
				settings.Append("0");
			}

			SetModelValue("settings", settings.ToString());

			// The model values are set before base.Save runs.
			base.Save();
		}
		public override void Clear()
		{
			// The fields are set before base.Clear runs.
			Server = "localhost";
			Port = 10001;
			Heartbeat = 1500;
			Channel = 0;
			Encryption = true;

			base.Clear();
		}

		public override bool IsCompatibleModel(Dictionary<string, string> modelData)
		{
			// A device type with no entry in DeviceConfigFactory.DeviceTypeDefaults is never
			// compatible.
			if (!DeviceConfigFactory.DeviceTypeDefaults.ContainsKey(this.DeviceType))
			{
				return false;
			}

			bool result = true;

			// && stops at the first failure, so "settings" is checked only when "server" passes.
			result = result && IsCompatibleModelValue("server", modelData);
			result = result && IsCompatibleModelValue("settings", modelData);

			return result;
		}
		#endregion
	}
}
