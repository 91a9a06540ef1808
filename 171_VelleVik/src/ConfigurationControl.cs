/*
 * Lets the user choose between two wavelength settings, 31 or 36, and keeps that choice in the
 * Wavelengths column of the first Configuration row of the dataset. On load the radio items are
 * added and the current value is selected. Each selection change writes the new value back, and
 * ConfigurationDS exposes the same dataset.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Selratia.Spectrometer.Windows.OnTheWayOut.UI;
using DevExpress.XtraEditors.Controls;
using VelleVik;

namespace VelleVik
{
    public partial class ConfigurationControl : ConfigurationControlBase
    {
        private readonly VelleVikConfigDS configuration;

        public ConfigurationControl()
        {
            InitializeComponent();
        }

        public ConfigurationControl(DataSet configuration)
        {
            InitializeComponent();
            // Any DataSet that is not an VelleVikConfigDS leaves configuration null.
            this.configuration = configuration as VelleVikConfigDS;
        }

        public override DataSet ConfigurationDS
        {
            get { return configuration; }
        }

        private void ConfigurationControlLoad(object sender, EventArgs e)
        {
            radioGroupWavelengths.Properties.Items.AddRange(new[]
            {
                new RadioGroupItem(31, TextRes.RADIOBUTTON_WAVELENGTH_31),
                new RadioGroupItem(36, TextRes.RADIOBUTTON_WAVELENGTH_36),
            });

            // Needs a dataset from the DataSet constructor with at least one Configuration row.
            // Selection works only when the stored value equals 31 or 36.
            radioGroupWavelengths.EditValue = configuration.Configuration[0].Wavelengths;
        }

        private void RadioGroupWavelengthsSelectedIndexChanged(object sender, EventArgs e)
        {
            // The cast holds because every item value is a boxed int, 31 or 36.
            configuration.Configuration[0].Wavelengths = (int)radioGroupWavelengths.EditValue;
        }
    }
}
