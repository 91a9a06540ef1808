/*
 * A settings panel that mirrors the first row of a VeldeVanConfigDS Configuration table. On load
 * it fills each radio group with typed item values, selects the values stored in that row, and
 * each selection handler writes its value back to the same row. Choosing scan mode forces and
 * locks the trigger choice. The WLAN button runs WLAN setup on the driver of the hosting form, and
 * UpdateDeviceDataAsync refreshes the read-only WiFi status from the row.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Windows.Forms;
using Selratia.Spectrometer.Legacy.Abstractions;
using Selratia.Spectrometer.Windows.OnTheWayOut.UI;
using DevExpress.XtraEditors.Controls;

namespace VeldeVan;

public partial class ConfigurationControl : ConfigurationControlBase
{
    private readonly VeldeVanConfigDS configuration;

    /// <summary>
    /// Without a DataSet, configuration stays null, so this instance cannot load or handle
    /// selections.
    /// </summary>
    public ConfigurationControl()
    {
        InitializeComponent();
    }

    public ConfigurationControl(DataSet configuration)
    {
        InitializeComponent();
        // Any DataSet that is not a VeldeVanConfigDS leaves configuration null. Every handler then
        // fails on it.
        this.configuration = configuration as VeldeVanConfigDS;
    }

    /// <summary>
    /// Hands out the same instance the handlers edit, so callers see every change made on the
    /// panel; it is null when the constructor's cast failed.
    /// </summary>
    public override DataSet ConfigurationDS => configuration;

    private void ConfigurationControlLoad(object sender, EventArgs e)
    {
        // Item values are typed to match the row columns, because the handlers cast EditValue
        // straight to int or bool: 31 and 36 for wavelengths, 0 to 3 for the measurement
        // condition, and booleans for the rest.
        radioGroupWavelengths.Properties.Items.AddRange(
            [
                new RadioGroupItem(31, TextRes.RADIOBUTTON_WAVELENGTH_31),
                new RadioGroupItem(36, TextRes.RADIOBUTTON_WAVELENGTH_36)]);
        radioGroupTrigger.Properties.Items.AddRange(
            [
                new RadioGroupItem(false, TextRes.RADIOBUTTON_REMOTE),
                new RadioGroupItem(true, TextRes.RADIOBUTTON_LOCAL)]);
        radioGroupMode.Properties.Items.AddRange(
            [
                new RadioGroupItem(false, TextRes.RADIOBUTTON_SPOT),
                new RadioGroupItem(true, TextRes.RADIOBUTTON_SCAN)]);
        radioGroupMeasCondition.Properties.Items.AddRange(
            [
                new RadioGroupItem(0, TextRes.M0),
                new RadioGroupItem(1, TextRes.M1),
                new RadioGroupItem(2, TextRes.M2),
                new RadioGroupItem(3, TextRes.M3)]);
        radioGroupWlanUsb.Properties.Items.AddRange(
            [
                new RadioGroupItem(true, TextRes.WLAN),
                new RadioGroupItem(false, TextRes.USB)]);

        // Row 0 must exist, and the trigger is assigned before the mode, so a stored scan mode
        // leaves the trigger forced to Local once the mode handler runs.
        radioGroupWavelengths.EditValue = configuration.Configuration[0].Wavelengths;
        radioGroupTrigger.EditValue = configuration.Configuration[0].LocalTrigger;
        radioGroupMode.EditValue = configuration.Configuration[0].IsInScanMode;
        radioGroupMeasCondition.EditValue = configuration.Configuration[0].MeasurementCondition;
        radioGroupWlanUsb.EditValue = configuration.Configuration[0].IsWlan;

        // Sets the visibility directly, without relying on the WLAN/USB selection handler.
        groupWlanConnection.Visible = (bool)radioGroupWlanUsb.EditValue;

        UpdateWifiConnectionData();
    }

    private void RadioGroupWavelengthsSelectedIndexChanged(object sender, EventArgs e)
    {
        configuration.Configuration[0].Wavelengths = (int)radioGroupWavelengths.EditValue;
    }

    private void RadioGroupTriggerSelectedIndexChanged(object sender, EventArgs e)
    {
        configuration.Configuration[0].LocalTrigger = (bool)radioGroupTrigger.EditValue;
    }

    private void radioGroupMeasCondition_SelectedIndexChanged(object sender, EventArgs e)
    {
        configuration.Configuration[0].MeasurementCondition = (int)radioGroupMeasCondition.EditValue;
    }

    private void radioGroupWlanUsb_SelectedIndexChanged(object sender, EventArgs e)
    {
        configuration.Configuration[0].IsWlan = (bool)radioGroupWlanUsb.EditValue;
        groupWlanConnection.Visible = (bool)radioGroupWlanUsb.EditValue;
    }

    private void radioGroupMode_SelectedIndexChanged(object sender, EventArgs e)
    {
        configuration.Configuration[0].IsInScanMode = (bool)radioGroupMode.EditValue;
        // Scan mode (true) disables the trigger choice and sets it to Local (true), which also
        // writes LocalTrigger = true through the trigger handler. Going back to Spot re-enables it
        // but keeps Local.
        radioGroupTrigger.Enabled = !(bool)radioGroupMode.EditValue;
        if ((bool)radioGroupMode.EditValue)
        {
            radioGroupTrigger.EditValue = true;
        }
    }

    private void simpleButton1_Click(object sender, EventArgs e)
    {
        Form form = FindForm();

        // Nothing happens unless the hosting form exposes a VeldeVanSpectroDriver.
        if (form is not IHasSpectroDriverForm hasSpectroDriverForm
            || hasSpectroDriverForm.Driver is not VeldeVanSpectroDriver spectroDriver)
        {
            return;
        }

        // The form's cursor is saved so it can be restored once SetupWlan returns.
        Cursor currentFormCursor = form.Cursor;
        form.Cursor = Cursors.WaitCursor;
        spectroDriver.SetupWlan();
        form.Cursor = currentFormCursor;
        spectroDriver.Dispose();
    }

    /// <summary>
    /// The refresh runs synchronously on the calling thread, and ct is not used.
    /// </summary>
    public override System.Threading.Tasks.Task UpdateDeviceDataAsync(
        System.Threading.CancellationToken ct = default)
    {
        UpdateWifiConnectionData();
        return System.Threading.Tasks.Task.CompletedTask;
    }

    private void UpdateWifiConnectionData()
    {
        // Only displays row data. The auto-search check box is read-only, so its value is never
        // written back.
        labelWiFiIp.Text = configuration.Configuration[0].IpAddress;
        if (configuration.Configuration[0].IsWiFiConnected)
        {
            labelConnState.Text = TextRes.CONNECTED;
            labelConnState.ForeColor = System.Drawing.Color.Green;
        }
        else
        {
            labelConnState.Text = TextRes.NOT_CONNECTED;
            labelConnState.ForeColor = System.Drawing.Color.Red;
        }

        checkEditAutoSearch.Checked = configuration.Configuration[0].AutoSearch;
    }
}
