/*
 * Holds the concentrator add-on's target port on top of the shared PluginConfigDefault settings,
 * and stores it in the model under the key "target_port". The TargetPort setter filters every
 * write, and ConfigControls hands out an editor bound to this same instance. Validate, Reload,
 * Save and Clear each handle the port and also call the base for the common fields.
 */
using System;
using System.Windows.Forms;

namespace evbelor
{
	/// <summary>
	/// Keeps the VCOM port that the concentrator add-on redirects the output to.
	/// </summary>
	public class PluginConfigConcentrator : PluginConfigDefault
	{
		#region Constructors

		public PluginConfigConcentrator() : base(PluginType.Concentrator)
		{
			Clear();
		}

		public PluginConfigConcentrator(PluginConfigConcentrator pluginConfig) : base(pluginConfig)
		{
			this.TargetPort = pluginConfig.TargetPort;
		}
		#endregion

		#region Model Properties/Fields

		private string _targetPort;
		public string TargetPort
		{
			get
			{
				return _targetPort;
			}

			set
			{
				// A value equal to the current one, or one that ValidatePort rejects, is ignored
				// without raising events, so the old port stays in place.
				if (_targetPort != value && ValidatePort(value))
				{
					_targetPort = value;
					FirePropertyChanged("TargetPort");
					// The description text includes the port, so its listeners are notified as
					// well.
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
				// For a port "COM5" this gives "Concentrator: Target=COM5".
				return "Concentrator: Target=" + TargetPort;
			}
		}

		public override Control[] ConfigControls
		{
			get { return new Control[]{ new PluginConfigConcentratorControl(this) }; }
		}
		#endregion

		#region IPluginConfig(Default) Properties/Methods

		/// <summary>
		/// The target port alone; an empty port gives a single "" entry, as in the splitter.
		/// </summary>
		public override string[] SlavePorts
		{
			get { return new string[]{ TargetPort }; }
		}

		public override object Clone()
		{
			return new PluginConfigConcentrator(this);
		}
		public override bool Validate(string propertyName, string value)
		{
			switch (propertyName)
			{
				case "TargetPort":
					return ValidatePort(value);
			}

			return base.Validate(propertyName, value);
		}
		public override bool Validate()
		{
			bool result = base.Validate();
			// With &= the port check runs even when the base check has failed, and the result is
			// true only if both pass.
			result &= ValidatePort(_targetPort);

			return result;
		}
		public override void Reload()
		{
			base.Reload();

			// This goes through the setter, so a stored value that ValidatePort rejects is not
			// applied.
			TargetPort = GetModelValue("target_port", "");
		}
		public override void Save()
		{
			SetModelValue("target_port", TargetPort);

			base.Save();
		}
		public override void Clear()
		{
			TargetPort = "";

			base.Clear();
		}

		#endregion

	}
}
