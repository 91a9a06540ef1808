/*
 * Binds the single configuration row of a GalreNoConfigDS to a DevExpress settings panel. On load
 * it fills the option lists, copies the row's values into the editors and refreshes the
 * calibration-required label. Each change handler writes its editor's value back into row 0. A
 * change of aperture or calibration interval also refreshes that label through
 * GalreNoSpectroDriver.IsCalibrationRequired. The delete-standards button borrows the driver from
 * the host form and keeps a cancellation source in a field that each click replaces.
 */
using System;
using System.Data;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

using Selratia.BusinessObject;
using Selratia.Spectrometer.Abstractions.OnTheWayOut;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Constants;
using Selratia.Spectrometer.Legacy.Abstractions;
using Selratia.Spectrometer.Private.SpectroSerialPort.Services;
using Selratia.Spectrometer.Windows.OnTheWayOut.UI;

using DevExpress.XtraEditors.Controls;

namespace GalreNo
{
	public partial class ConfigurationControl : ConfigurationControlBase
	{
		/// <summary>
		/// Replaced on each delete-standards click, after CancelAndDisposeTokenSource has cancelled
		/// and released the previous one.
		/// </summary>
		private CancellationTokenSource tokenSource;

		private readonly GalreNoConfigDS configuration;




		/// <summary>
		/// Cancels the source only if it has not already been cancelled, then disposes it. Any
		/// exception from either step is ignored so the field is still reset to null.
		/// </summary>
		private void CancelAndDisposeTokenSource()
		{
			try
			{
				if (tokenSource?.IsCancellationRequested == false)
				{
					tokenSource?.Cancel();
				}

				tokenSource?.Dispose();
			}
			catch (Exception)
			{
			}

			tokenSource = null;
		}
		public ConfigurationControl()
		{
			this.InitializeComponent();
		}

		public ConfigurationControl(DataSet configuration)
			: this()
		{
			// Falls back to null when the data set is not a GalreNoConfigDS; the load and
			// change handlers then fail on first access.
			this.configuration = configuration as GalreNoConfigDS;
		}
		public override DataSet ConfigurationDS => configuration;
		private void ConfigurationControl_Load(object sender, EventArgs e)
		{
			// Load the ComPorts
			string[] ports = ComPortService.GetComPortsAsStrings(false);
			comboBoxEditComPort.Properties.Items.Clear();
			comboBoxEditComPort.Properties.Items.AddRange(ports.ToArray());

			// Specular
			radioGroupSpecularComponent.Properties.Items.AddRange(new[] {
				new RadioGroupItem(SpecularType.Sci.Code, TextRes.RADIOBUTTON_SPECULAR_INCLUDED),
				new RadioGroupItem(SpecularType.Sce.Code, TextRes.RADIOBUTTON_SPECULAR_EXCLUDED),
				new RadioGroupItem(SpecularType.SciSce.Code, TextRes.RADIOBUTTON_SPECULAR_INCLUDEDEXCLUDED),
			});

			// Aperture
			radioGroupAperture.Properties.Items.AddRange(new[] {
				new RadioGroupItem("1", TextRes.RADIOBUTTON_APERTURE_SAV),
				new RadioGroupItem("2", TextRes.RADIOBUTTON_APERTURE_MAV),
			});

			// Local Trigger
			radioGroupLocalTrigger.Properties.Items.AddRange(new RadioGroupItem[] {
				new RadioGroupItem(false, TextRes.RADIOBUTTON_REMOTE),
				new RadioGroupItem(true, TextRes.RADIOBUTTON_LOCAL),
			});

			groupBoxComPort.Text = TextRes.GROUP_COMPORT;
			groupBoxSpecularComponent.Text = TextRes.GROUP_SPECULAR_COMPONENT;
			groupBoxAperture.Text = TextRes.GROUP_APERTURE;
			groupBoxLocalTrigger.Text = TextRes.GROUP_TRIGGER_MODE;

			// Needs at least one row in the Configuration table; row 0 is the only row this
			// control reads or writes.
			GalreNoConfigDS.ConfigurationRow conf = configuration.Configuration[0];
			comboBoxEditComPort.EditValue = conf.ComPort;
			radioGroupSpecularComponent.EditValue = conf.SpecularMode;
			radioGroupAperture.EditValue = conf.MeasurementArea;
			radioGroupLocalTrigger.EditValue = conf.LocalTrigger;
			tabControl.SelectedTabPageIndex = 0;


			// Puts the stored interval first and skips duplicates of it, e.g. stored 8 gives 8, 4,
			// 24 and stored 12 gives 12, 4, 8, 24.
			comboBoxCalibrationInterval.Properties.Items.Add(conf.CalibrationInterval); // the one from conf comes first
			foreach (int interval in new[] { 4, 8, 24 })
			{
				if (interval != conf.CalibrationInterval)
				{
					comboBoxCalibrationInterval.Properties.Items.Add(interval);
				}
			}

			// Selecting the stored value keeps the editor in step with the row.
			comboBoxCalibrationInterval.EditValue = conf.CalibrationInterval;
			UpdateGuiCalibrationRequired();
		}

