/*
 * A WinForms settings panel that edits a single configuration row holding the serial port, the
 * trigger mode and the aperture. The constructor builds the DevExpress controls and wires their
 * change events. On Load the port list and radio items are filled, then the row's current values
 * are pushed into the editors. Each later selection writes the editor's value straight back into
 * row 0 of the same DataSet that ConfigurationDS returns, so the caller reads the edits from that
 * object.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using Selratia.Spectrometer.Private.SpectroSerialPort.Services;
using Selratia.Spectrometer.Windows.OnTheWayOut.UI;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;

namespace AlraLio964;

/// <inheritdoc />
public class ConfigurationControl : ConfigurationControlBase
{
    private GroupControl groupBoxCom;
    private RadioGroup radioGroupTrigger;
    private ComboBoxEdit comboBoxEditComPort;
    private GroupControl groupBoxTrigger;
    private GroupControl groupBoxAperture;
    private RadioGroup radioGroupAperture;

    /// <summary>
    /// Typed DataSet shared with the caller; only its first Configuration row is read or written.
    /// </summary>
    private readonly AlraLio964ConfigDS configuration;

    /// <summary>
    ///     Constructor with the configuration
    /// </summary>
    /// <param name="configuration"></param>
    public ConfigurationControl(DataSet configuration)
    {
        InitializeComponent();
        // If the DataSet is not an AlraLio964ConfigDS, the field is null and Load and every change
        // handler will throw when they reach configuration.Configuration[0].
        this.configuration=configuration as AlraLio964ConfigDS;
    }

    /// <inheritdoc />
    public override DataSet ConfigurationDS { get { return configuration; } }

    /// <summary>
    ///     Creates and arranges the controls
    /// </summary>
    private void InitializeComponent()
    {
        ComponentResourceManager resources=new ComponentResourceManager(typeof(ConfigurationControl));
        groupBoxTrigger    =new GroupControl();
        radioGroupTrigger  =new RadioGroup();
        groupBoxCom        =new GroupControl();
        comboBoxEditComPort=new ComboBoxEdit();
        groupBoxAperture   =new GroupControl();
        radioGroupAperture =new RadioGroup();
        ((ISupportInitialize)groupBoxTrigger).BeginInit();
        groupBoxTrigger.SuspendLayout();
        ((ISupportInitialize)radioGroupTrigger.Properties).BeginInit();
        ((ISupportInitialize)groupBoxCom).BeginInit();
        groupBoxCom.SuspendLayout();
        ((ISupportInitialize)comboBoxEditComPort.Properties).BeginInit();
        ((ISupportInitialize)groupBoxAperture).BeginInit();
        groupBoxAperture.SuspendLayout();
        ((ISupportInitialize)radioGroupAperture.Properties).BeginInit();
        SuspendLayout();

        // groupBoxTrigger
        resources.ApplyResources(groupBoxTrigger,"groupBoxTrigger");
        groupBoxTrigger.Controls.Add(radioGroupTrigger);
        groupBoxTrigger.Name="groupBoxTrigger";

        // radioGroupTrigger
        resources.ApplyResources(radioGroupTrigger,"radioGroupTrigger");
        radioGroupTrigger.Name                  =ComponentNames.RadioGroupTrigger;
        radioGroupTrigger.Properties.BorderStyle=BorderStyles.NoBorder;
        radioGroupTrigger.SelectedIndexChanged+=radioGroupTrigger_SelectedIndexChanged;

        // groupBoxCom
        resources.ApplyResources(groupBoxCom,"groupBoxCom");
        groupBoxCom.Controls.Add(comboBoxEditComPort);
        groupBoxCom.Name="groupBoxCom";

        // comboBoxEditComPort
        resources.ApplyResources(comboBoxEditComPort,"comboBoxEditComPort");
        comboBoxEditComPort.Name="comboBoxEditComPort";
        comboBoxEditComPort.Properties.Buttons.AddRange(
            new EditorButton[]
            {
                new((ButtonPredefines)resources.GetObject("comboBoxEditComPort.Properties.Buttons"))
            });
        comboBoxEditComPort.SelectedIndexChanged+=comboBoxEditComPort_SelectedIndexChanged;

        // groupBoxAperture
        resources.ApplyResources(groupBoxAperture,"groupBoxAperture");
        groupBoxAperture.Controls.Add(radioGroupAperture);
        groupBoxAperture.Name="groupBoxAperture";

        // radioGroupAperture
        resources.ApplyResources(radioGroupAperture,"radioGroupAperture");
        radioGroupAperture.Name                  ="radioGroupAperture";
        radioGroupAperture.Properties.BorderStyle=BorderStyles.NoBorder;
        radioGroupAperture.SelectedIndexChanged+=radioGroupAperture_SelectedIndexChanged;

        // ConfigurationControl
        Controls.Add(groupBoxAperture);
        Controls.Add(groupBoxCom);
        Controls.Add(groupBoxTrigger);
        Name="ConfigurationControl";
        resources.ApplyResources(this,"$this");
        Load+=ConfigurationControl_Load;

        ((ISupportInitialize)groupBoxTrigger).EndInit();
        groupBoxTrigger.ResumeLayout(false);
        ((ISupportInitialize)radioGroupTrigger.Properties).EndInit();
        ((ISupportInitialize)groupBoxCom).EndInit();
        groupBoxCom.ResumeLayout(false);
        ((ISupportInitialize)comboBoxEditComPort.Properties).EndInit();
        ((ISupportInitialize)groupBoxAperture).EndInit();
        groupBoxAperture.ResumeLayout(false);
        ((ISupportInitialize)radioGroupAperture.Properties).EndInit();
        ResumeLayout(false);
    }

    /// <summary>
    ///     Controll load
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void ConfigurationControl_Load(object sender,EventArgs e)
    {
        string[] comports=ComPortService.GetComPortsAsStrings(false);

        // Clearing first keeps stale or repeated port names out of the list before the fresh names
        // are added.
        comboBoxEditComPort.Properties.Items.Clear();
        comboBoxEditComPort.Properties.Items.AddRange(comports);

        // Item values are the bools stored in LocalTrigger, where false shows the remote caption
        // and true the local one; the trigger handler casts EditValue back to bool.
        radioGroupTrigger.Properties.Items.AddRange(
            new RadioGroupItem[] { new(false,TextConfigRes.RADIOBUTTON_REMOTE),new(true,TextConfigRes.RADIOBUTTON_LOCAL) });
        // Aperture values are strings such as "8mm", which the aperture handler casts back to
        // string.
        radioGroupAperture.Properties.Items.AddRange(
            new RadioGroupItem[]
            {
                new("16mm",TextConfigRes.RADIOBUTTON_LARGE),new("8mm",TextConfigRes.RADIOBUTTON_MEDIUM),
                new("4mm",TextConfigRes.RADIOBUTTON_SMALL)
            });

        // Items are added first so these stored values can match an item; setting EditValue may
        // raise SelectedIndexChanged, which writes the same value back to the row.
        comboBoxEditComPort.EditValue=configuration.Configuration[0].ComPort;
        radioGroupTrigger.EditValue  =configuration.Configuration[0].LocalTrigger;
        radioGroupAperture.EditValue =configuration.Configuration[0].Aperture;
    }

    /// <summary>
    ///     Change com port
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void comboBoxEditComPort_SelectedIndexChanged(object sender,EventArgs e)
    {
        configuration.Configuration[0].ComPort=(string)comboBoxEditComPort.EditValue;
    }

    /// <summary>
    ///     Change trigger
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void radioGroupTrigger_SelectedIndexChanged(object sender,EventArgs e)
    {
        configuration.Configuration[0].LocalTrigger=(bool)radioGroupTrigger.EditValue;
    }

    /// <summary>
    ///     Change aperture
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void radioGroupAperture_SelectedIndexChanged(object sender,EventArgs e)
    {
        configuration.Configuration[0].Aperture=(string)radioGroupAperture.EditValue;
    }

    /// <summary>
    /// Holds the name given to radioGroupTrigger.
    /// </summary>
    private static class ComponentNames
    {
        public const string RadioGroupTrigger="radioGroupTrigger";
    }
}
