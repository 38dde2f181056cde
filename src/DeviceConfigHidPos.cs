/*
 * Holds the settings for a HID point-of-sale device: a hardware name and a vendor and product ID,
 * each stored as four uppercase hex digits. Every setter checks its value and raises change
 * notices, both for itself and for the derived DeviceConfigDesc. Setting Hardware also overwrites
 * both IDs with that hardware's defaults, so Hardware must be set before any stored or copied IDs.
 * Reload fills these properties from ModelData, Save writes the hardware back, and
 * IsCompatibleModel compares a model's keys with the defaults for its DeviceType.
 */
using System.Linq;
using System.Windows.Forms;
using System.Collections.Generic;

namespace evbelor
{
    public class DeviceConfigHidPos : DeviceConfigExternals
    {
        public DeviceConfigHidPos(DeviceType deviceType) : base(deviceType)
        {
            // The placeholder IDs stand only if "newland_bg" fails ValidateHardware; otherwise the
            // next line's Hardware setter replaces them with 1EAB and 0110.
            VendorId = "0000";
            ProductId = "0000";
            Hardware = "newland_bg";
        }

        public DeviceConfigHidPos(DeviceConfigHidPos deviceConfig)
            : base(deviceConfig)
        {
            // Hardware first, since its setter puts in its own default IDs.
            Hardware = deviceConfig.Hardware;
            VendorId = deviceConfig.VendorId;
            ProductId = deviceConfig.ProductId;
        }

        #region Properties

        private string _vendorId;
        private string _productId;
        private string _hardware;

        public string VendorId
        {
            get { return _vendorId; }
            set
            {
                // The check compares the raw input, not the normalized form, so "1eab" counts as a
                // change even when "1EAB" is stored. Invalid input leaves the old value and sets
                // ValidationResult.
                if (_vendorId != value && ValidateHidId(value))
                {
                    // Normalizes to four uppercase digits: "c2e" becomes "0C2E".
                    _vendorId = value.ToUpper().PadLeft(4, '0');
                    FirePropertyChanged("VendorId");
                    FirePropertyChanged("DeviceConfigDesc");
                }
            }
        }

        public string ProductId
        {
            get { return _productId; }
            set
            {
                if (_productId != value && ValidateHidId(value))
                {
                    _productId = value.ToUpper().PadLeft(4, '0');
                    FirePropertyChanged("ProductId");
                    FirePropertyChanged("DeviceConfigDesc");
                }
            }
        }
        public string Hardware
        {
            get { return _hardware; }
            set {
                // A name outside the supported list is dropped without a ValidationResult message.
                if (_hardware != value && ValidateHardware(value))
                {
                    _hardware = value;
                    FirePropertyChanged("Hardware");
                    FirePropertyChanged("DeviceConfigDesc");
                    // Only "newland_bg" gets 1EAB/0110; every other supported name falls back to
                    // 0C2E/0BC7.
                    if (_hardware == "newland_bg")
                    {
                        VendorId = "1EAB";
                        ProductId = "0110";
                    }
                    else
                    {
                        VendorId = "0C2E";
                        ProductId = "0BC7";
                    }
                }
            }
        }

        #endregion
        #region Validation

        protected bool ValidateHidId(string hidId)
        {
            Validator v = new Validator(hidId);
            // Accepts one to four hex digits, so short values pass and are padded later by the
            // setters.
            if (!v.Validate(@"^[a-fA-F0-9]{1,4}$"))
            {
                ValidationResult = "Please enter a 4 digit hex value!";
                return false;
            }
            return true;
        }

        protected bool ValidateHardware(string hardware)
        {
            List<string> hardwareValues = new List<string>(DeviceConfigFactory.SupportedHidPosHardware);
            if (!hardwareValues.Contains(hardware))
            {
                return false;
            }
            return true;
        }

        #endregion
        #region DeviceConfigBase Implementation