		private void comboBoxEditComPort_SelectedIndexChanged(object sender, EventArgs e)
		{
			configuration.Configuration[0].ComPort = (string)comboBoxEditComPort.EditValue;
		}

		private void radioGroupSpecularComponent_SelectedIndexChanged(object sender, EventArgs e)
		{
			configuration.Configuration[0].SpecularMode = (string)radioGroupSpecularComponent.EditValue;
		}

		private void radioGroupAperture_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Only a real change of aperture resets the calibration dates; reselecting the current
			// value leaves them as they are.
			if (configuration.Configuration[0].MeasurementArea != (string)radioGroupAperture.EditValue)
			{
				// Unvalidate the Calibration
				configuration.Configuration[0].LastSciCalibrationDate = Default.LastCalibrationDate;
				// The label refresh runs before MeasurementArea is written below, so it sees the
				// reset dates together with the old aperture.
				configuration.Configuration[0].LastSceCalibrationDate = Default.LastCalibrationDate;
				UpdateGuiCalibrationRequired();
			}

			configuration.Configuration[0].MeasurementArea = (string)radioGroupAperture.EditValue;
		}

		private void radioGroupLocalTrigger_SelectedIndexChanged(object sender, EventArgs e)
		{
			configuration.Configuration[0].LocalTrigger = (bool)radioGroupLocalTrigger.EditValue;
		}

		private void buttonDeleteStandards_Click(object sender, EventArgs e)
		{
			Form frm = this.FindForm();

			// Returns without doing anything when there is no host form, when the form is not an
			// IHasSpectroDriverForm, or when its driver is not a GalreNoSpectroDriver.
			if (!((frm as IHasSpectroDriverForm)?.Driver is GalreNoSpectroDriver driver))
				return;

			CancelAndDisposeTokenSource();

			// Show the waiting cursor
			var cursorOld = frm.Cursor;
			frm.Cursor = Cursors.WaitCursor;

			tokenSource = new CancellationTokenSource();

			// The call blocks the UI thread, so the wait cursor stays until it returns. An empty
			// SampleBO is sent for both reflectance and transmission.
			driver.UploadSamples(new SampleBO(), DeviceCapability.MeasureReflectance | DeviceCapability.MeasureTransmission, true, tokenSource.Token);

			// Restore cursor
			frm.Cursor = cursorOld;
			driver.Dispose();
		}


		private void UpdateGuiCalibrationRequired()
		{
			// The label's visibility depends only on what the driver decides about row 0.
			bool calibrationRequired = GalreNoSpectroDriver.IsCalibrationRequired(configuration.Configuration[0]);
			labelCalibrationRequired.Visible = calibrationRequired;
		}

		private void comboBoxCalibrationInterval_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Both events route here. The equality check in SetCalibrationInterval turns the
			// second call into a no-op.
			SetCalibrationInterval();
		}

		private void comboBoxCalibrationInterval_EditValueChanged(object sender, EventArgs e)
		{
			SetCalibrationInterval();
		}

		private void SetCalibrationInterval()
		{
			// Blank or non-numeric text leaves the interval unchanged.
			if (int.TryParse(comboBoxCalibrationInterval.EditValue?.ToString(), out int calibrationInterval))
			{
				// The comparison happens before Math.Abs, so typing -8 over a stored 8 still
				// stores 8 and refreshes the label.
				if (calibrationInterval != configuration.Configuration[0].CalibrationInterval)
				{
					calibrationInterval = Math.Abs(calibrationInterval);
					configuration.Configuration[0].CalibrationInterval = calibrationInterval;
					UpdateGuiCalibrationRequired();
				}
			}
		}

		/// <summary>
		/// Lets the host refresh the label after a connection check.
		/// </summary>
		internal void PostCheckConnection()
		{
			UpdateGuiCalibrationRequired();
		}
	}
}
