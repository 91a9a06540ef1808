/*
 * Edits the first Configuration row of a MinoltaCM3200dConfigDS through a settings panel. On load
 * it fills the COM port and instrument type lists and copies the row's stored values into the
 * controls. Each control's change handler then writes its value straight back into that row. The
 * selected instrument type decides which specular modes can be chosen, through
 * UpdateUiAfterChange. The type list's handler is attached only at the end of Load, so filling and
 * selecting that list during load never writes to the row.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Selratia.Spectrometer.Private.SpectroSerialPort.Services;
using Selratia.Spectrometer.Windows.OnTheWayOut.UI;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.DXErrorProvider;

namespace MinoltaCM3200d
{
    public partial class ConfigurationControl : ConfigurationControlBase
    {
        /// <summary>
        /// Set only by the DataSet constructor; the `as` cast leaves it null for any DataSet of
        /// another type.
        /// </summary>
        private readonly MinoltaCM3200dConfigDS configuration;

        public ConfigurationControl()
        {
            InitializeComponent();
        }

        public ConfigurationControl(DataSet configuration)
        {
            InitializeComponent();
            this.configuration = configuration as MinoltaCM3200dConfigDS;
        }

        public override DataSet ConfigurationDS => configuration;

        private void ConfigurationControl_Load(object sender, EventArgs e)
        {
            var items = ComPortService.GetComPortsAsStrings(false);
            comboBoxComPort.Properties.Items.Clear();
            comboBoxComPort.Properties.Items.AddRange(items.ToArray<object>());
            
            MinoltaCM3200dConfigDS.ConfigurationRow row = configuration.Configuration[0];
            comboBoxComPort.Text = row.ComPort;

            // bind combobox items
            comboBoxInstrumentType.Properties.Items.AddRange(Cm50XInstrumentType.GetAllInstrumentTypes());
            // A null InstrumentType column is looked up as an empty string; a result of -1 selects
            // the first list entry instead.
            int index = Cm50XInstrumentType.GetIndex(row.IsInstrumentTypeNull() ? "" : row.InstrumentType);
            comboBoxInstrumentType.SelectedIndex = index != -1 ? index : 0; // default index

            // Any nonzero value counts as SPEX. Setting Checked here raises
            // radioButtonSPINSPEX_CheckedChanged, which writes 0 or 1 back to the row.
            if (row.SpecularSetting == 0)
            {
                radioButtonSPIN.Checked = true;
                radioButtonSPEX.Checked = false;
            }
            else
            {
                radioButtonSPIN.Checked = false;
                radioButtonSPEX.Checked = true;
            }

            // Selects the list entry whose name matches the stored type; the index set above stays the
            // fallback when it matches no list entry.
            var storedType = comboBoxInstrumentType.Properties.Items.OfType<Cm50XInstrumentType>()
                .FirstOrDefault(t => !row.IsInstrumentTypeNull() && t.Name == row.InstrumentType);
            if (storedType != null)
            {
                comboBoxInstrumentType.SelectedItem = storedType;
            }
            textBoxSerialNumber.Text = row.InstrumentSerialNo;

            UpdateUiAfterChange();

            // register
            comboBoxInstrumentType.SelectedIndexChanged += textBoxInstrumentType_TextChanged;
        }

        /// <summary>
        /// Shows the selected type's geometry code and measure area with "mm" appended, enables
        /// only the specular modes that type supports, and moves the selection off a mode it lacks.
        /// </summary>
        private void UpdateUiAfterChange()
        {
            var instrumentType = (Cm50XInstrumentType)comboBoxInstrumentType.SelectedItem;

            if (instrumentType != null)
            {
                labelGeometry.Text = instrumentType.Cm50XGeometryType.Code;
                labelMeasureArea.Text = instrumentType.MeasureArea + "mm";

                radioButtonSPIN.Enabled = instrumentType.HasSci;
                radioButtonSPEX.Enabled = instrumentType.HasSce;

                // For a type with neither mode, both checks fire in turn: SPEX flips to SPIN, then
                // SPIN flips back to SPEX.
                if (radioButtonSPEX.Checked && !instrumentType.HasSce)
                {
                    radioButtonSPIN.Checked = true;
                }

                if (radioButtonSPIN.Checked && !instrumentType.HasSci)
                {
                    radioButtonSPEX.Checked = true;
                }
            }
        }

        private void comboBoxComPort_SelectedIndexChanged(object sender, EventArgs e)
        {
            configuration.Configuration[0].ComPort = comboBoxComPort.Text;
        }

        private void radioButtonSPINSPEX_CheckedChanged(object sender, EventArgs e)
        {
            // Both buttons share this handler, so it runs for the one being unchecked and the one
            // being checked; the stored value follows the SPEX state each time.
            configuration.Configuration[0].SpecularSetting = radioButtonSPEX.Checked ? 1 : 0;
            // Value 0: SPIN, 1: SPEX
        }

        private void textBoxInstrumentType_TextChanged(object sender, EventArgs e)
        {
            // Refreshing first lets any forced SPIN/SPEX switch reach the row through the radio
            // handler before the type name is stored.
            UpdateUiAfterChange();

            var instrumentType = (Cm50XInstrumentType)comboBoxInstrumentType.SelectedItem;

            if (instrumentType != null)
            {
                configuration.Configuration[0].InstrumentType = instrumentType.Name;
            }
        }
        
        private void textBoxSerialNumber_TextChanged(object sender, EventArgs e)
        {
            configuration.Configuration[0].InstrumentSerialNo = textBoxSerialNumber.Text;
        }
    }
}