        public override string DeviceConfigDesc
        {
            get
            {
                // Built from the translator description, not from the HID fields, but the HID
                // setters still signal a change to it.
                return "Protocol: " + TransCfgPool.Find(Translator).TranslatorDesc;
            }
        }

        public override System.Windows.Forms.Control[] ConfigControls
        {
            get
            {
                List<System.Windows.Forms.Control> configControls = new List<Control>();
                // Each read creates a new control bound to this instance.
                configControls.Add(new DeviceConfigHidPosControl(this));
                return configControls.ToArray();
            }
        }

        public override object Clone()
        {
            return new DeviceConfigHidPos(this);
        }

        public override void Reload()
        {
            base.Reload();
            if (ModelData.ContainsKey("hardware"))
            {
                // Hardware is loaded before the IDs because its setter overwrites them; the stored
                // IDs below then take precedence.
                this.Hardware = ModelData["hardware"];
            }
            // Only "0x"-prefixed values are read, and of a '|' list only the first entry is used:
            // "0x1eab|0x1eac" gives "1eab", stored as "1EAB". Any other format keeps the hardware
            // defaults.
            if (ModelData.ContainsKey("hid_vid") && ModelData["hid_vid"].ToLower().StartsWith("0x"))
            {
                string[] vids = ModelData["hid_vid"].Split(new char[] { '|' });
                if (vids.Length > 0)
                {
                    // Substring(2) removes the "0x" prefix.
                    this.VendorId = vids[0].Substring(2);
                }
            }
            if (ModelData.ContainsKey("hid_pid") && ModelData["hid_pid"].ToLower().StartsWith("0x"))
            {
                string[] pids = ModelData["hid_pid"].Split(new char[] { '|' });
                if (pids.Length > 0)
                {
                    this.ProductId = pids[0].Substring(2);
                }
            }
        }

        public override void Save()
        {
            base.Save();
            // Only the hardware key is written here; this method adds nothing for the ID keys.
            ModelData["hardware"] = this.Hardware;
        }

        public override bool Validate(string propertyName, string value)
        {
            switch (propertyName)
            {
                case "VendorId":
                    return ValidateHidId(value);
                case "ProductId":
                    return ValidateHidId(value);
                case "Hardware":
                    return ValidateHardware(value);
            }
            return base.Validate(propertyName, value);
        }

        public override bool Validate()
        {
            bool valid = base.Validate();
            // Uses &= rather than && so that every check runs even after one fails.
            valid &= ValidateHidId(_vendorId);
            valid &= ValidateHidId(_productId);
            valid &= ValidateHardware(_hardware);
            return valid;
        }

        public override bool IsCompatibleModel(Dictionary<string, string> modelData)
        {
            // Without defaults for this DeviceType, no model can match.
            if (!DeviceConfigFactory.DeviceTypeDefaults.ContainsKey(DeviceType))
            {
                return false;
            }

            Dictionary<string, string> defaults = DeviceConfigFactory.DeviceTypeDefaults[DeviceType];

            bool compatable = true;
            compatable = compatable && IsCompatibleModelValue("hardware", modelData);
            compatable = compatable && IsCompatibleModelValue("hid_product_name", modelData);

            // A model must have an hid_vid key exactly when the defaults have one, and the same
            // holds for hid_pid.
            compatable = compatable && modelData.ContainsKey("hid_vid") == defaults.ContainsKey("hid_vid");
            compatable = compatable && modelData.ContainsKey("hid_pid") == defaults.ContainsKey("hid_pid");
            // Thanks to the checks above, both keys being in modelData means the defaults have
            // them too, so the default lookups cannot miss.
            if (compatable && modelData.ContainsKey("hid_vid") && modelData.ContainsKey("hid_pid"))
            {
                compatable = CompareHidIdLists(
                    modelData["hid_vid"], modelData["hid_pid"], defaults["hid_vid"], defaults["hid_pid"]);
            }
            return compatable;
        }

        #endregion
    }
}
