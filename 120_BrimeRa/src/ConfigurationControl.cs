/*
 * Edits the driver's configuration data set directly on the instance it is given, with no separate
 * apply step. On Load it fills the port list and the three option groups, then shows the values of
 * row 0; each later selection change writes the chosen value back into that row. Because the
 * driver hands out its own data set instance, these writes reach the driver's configuration at
 * once.
 */
using System.Data;
using System.Linq;
using Selratia.Spectrometer.Private.SpectroSerialPort.Services;
using Selratia.Spectrometer.Windows.OnTheWayOut.UI;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;

// ReSharper disable SwitchStatementMissingSomeEnumCasesNoDefault
namespace BrimeRa
{
	public partial class ConfigurationControl : ConfigurationControlBase
	{
		/// <summary>
		/// Null when the data set passed in is not a BrimeRaConfigDS, and every handler then fails
		/// on first use.
		/// </summary>
		readonly BrimeRaConfigDS configurationDs;

		public ConfigurationControl(DataSet configuration)
		{
			InitializeComponent();
			configurationDs = configuration as BrimeRaConfigDS;
		}

		public override DataSet ConfigurationDS => configurationDs;

		// ReSharper disable once UnusedParameter.Local
		private void ConfigurationControl_Load(object sender, System.EventArgs e)
		{
			// The list holds the ports the service reports at load time; the stored port is
			// assigned below whether or not it appears in it.
			string[] comPortItems = ComPortService.GetComPortsAsStrings(false);
			comboBoxEditComPort.Properties.Items.Clear();
			comboBoxEditComPort.Properties.Items.AddRange(comPortItems.ToArray<object>());

			// Item values are bools for the trigger and specular groups and strings for aperture,
			// matching the types the change handlers cast EditValue to.
			radioGroupTrigger.Properties.Items.AddRange(new[]
			{
				new RadioGroupItem(false, TextConfigRes.RADIOBUTTON_REMOTE),
				new RadioGroupItem(true, TextConfigRes.RADIOBUTTON_LOCAL)
			});

			radioGroupSpecularComponent.Properties.Items.AddRange(new[]
			{
				new RadioGroupItem(true, TextConfigRes.RADIOBUTTON_SCI),
				new RadioGroupItem(false, TextConfigRes.RADIOBUTTON_SCE)
			});

			radioGroupAperture.Properties.Items.AddRange(new[]
			{
				new RadioGroupItem("8mm", TextConfigRes.RADIOBUTTON_MEDIUM),
				new RadioGroupItem("4mm", TextConfigRes.RADIOBUTTON_SMALL)
			});

			// Values are assigned only after the items exist, so each EditValue can select the
			// item whose value equals it.
			BrimeRaConfigDS.ConfigurationRow row = configurationDs.Configuration[0];
			comboBoxEditComPort.EditValue = row.ComPort;
			radioGroupSpecularComponent.EditValue = row.SPIN;
			radioGroupTrigger.EditValue = row.LocalTrigger;
			radioGroupAperture.EditValue = row.Aperture;
		}

		/// <summary>
		/// Like the three handlers that follow, this casts EditValue to the column's type and
		/// writes it into row 0 immediately.
		/// </summary>
		private void comboBoxEditComPort_SelectedIndexChanged(object sender, System.EventArgs e) => configurationDs.Configuration[0].ComPort = (string) comboBoxEditComPort.EditValue;

		// ReSharper disable once UnusedParameter.Local
		private void radioGroupSpecularComponent_SelectedIndexChanged(object sender, System.EventArgs e) => configurationDs.Configuration[0].SPIN = (bool) radioGroupSpecularComponent.EditValue;

		// ReSharper disable once UnusedParameter.Local
		private void radioGroupTrigger_SelectedIndexChanged(object sender, System.EventArgs e) => configurationDs.Configuration[0].LocalTrigger = (bool) radioGroupTrigger.EditValue;

		// ReSharper disable once UnusedParameter.Local
		private void radioGroupAperture_SelectedIndexChanged(object sender, System.EventArgs e) => configurationDs.Configuration[0].Aperture = (string) radioGroupAperture.EditValue;
	}
}
