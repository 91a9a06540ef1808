/*
 * Shows a dialog where the user picks a spectrometer driver from the loader's sorted list, sees
 * that driver's own configuration control and image, and edits measurement user settings. On load,
 * if the controller is already configured, the form snapshots the controller's instrument DTO,
 * configuration DataSet and driver so that DoCancel can put them back. Changing the combo
 * selection replaces the controller's driver and the hosted configuration control. OK, Check
 * connection and Calibrate all pass through AcceptChanges, which saves the configuration and marks
 * the controller configured. OK and Cancel detach the FormClosing handler before closing; every
 * other way of closing the form runs DoCancel.
 */
using log4net;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Selratia.Biz.LocalSettings.Windows;
using Selratia.Controls.UI;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Interfaces.Biz.AppState;
using static Selratia.Framework.Architecture.SelratiaThreading;
using Selratia.Images;
using Selratia.Localization.Abstractions;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Spectrometer.Legacy.Abstractions;
using Selratia.Spectrometer.Legacy.Biz;
using Selratia.Spectrometer.Legacy.Model;
using Selratia.Spectrometer.Windows.OnTheWayOut.Abstractions;
using Selratia.Ui.Message.Windows;
using DevExpress.XtraEditors.Controls;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Permissions;
using Constants = Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Spectrometer.Legacy.UI
{
  /// <summary>
  /// Configuration dialog in the Toolbox in Measurement / Instruments.
  /// </summary>
  public class InstrumentConfigurationForm : RootForm, IHasSpectroDriverForm
  {
    private static readonly ILog Log = LogManager.GetLogger(typeof(InstrumentConfigurationForm));
    /// <summary>
    /// Snapshot written by BackupSettings and read by RestoreSettings. It is only filled when the
    /// controller was configured at load, and oldStateConfigured records whether that happened.
    /// </summary>
    private InstrumentTypeDto oldInstrumentTypeDto;
    private System.Data.DataSet oldInstrumentConfigurationDs;
    private bool oldStateConfigured;
    /// <summary>
    /// Kept by reference, not copied. The selection handler compares against it so that the
    /// backed-up driver is never disposed.
    /// </summary>
    private ISpectroDriver oldDriver;

    private DevExpress.XtraEditors.ComboBoxEdit comboBoxInstruments;
    private DevExpress.XtraEditors.LabelControl label1;
    private System.Windows.Forms.PictureBox pictureBox1;
    private DevExpress.XtraEditors.SimpleButton checkConnectionButton;
    private DevExpress.XtraEditors.SimpleButton cancelButton;
    private DevExpress.XtraEditors.SimpleButton okButton;
    private DevExpress.XtraEditors.PanelControl configPanel;
    private DevExpress.XtraEditors.CheckEdit checkEditBeep;
    private DevExpress.XtraEditors.CheckEdit checkAutoSkipErrors;
    private DevExpress.XtraEditors.SimpleButton buttonCalibrate;
    internal DevExpress.XtraEditors.SpinEdit spinEditInitialDelay;
    private DevExpress.XtraEditors.LabelControl labelControlInitialDelay;
    private DevExpress.XtraEditors.LabelControl labelControl1;
    internal DevExpress.XtraEditors.SpinEdit spinEditTimeInterval;
    private DevExpress.XtraEditors.LabelControl labelControlNumberOfReadings;
    internal DevExpress.XtraEditors.SpinEdit spinEditNumberOfReadings;
    private DevExpress.XtraEditors.CheckEdit checkEditAutoTrigger;
    private DevExpress.XtraEditors.PanelControl panelControlAutoTrigger;

    /// <summary>
    /// Creates the controller lazily on first access and stores it in the inherited Controller. A
    /// Controller set elsewhere must be a SpectroController, or the cast throws
    /// InvalidCastException.
    /// </summary>
    private SpectroController SpectroTaskController
    {
      get
      {
        if (Controller == null) Controller = new SpectroController(this);
        return (SpectroController) Controller;
      }
    }

    public ISpectroDriver Driver
    {
      get { return SpectroTaskController.Driver; }
    }

    /// <summary>
    /// The driver-supplied control currently hosted in configPanel. AcceptChanges reads its
    /// DataSet, and the action buttons refresh it, so a selection must have loaded it before they
    /// run.
    /// </summary>
    Selratia.Spectrometer.Windows.OnTheWayOut.UI.ConfigurationControlBase configControl;
    /// <summary>
    /// Resolved once in the constructor. It is null when ServiceLocator has no object factory.
    /// </summary>
    private readonly ISpectroDriverLoader spectroDriverLoader;

    /// <summary>
    /// Initializes a new instance of the <see cref="InstrumentConfigurationForm"/> class.
    /// </summary>
    public InstrumentConfigurationForm()
    {
      Log.Info("eMeas InstrumentConfigurationForm()");
      
      InitializeComponent();
      // Makes closing through any path other than OK or Cancel run DoCancel.
      this.FormClosing += CancelOnClosing;      
      Icon = ImageLoader.Instance.GetInstrumentsIcon();
      
      // Must follow InitializeComponent because it changes the visibility of controls created
      // there.
      InitializeAutoTriggerRelatedElements();
      spectroDriverLoader = ServiceLocator.ObjectFactory?.Create<ISpectroDriverLoader>();
    }

    /// <summary>
    /// Initializes the autotrigger related elements.
    /// The visibility is based on the permission of the user.
    /// </summary>
    private void InitializeAutoTriggerRelatedElements()
    {
      var principal = ServiceLocator.ObjectFactory?.Create<IUserState>().Principal;
      // False when there is no object factory or no principal. Otherwise the AutoTrigger
      // permission decides.
      var visibility = principal != null && principal.HasColibriPermission(Permission.AutoTriggerAllowed);

      panelControlAutoTrigger.Visible = visibility;
      checkAutoSkipErrors.Visible = visibility;
    }


    /// <summary>
    /// Also rerun with null arguments by AcceptChangesBeforeAction, so it must tolerate running on
    /// an already populated form.
    /// </summary>
    private void InstrumentConfigurationForm_Load(object sender, EventArgs e)
    {
      SplashScreen.NextForm = this;

      // Only a configured controller is backed up. For an unconfigured one there is nothing to
      // restore on cancel.
      if (SpectroTaskController.SpectroState == UistatesE.configured)
      {
        BackupSettings();
        oldStateConfigured = true;
      }
      else
      {
        oldStateConfigured = false;
      }

      int count = 0;
      int index = 0;
      var standardIndex = 0;
      string currentInstrumentTypeName = "";
      var currentInstrumentTypeFound = false;

      var instrumentList = spectroDriverLoader.GetSortedSpectroDriverDisplayNames();
      // With no drivers the dialog closes at once. That Close still raises FormClosing, so
      // DoCancel runs.
      if (instrumentList.Count == 0)
      {
        MessageBoxHelper.Instance.WarningWithCaption(LiteralsResx.MESSAGE_NO_INSTRUMENT_DRIVER_FOUND, LiteralsResx.WARNING);
        Close();
        return;
      }
      // With no current DTO the name stays empty, matches no driver, and the simulator fallback
      // below applies.
      if (SpectroTaskController.CurrentInstrumentDto != null)
        currentInstrumentTypeName = SpectroTaskController.CurrentInstrumentDto.InstrumentType;
      comboBoxInstruments.Properties.Items.Clear();

      var standardDeviceDisplayName = Constants.InstrumentType.SIMULATOR.DisplayName;
      foreach (var driverType in instrumentList)
      {
        comboBoxInstruments.Properties.Items.Add(driverType);
          
        if (currentInstrumentTypeName == driverType)
        {
          index = count;
          currentInstrumentTypeFound = true;
        }

        if (driverType == standardDeviceDisplayName)
        {
          standardIndex = count;
        }

        count++;
      }
      // Example: for the list [A, Simulator, B] and current type "B", index is 2. For an unknown
      // type, the simulator's index 1 is used. If the simulator is also absent, standardIndex
      // stays 0. Setting the index after the clear raises the selection handler, which loads the
      // driver and its control.
      comboBoxInstruments.SelectedIndex = currentInstrumentTypeFound ? index : standardIndex;

      
      // Setting the two checkboxes raises their CheckedChanged handlers, which write the same
      // values back. The spin edits and the auto-trigger box are written only in AcceptChanges.
      var userSettings = UserSettings.Instance;
      checkEditBeep.Checked = userSettings.BeepAfterMeasurement;
      checkAutoSkipErrors.Checked = userSettings.AutoSkipErrors;
      spinEditInitialDelay.Value = userSettings.InitialDelay;
      spinEditTimeInterval.Value = userSettings.TimeInterval;
      spinEditNumberOfReadings.Value = userSettings.NumberOfReadings;
      checkEditAutoTrigger.Checked = userSettings.AutoTrigger;
    }

    private void BackupSettings()
    {
      // The DTO is copied through its copy constructor and the DataSet through Copy(), so later
      // edits to the controller's objects leave the backup unchanged.
      oldInstrumentTypeDto = new InstrumentTypeDto(SpectroTaskController.CurrentInstrumentDto);
      oldInstrumentConfigurationDs = SpectroTaskController.InstrumentConfigurationDs.Copy();
      oldDriver = SpectroTaskController.Driver;
    }

    private void RestoreSettings()
    {
      // Copies the backup again rather than handing it over, so the snapshot stays intact if
      // DoCancel runs more than once.
      SpectroTaskController.CurrentInstrumentDto = new InstrumentTypeDto(oldInstrumentTypeDto);
      SpectroTaskController.InstrumentConfigurationDs = oldInstrumentConfigurationDs.Copy();
      SpectroTaskController.Driver = oldDriver;
      if (SpectroTaskController.Driver != null)
      {
        // Rebinds the restored driver to the restored DataSet so that the two agree.
        SpectroTaskController.Driver.ConfigurationDS = SpectroTaskController.InstrumentConfigurationDs;
      }
    }

    private void AcceptChangesBeforeAction()
    {
      // Rerunning the load handler takes a new backup of the just-accepted state. A later cancel
      // then restores that state instead of the one present when the dialog opened.
      AcceptChanges();
      // this will reset the old driver!, but this way we get the device data immediately
      InstrumentConfigurationForm_Load(null, null);
    }

    /// <summary>
    /// Saves the Changes.
    /// </summary>
    private void AcceptChanges()
    {
      var parentForm = FindForm();
      // The wait cursor is not reset here. OK closes the form, and the action buttons reset the
      // cursor on their own paths.
      if (parentForm != null) parentForm.Cursor = Cursors.WaitCursor;

      // Registers the controller's driver as the current driver and gives it the DataSet edited in
      // the hosted control. Both Driver and configControl must be non-null at this point.
      CurrentSpectroDriverHelperClass.SetCurrentDriver(SpectroTaskController.Driver);
      CurrentSpectroDriverHelperClass.GetCurrentDriver().ConfigurationDS = configControl.ConfigurationDS;


      // The spectrum is emptied before saving, and the driver is then pointed at that same
      // spectrum object.
      SpectroTaskController.Spectrum.RemoveAll();
      SpectroTaskController.Save();

      SpectroTaskController.SpectroState = UistatesE.configured;
      SpectroTaskController.Driver.Spectrum = SpectroTaskController.Spectrum;
      SpectroTaskController.InstrumentConfigurationDs = SpectroTaskController.Driver.ConfigurationDS;

      var userSettings = UserSettings.Instance;
      // The spin edits have IsFloatValue off, so these casts drop no fractions.
      userSettings.InitialDelay = (int)spinEditInitialDelay.Value;
      userSettings.TimeInterval = (int)spinEditTimeInterval.Value;
      userSettings.NumberOfReadings = (int)spinEditNumberOfReadings.Value;
      userSettings.AutoTrigger = checkEditAutoTrigger.Checked;
    }


    private void okButton_Click(object sender, EventArgs e)
    {
      AcceptChanges();
      DialogResult = DialogResult.OK;
      // Detaching the handler first keeps DoCancel from running during Close and restoring the
      // backup over the changes just accepted.
      FormClosing -= CancelOnClosing;
      Close();
    }

    private void DoCancel()
    {
      // Without a backup, the driver chosen in the dialog is kept. In both cases the state is
      // saved and marked configured.
      if (oldStateConfigured) RestoreSettings(); // only if it was configured, not virgin
      SpectroTaskController.Save();
      SpectroTaskController.SpectroState = UistatesE.configured;
      // Driver can be null, for example when the dialog closed before any selection loaded one.
      if (SpectroTaskController.Driver != null)
      {
        SpectroTaskController.Driver.Spectrum = SpectroTaskController.Spectrum;
        SpectroTaskController.InstrumentConfigurationDs = SpectroTaskController.Driver.ConfigurationDS;
      }
    }


    private void cancelButton_Click(object sender, EventArgs e)
    {
      var parentForm = FindForm();
      if (parentForm != null) parentForm.Cursor = Cursors.WaitCursor;
      DoCancel();
      DialogResult = DialogResult.Cancel;
      // DoCancel has just run, so the handler is removed to keep Close from running it a second
      // time.
      FormClosing -= CancelOnClosing;
      Close();
    }

    /// <summary>
    /// Covers closes that bypass the OK and Cancel handlers, such as the title bar button or the
    /// Close call in the load handler.
    /// </summary>
    private void CancelOnClosing(object sender, FormClosingEventArgs e)
    {
      DoCancel();
    }

    private void OnComboBoxInstrumentsSelectedIndexChanged(object sender, EventArgs e)
    {
      Cursor.Current = Cursors.WaitCursor;
      var spectroDriverDisplayName = comboBoxInstruments.SelectedItem.ToString();
      // ToString on a null SelectedItem would already have thrown, so this check only catches a
      // null string.
      ArgumentNullException.ThrowIfNull(spectroDriverDisplayName);
      SpectroTaskController.CurrentInstrumentDto = new InstrumentTypeDto(spectroDriverDisplayName);
      // The previous driver is disposed before the new one is requested, so it is no longer usable
      // after a selection change. The backed-up driver is kept for a later cancel.
      if (SpectroTaskController.Driver != oldDriver) SpectroTaskController.Driver?.Dispose();

      // If the loader returns null, the DTO has already been replaced, but the driver field and
      // the hosted control stay as they were.
      var newDriver = spectroDriverLoader.GetOrCreateDriverUsingDisplayName(spectroDriverDisplayName); 
      if (newDriver != null)
      {
        newDriver.Spectrum = SpectroTaskController.Spectrum;
        SpectroTaskController.Driver = newDriver;
        SpectroTaskController.InstrumentConfigurationDs = SpectroTaskController.Driver.ConfigurationDS;
        // Old configuration controls are disposed and removed before the new one is added, so the
        // panel only ever hosts one.
        foreach (var ctrl in configPanel.Controls) ((Control)ctrl).Dispose();
        configPanel.Controls.Clear();
        UpdateConfigControlAndSpectroImage();
      }

      Cursor.Current = Cursors.Default;
    }

    /// <summary>
    /// Replaces the ConfigControl in the ConfigPanel and adjusts the SpectroImage.
    /// </summary>
    private void UpdateConfigControlAndSpectroImage()
    {
      var spectroDriver = this.Driver as IHasSpectroDriverConfiguration;
      // A driver without this interface makes the selection handler throw after the previous
      // driver has been disposed.
      if (spectroDriver == null)
      {
        Log.Debug("wrong driver type");
        throw new Exception("wrong driver type");
      }

      configControl = spectroDriver.ConfigurationControl;
      configPanel.Controls.Add(configControl);
      configControl.Dock = DockStyle.Fill;

      var image = spectroDriver.InstrumentImage;
      pictureBox1.Image = image;
    }

    /// <summary>
    /// Uses the synchronous check when the driver supports it, otherwise the asynchronous one. A
    /// failed check becomes an ApplicationException carrying the driver's message, which the catch
    /// block logs and shows.
    /// </summary>
    private async void checkConnectionButton_Click(object sender, EventArgs e)
    {
      try
      {
        // With CancellationToken.None, the asynchronous check cannot be cancelled from this form.
        var cancellationToken = CancellationToken.None;

        AcceptChangesBeforeAction();

        if (SpectroTaskController.Driver != null)
        {
          var form = FindForm();
          if (form != null) form.Cursor = Cursors.WaitCursor;

          var res = "";

          var driver = SpectroTaskController.Driver as ISpectroDriverConnectSync;
          if (driver != null)
          {
            var success = driver.CheckConnection(out res);
            if (!success) throw new ApplicationException(res);
          }
          else
          {
            var driverAsync = SpectroTaskController.Driver as ISpectroDriverConnectAsync;
            if (driverAsync != null)
            {
              // ConfigureAwait(true) resumes on the UI thread, so the message box below is shown
              // from it.
              var response = await driverAsync.CheckConnectionAsync(ct: cancellationToken).ConfigureAwait(true);
              res = response.Message;
              if (!response.Success) throw new ApplicationException(res);
            }
            else
            {
              Log.Error("Spectro device does not implement correct interface for connection check.");
              throw new Exception("Spectro connection issue");
            }
          }
          
          MessageBoxHelper.Instance.InformationWithCaption(res, LiteralsResx.MESSAGE_TITLE_CHECK_CONNECTION);
        }
      }
      catch (Exception ex)
      {
        Log.Error(ex.Message, ex);
        // An exception with an empty message is only logged.
        if (ex.Message != "")
          MessageBoxHelper.Instance.ErrorWithCaption(ex.Message, LiteralsResx.MESSAGE_TITLE_CHECK_CONNECTION);
      }
      finally
      {
        try
        {
          // Try to figure out whether device is still connected and update GUI
          await configControl.UpdateDeviceDataAsync(CancellationToken.None).ConfigureAwait(false);
          var parentForm = FindForm();
          // The await above uses ConfigureAwait(false) and may resume off the UI thread, so the
          // cursor change is marshalled through CorrectDispatcher.
          CorrectDispatcher.Invoke(() =>
          {
            if (parentForm != null) parentForm.Cursor = Cursors.Default;
          });
          // Runs on success and on failure. Errors here, including a null driver, are only logged.
          SpectroTaskController.Driver.Dispose();
        }
        catch (Exception ex)
        {
          Log.Error(ex);
        }
      }
    }
    

    private void checkEditBeep_CheckedChanged(object sender, EventArgs e)
    {
      var userSettings = UserSettings.Instance;
      // Written to user settings at once. DoCancel does not undo it.
      userSettings.BeepAfterMeasurement = checkEditBeep.Checked;
      Log.Info("checkEditBeep_CheckedChanged()");
    }

    private void checkAutoSkipErrors_CheckedChanged(object sender, EventArgs e)
    {
      var userSettings = UserSettings.Instance;
      // Like the beep setting, this is saved immediately and survives a cancel.
      userSettings.AutoSkipErrors = checkAutoSkipErrors.Checked;

    }

    /// <summary>
    /// Prefers the asynchronous calibration interface and falls back to Calibrate. The using
    /// declaration disposes the driver when the method leaves this block.
    /// </summary>
    private async void buttonCalibrate_Click(object sender, EventArgs e)
    {
      try
      {
        AcceptChangesBeforeAction();
        Log.Info("buttonCalibrate_Click()");
        using var spectroDriver = SpectroTaskController.Driver;
        if (spectroDriver != null)
        {
          var form = FindForm();
          if (form != null) form.Cursor = Cursors.WaitCursor;

          var driver = spectroDriver as ISpectroDriverCalibrateAsync;
          if (driver != null)
          {
            await (driver.CalibrateAsync()).ConfigureAwait(true);
          }
          else
          {
            spectroDriver.Calibrate();
          }
          // ConfigureAwait(false) may continue on a pool thread, which is why the cursor reset
          // goes through CorrectDispatcher.
          await configControl.UpdateDeviceDataAsync().ConfigureAwait(false);
          CorrectDispatcher.Invoke(() =>
          {
            if (form != null) form.Cursor = Cursors.Default;
          });
          spectroDriver.Dispose();
        }
      }
      catch (Exception ex)
      {
        // Calibration errors are shown in a message box and written to the console. The wait cursor
        // is reset on this path.
        CorrectDispatcher.Invoke(() =>
        {
          var parentForm = FindForm();
          if (parentForm != null) parentForm.Cursor = Cursors.Default;
          MessageBoxHelper.Instance.ErrorWithCaption(ex.Message, buttonCalibrate.Text);
        });
        // The full exception text goes to the console, while the message box shows only the
        // message with the button caption as its title.
        Console.WriteLine(ex.ToString());        
      }
    }

    /// <summary>
    /// Builds and lays out the controls from resources and wires the event handlers. The
    /// auto-trigger controls are children of panelControlAutoTrigger, so hiding that panel hides
    /// all of them. checkEditAutoTrigger has no handler and is only read in AcceptChanges.
    /// </summary>
    private void InitializeComponent()
    {
      var resources = new System.ComponentModel.ComponentResourceManager(typeof(InstrumentConfigurationForm));
      comboBoxInstruments = new DevExpress.XtraEditors.ComboBoxEdit();
      label1 = new DevExpress.XtraEditors.LabelControl();
      pictureBox1 = new System.Windows.Forms.PictureBox();
      configPanel = new DevExpress.XtraEditors.PanelControl();
      checkConnectionButton = new DevExpress.XtraEditors.SimpleButton();
      okButton = new DevExpress.XtraEditors.SimpleButton();
      cancelButton = new DevExpress.XtraEditors.SimpleButton();
      checkEditBeep = new DevExpress.XtraEditors.CheckEdit();
      checkAutoSkipErrors = new DevExpress.XtraEditors.CheckEdit();
      buttonCalibrate = new DevExpress.XtraEditors.SimpleButton();
      spinEditInitialDelay = new DevExpress.XtraEditors.SpinEdit();
      labelControlInitialDelay = new DevExpress.XtraEditors.LabelControl();
      labelControl1 = new DevExpress.XtraEditors.LabelControl();
      spinEditTimeInterval = new DevExpress.XtraEditors.SpinEdit();
      labelControlNumberOfReadings = new DevExpress.XtraEditors.LabelControl();
      spinEditNumberOfReadings = new DevExpress.XtraEditors.SpinEdit();
      checkEditAutoTrigger = new DevExpress.XtraEditors.CheckEdit();
      panelControlAutoTrigger = new DevExpress.XtraEditors.PanelControl();
      ((System.ComponentModel.ISupportInitialize)comboBoxInstruments.Properties).BeginInit();
      ((System.ComponentModel.ISupportInitialize)pictureBox1).BeginInit();
      ((System.ComponentModel.ISupportInitialize)configPanel).BeginInit();
      ((System.ComponentModel.ISupportInitialize)checkEditBeep.Properties).BeginInit();
      ((System.ComponentModel.ISupportInitialize)checkAutoSkipErrors.Properties).BeginInit();
      ((System.ComponentModel.ISupportInitialize)spinEditInitialDelay.Properties).BeginInit();
      ((System.ComponentModel.ISupportInitialize)spinEditTimeInterval.Properties).BeginInit();
      ((System.ComponentModel.ISupportInitialize)spinEditNumberOfReadings.Properties).BeginInit();
      ((System.ComponentModel.ISupportInitialize)checkEditAutoTrigger.Properties).BeginInit();
      ((System.ComponentModel.ISupportInitialize)panelControlAutoTrigger).BeginInit();
      panelControlAutoTrigger.SuspendLayout();
      SuspendLayout();
      // 
      // comboBoxInstruments
      // 
      resources.ApplyResources(comboBoxInstruments, "comboBoxInstruments");
      comboBoxInstruments.Name = "comboBoxInstruments";
      comboBoxInstruments.Properties.Buttons.AddRange(new EditorButton[] {
        new EditorButton((ButtonPredefines)resources.GetObject("comboBoxInstruments.Properties.Buttons"))});
      comboBoxInstruments.Properties.TextEditStyle = TextEditStyles.HideTextEditor;
      comboBoxInstruments.SelectedIndexChanged += OnComboBoxInstrumentsSelectedIndexChanged;
      // 
      // label1
      // 
      resources.ApplyResources(label1, "label1");
      label1.Name = "label1";
      // 
      // pictureBox1
      // 
      resources.ApplyResources(pictureBox1, "pictureBox1");
      pictureBox1.BackColor = System.Drawing.Color.Transparent;
      pictureBox1.Name = "pictureBox1";
      pictureBox1.TabStop = false;
      // 
      // configPanel
      // 
      resources.ApplyResources(configPanel, "configPanel");
      configPanel.BorderStyle = BorderStyles.NoBorder;
      configPanel.Name = "configPanel";
      // 
      // checkConnectionButton
      // 
      resources.ApplyResources(checkConnectionButton, "checkConnectionButton");
      checkConnectionButton.Name = "checkConnectionButton";
      checkConnectionButton.Click += checkConnectionButton_Click;
      // 
      // okButton
      // 
      resources.ApplyResources(okButton, "okButton");
      okButton.Name = "okButton";
      okButton.Click += okButton_Click;
      // 
      // cancelButton
      // 
      resources.ApplyResources(cancelButton, "cancelButton");
      cancelButton.DialogResult = DialogResult.Cancel;
      cancelButton.Name = "cancelButton";
      cancelButton.Click += cancelButton_Click;
      // 
      // checkEditBeep
      // 
      resources.ApplyResources(checkEditBeep, "checkEditBeep");
      checkEditBeep.Name = "checkEditBeep";
      checkEditBeep.Properties.Caption = resources.GetString("checkEditBeep.Properties.Caption");
      checkEditBeep.TabStop = false;
      checkEditBeep.CheckedChanged += checkEditBeep_CheckedChanged;
      // 
      // checkAutoSkipErrors
      // 
      resources.ApplyResources(checkAutoSkipErrors, "checkAutoSkipErrors");
      checkAutoSkipErrors.Name = "checkAutoSkipErrors";
      checkAutoSkipErrors.Properties.Caption = resources.GetString("checkAutoSkipErrors.Properties.Caption");
      checkAutoSkipErrors.TabStop = false;
      checkAutoSkipErrors.CheckedChanged += checkAutoSkipErrors_CheckedChanged;
      // 
      // buttonCalibrate
      // 
      resources.ApplyResources(buttonCalibrate, "buttonCalibrate");
      buttonCalibrate.Name = "buttonCalibrate";
      buttonCalibrate.Click += buttonCalibrate_Click;
      // 
      // spinEditInitialDelay
      // 
      resources.ApplyResources(spinEditInitialDelay, "spinEditInitialDelay");
      spinEditInitialDelay.Name = "spinEditInitialDelay";
      spinEditInitialDelay.Properties.Buttons.AddRange(new EditorButton[] {
        new EditorButton()});
      spinEditInitialDelay.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
      spinEditInitialDelay.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
      spinEditInitialDelay.Properties.IsFloatValue = false;
      spinEditInitialDelay.Properties.Mask.EditMask = resources.GetString("spinEditInitialDelay.Properties.Mask.EditMask");
      spinEditInitialDelay.Properties.MaxValue = new decimal(new int[] {1316134912, 2328, 0, 0});
      // 
      // labelControlInitialDelay
      // 
      resources.ApplyResources(labelControlInitialDelay, "labelControlInitialDelay");
      labelControlInitialDelay.Name = "labelControlInitialDelay";
      // 
      // labelControl1
      // 
      resources.ApplyResources(labelControl1, "labelControl1");
      labelControl1.Name = "labelControl1";
      // 
      // spinEditTimeInterval
      // 
      resources.ApplyResources(spinEditTimeInterval, "spinEditTimeInterval");
      spinEditTimeInterval.Name = "spinEditTimeInterval";
      spinEditTimeInterval.Properties.Buttons.AddRange(new EditorButton[] {
        new EditorButton()});
      spinEditTimeInterval.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
      spinEditTimeInterval.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
      spinEditTimeInterval.Properties.IsFloatValue = false;
      spinEditTimeInterval.Properties.Mask.EditMask = resources.GetString("spinEditTimeInterval.Properties.Mask.EditMask");
      spinEditTimeInterval.Properties.MaxValue = new decimal(new int[] {1316134912, 2328, 0, 0});
      // 
      // labelControlNumberOfReadings
      // 
      resources.ApplyResources(labelControlNumberOfReadings, "labelControlNumberOfReadings");
      labelControlNumberOfReadings.Name = "labelControlNumberOfReadings";
      // 
      // spinEditNumberOfReadings
      // 
      resources.ApplyResources(spinEditNumberOfReadings, "spinEditNumberOfReadings");
      spinEditNumberOfReadings.Name = "spinEditNumberOfReadings";
      spinEditNumberOfReadings.Properties.Buttons.AddRange(new EditorButton[] {
        new EditorButton()});
      spinEditNumberOfReadings.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
      spinEditNumberOfReadings.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
      spinEditNumberOfReadings.Properties.IsFloatValue = false;
      spinEditNumberOfReadings.Properties.Mask.EditMask = resources.GetString("spinEditNumberOfReadings.Properties.Mask.EditMask");
      spinEditNumberOfReadings.Properties.MaxValue = new decimal(new int[] {1316134912, 2328, 0, 0});
      // 
      // checkEditAutoTrigger
      // 
      resources.ApplyResources(checkEditAutoTrigger, "checkEditAutoTrigger");
      checkEditAutoTrigger.Name = "checkEditAutoTrigger";
      checkEditAutoTrigger.Properties.Caption = resources.GetString("checkEditAutoTrigger.Properties.Caption");
      checkEditAutoTrigger.TabStop = false;
      // 
      // panelControlAutoTrigger
      // 
      resources.ApplyResources(panelControlAutoTrigger, "panelControlAutoTrigger");
      panelControlAutoTrigger.BorderStyle = BorderStyles.NoBorder;
      panelControlAutoTrigger.Controls.Add(checkEditAutoTrigger);
      panelControlAutoTrigger.Controls.Add(labelControlNumberOfReadings);
      panelControlAutoTrigger.Controls.Add(spinEditInitialDelay);
      panelControlAutoTrigger.Controls.Add(spinEditNumberOfReadings);
      panelControlAutoTrigger.Controls.Add(labelControlInitialDelay);
      panelControlAutoTrigger.Controls.Add(labelControl1);
      panelControlAutoTrigger.Controls.Add(spinEditTimeInterval);
      panelControlAutoTrigger.Name = "panelControlAutoTrigger";
      // 
      // InstrumentConfigurationForm
      // 
      AcceptButton = okButton;
      Appearance.Options.UseBackColor = true;
      CancelButton = cancelButton;
      resources.ApplyResources(this, "$this");
      Controls.Add(panelControlAutoTrigger);
      Controls.Add(buttonCalibrate);
      Controls.Add(checkEditBeep);
      Controls.Add(checkAutoSkipErrors);
      Controls.Add(cancelButton);
      Controls.Add(okButton);
      Controls.Add(checkConnectionButton);
      Controls.Add(configPanel);
      Controls.Add(pictureBox1);
      Controls.Add(label1);
      Controls.Add(comboBoxInstruments);
      MaximizeBox = false;
      MinimizeBox = false;
      Name = "InstrumentConfigurationForm";
      Load += InstrumentConfigurationForm_Load;
      ((System.ComponentModel.ISupportInitialize)comboBoxInstruments.Properties).EndInit();
      ((System.ComponentModel.ISupportInitialize)pictureBox1).EndInit();
      ((System.ComponentModel.ISupportInitialize)configPanel).EndInit();
      ((System.ComponentModel.ISupportInitialize)checkEditBeep.Properties).EndInit();
      ((System.ComponentModel.ISupportInitialize)checkAutoSkipErrors.Properties).EndInit();
      ((System.ComponentModel.ISupportInitialize)spinEditInitialDelay.Properties).EndInit();
      ((System.ComponentModel.ISupportInitialize)spinEditTimeInterval.Properties).EndInit();
      ((System.ComponentModel.ISupportInitialize)spinEditNumberOfReadings.Properties).EndInit();
      ((System.ComponentModel.ISupportInitialize)checkEditAutoTrigger.Properties).EndInit();
      ((System.ComponentModel.ISupportInitialize)panelControlAutoTrigger).EndInit();
      panelControlAutoTrigger.ResumeLayout(false);
      panelControlAutoTrigger.PerformLayout();
      ResumeLayout(false);
      PerformLayout();
    }
  }
}
