  using System;
  using System.ComponentModel;
  using System.Data;
  using System.Linq;
  using System.Windows.Forms;

  using DevExpress.XtraEditors;
  using DevExpress.XtraEditors.Controls;

  using Selratia.Spectrometer.Windows.OnTheWayOut.UI;
  using Selratia.Spectrometer.Private.SpectroSerialPort.Services;

  namespace AlteRio;

  /// <summary>
  /// Contains the implementation of the configuration user control
  /// used to set GALRITIX spectrometers.
  /// </summary>
  public class ConfigurationControl : ConfigurationControlBase
  {
    #region Private Fields

    /// <summary>
    /// The <see cref="AlteRioConfigDS" /> instance holding the
    /// configuration data
    /// </summary>
    private readonly AlteRioConfigDS configuration;

    private GroupControl groupBox1;
    private ComboBoxEdit comboBoxComPort;
    private GroupControl groupBox2;
    /// <summary>
    /// The two trigger buttons share groupBox2, which makes them mutually exclusive: checking one
    /// unchecks the other.
    /// </summary>
    private RadioButton radioButtonLocal;
    private RadioButton radioButtonRemote;

    #endregion Private Fields



    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="ConfigurationControl"/> class.
    /// </summary>
    /// <param name="config">The <see cref="DataSet"/>holding the configuration data.</param>
    public ConfigurationControl(DataSet config)
    {
      InitializeComponent();

      // If config is not an AlteRioConfigDS, configuration stays null and ConfigurationDS returns
      // null.
      configuration = config as AlteRioConfigDS;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ConfigurationControl"/> class.
    /// </summary>
    public ConfigurationControl() 
    {
      // Leaves configuration null, so ConfigurationDS returns null for this instance.
      InitializeComponent();
    }

    #endregion Constructors



    #region Protected Overrides

    /// <summary>
    /// Get the configuration data set.
    /// </summary>
    /// <value>
    /// The <see cref="DataSet" /> containing the configuration data
    /// </value>
    public override DataSet ConfigurationDS { get { return configuration; } }

    #endregion Protected Overrides



    #region Designer Layout

    /// <summary>
    /// Creates and lays out the child controls.
    /// </summary>
    private void InitializeComponent()
    {
      ComponentResourceManager resources = new ComponentResourceManager(typeof(ConfigurationControl));
      groupBox1 = new GroupControl();
      comboBoxComPort = new ComboBoxEdit();
      groupBox2 = new GroupControl();
      radioButtonLocal = new RadioButton();
      radioButtonRemote = new RadioButton();
      ((ISupportInitialize)groupBox1).BeginInit();
      groupBox1.SuspendLayout();
      ((ISupportInitialize)comboBoxComPort.Properties).BeginInit();
      ((ISupportInitialize)groupBox2).BeginInit();
      groupBox2.SuspendLayout();
      SuspendLayout();
      //
      // groupBox1
      //
      groupBox1.Controls.Add(comboBoxComPort);
      resources.ApplyResources(groupBox1, "groupBox1");
      groupBox1.Name = "groupBox1";
      //
      // comboBoxComPort
      //
      resources.ApplyResources(comboBoxComPort, "comboBoxComPort");
      comboBoxComPort.Name = "comboBoxComPort";
      comboBoxComPort.Properties.Buttons.AddRange(new EditorButton[] {
        new EditorButton((ButtonPredefines)resources.GetObject("comboBoxComPort.Properties.Buttons"))});
      comboBoxComPort.Properties.TextEditStyle = TextEditStyles.HideTextEditor;
      comboBoxComPort.SelectedIndexChanged += new EventHandler(comboBoxCOMPort_SelectedIndexChanged);
      //
      // groupBox2
      //
      groupBox2.Controls.Add(radioButtonLocal);
      groupBox2.Controls.Add(radioButtonRemote);
      resources.ApplyResources(groupBox2, "groupBox2");
      groupBox2.Name = "groupBox2";
      //
      // radioButtonLocal
      //
      resources.ApplyResources(radioButtonLocal, "radioButtonLocal");
      radioButtonLocal.Name = "radioButtonLocal";
      radioButtonLocal.TabStop = true;
      radioButtonLocal.UseVisualStyleBackColor = true;
      radioButtonLocal.CheckedChanged += new EventHandler(radioButtonLocal_CheckedChanged);
      //
      // radioButtonRemote
      //
      resources.ApplyResources(radioButtonRemote, "radioButtonRemote");
      radioButtonRemote.Name = "radioButtonRemote";
      radioButtonRemote.TabStop = true;
      radioButtonRemote.UseVisualStyleBackColor = true;
      radioButtonRemote.CheckedChanged += new EventHandler(radioButtonRemote_CheckedChanged);
      //
      // ConfigurationControl
      //
      Controls.Add(groupBox2);
      Controls.Add(groupBox1);
      Name = "ConfigurationControl";
      resources.ApplyResources(this, "$this");
      Load += new EventHandler(ConfigurationControl_Load);
      ((ISupportInitialize)groupBox1).EndInit();
      groupBox1.ResumeLayout(false);
      ((ISupportInitialize)comboBoxComPort.Properties).EndInit();
      ((ISupportInitialize)groupBox2).EndInit();
      groupBox2.ResumeLayout(false);
      groupBox2.PerformLayout();
      ResumeLayout(false);
    }

    #endregion Designer Layout



    #region Event Handling

    /// <summary>
    /// Handles the Load event of the ConfigurationControl control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="System.EventArgs" /> instance containing the event data.</param>
    private void ConfigurationControl_Load(object sender, EventArgs e)
    {
      // Set com port and trigger selection settings
      string[] comList = ComPortService.GetComPortsAsStrings(false);
      // Clear first so a repeated Load does not list each port twice.
      comboBoxComPort.Properties.Items.Clear();
      comboBoxComPort.Properties.Items.AddRange(comList.ToArray());
    
      // Row 0 holds the whole configuration and the table needs at least one row. The handlers
      // below write back to the same row.
      AlteRioConfigDS.ConfigurationRow config = configuration.Configuration[0];
      comboBoxComPort.Text     = config.COMPort;
      // Both buttons are set explicitly so that exactly one is checked whatever their initial
      // state.
      radioButtonLocal.Checked = config.LocalTrigger;
      radioButtonRemote.Checked = !config.LocalTrigger;
    }

    /// <summary>
    /// Handles the SelectedIndexChanged event of the comboBoxCOMPort control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="System.EventArgs" /> instance containing the event data.</param>
    private void comboBoxCOMPort_SelectedIndexChanged(object sender, EventArgs e)
    {
      // The port is stored as the displayed text, the same form that Load writes back into the
      // box.
      configuration.Configuration[0].COMPort = comboBoxComPort.Text;
    }

    /// <summary>
    /// Handles the CheckedChanged event of the radioButton_remote control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="System.EventArgs" /> instance containing the event data.</param>
    private void radioButtonRemote_CheckedChanged(object sender, EventArgs e)
    {
      // Both trigger handlers store the local button's state, so LocalTrigger comes out the same
      // whichever button raises the event.
      configuration.Configuration[0].LocalTrigger = radioButtonLocal.Checked;
    }

    /// <summary>
    /// Handles the CheckedChanged event of the radioButton_local control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="System.EventArgs" /> instance containing the event data.</param>
    private void radioButtonLocal_CheckedChanged(object sender, EventArgs e)
    {
      configuration.Configuration[0].LocalTrigger = radioButtonLocal.Checked;
    }

    #endregion Event Handling

      
  }//end of class
