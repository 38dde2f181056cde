/*
 * Edit page for an NFC boarding configuration. Its controls bind through bindingSource to the
 * PluginConfigNfcBoarding passed in, and each edit is checked with that object's
 * Validate(propertyName, value). The reader list is filled from the readers that WinSCard lists at
 * construction, plus one fixed name, and the log levels come from DeviceConfigFactory.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace evbelor {
    public partial class PluginConfigNfcBoardingControl : UserControl {
        /// <summary>
        /// The configuration being edited. The same instance is added to bindingSource, so bound
        /// edits are written into it.
        /// </summary>
        private PluginConfigNfcBoarding _pluginConfig;

        public PluginConfigNfcBoardingControl(PluginConfigNfcBoarding pluginConfig) {
            _pluginConfig = pluginConfig;
            InitializeComponent();

            // Any exception while listing readers is swallowed and leaves this empty array, so the
            // list then holds only the fixed entry. ReleaseContext runs in the finally block once
            // EstablishContext has returned.
            string[] readerNames = new string[0];
            try {
                WinSCard winSCard = new WinSCard();
                winSCard.EstablishContext();
                try {
                    readerNames = winSCard.ListReaders();
                }
                finally {
                    winSCard.ReleaseContext();
                }
            }
            catch (Exception) {
            }
            List<string> readerList = new List<string>(readerNames);
            readerList.Add("veriCLASS Reader CL");
            cbReaderName.DataSource = readerList;

            cbLogLevel.DataSource = DeviceConfigFactory.SupportedLogLevels;
            this.Text = PluginConfig.PluginConfigDescription;
            // Added last, after InitializeComponent has created the bindings and both combo boxes
            // have their lists.
            bindingSource.Add(_pluginConfig);
        }

        private void cbReaderName_SelectedIndexChanged(object sender, EventArgs e) {
			// Calling Validate on this control runs the Validating handler of the active child, so
			// each change is checked as it happens.
			this.Validate();
        }

        private void cbReaderName_Validating(object sender, System.ComponentModel.CancelEventArgs e) {
			// Clears any earlier error first. On failure, the configuration's ValidationResult is
			// shown, and cancelling keeps focus on the box.
			errorProvider.SetError(cbReaderName, null);
			if (!_pluginConfig.Validate("ReaderName", cbReaderName.Text))
			{
				errorProvider.SetError(cbReaderName, _pluginConfig.ValidationResult);
				e.Cancel = true;
			}
        }

        private void cbReaderName_Leave(object sender, EventArgs e)
		{
        }

		private void textAirport_TextChanged(object sender, EventArgs e)
		{
			this.Validate();
		}

		private void textAirport_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			errorProvider.SetError(textAirport, null);
			if (!_pluginConfig.Validate("Airport", textAirport.Text))
			{
				errorProvider.SetError(textAirport, _pluginConfig.ValidationResult);
				e.Cancel = true;
			}
		}

		private void textAirport_Leave(object sender, EventArgs e)
		{
			// Rereads every bound property from the configuration, so the controls show the values
			// it holds after the edit.
			bindingSource.ResetCurrentItem();
		}

		private void cbLogLevel_SelectedIndexChanged(object sender, EventArgs e) {
			this.Validate();
		}

		private void cbLogLevel_Leave(object sender, EventArgs e)
		{
			bindingSource.ResetCurrentItem();
		}

		private void cbLogLevel_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			errorProvider.SetError(cbLogLevel, null);
			if (!_pluginConfig.Validate("LogLevel", cbLogLevel.Text))
			{
				errorProvider.SetError(cbLogLevel, _pluginConfig.ValidationResult);
				e.Cancel = true;
			}
		}

		private void textLogFile_TextChanged(object sender, EventArgs e) {
			this.Validate();
		}

		private void textLogFile_Leave(object sender, EventArgs e)
		{
			bindingSource.ResetCurrentItem();
		}

		private void textLogFile_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			errorProvider.SetError(textLogFile, null);
			if (!_pluginConfig.Validate("LogFile", textLogFile.Text))
			{
				errorProvider.SetError(textLogFile, _pluginConfig.ValidationResult);
				e.Cancel = true;
			}
		}
	}
}
