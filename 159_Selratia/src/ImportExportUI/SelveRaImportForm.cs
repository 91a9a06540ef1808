/*
 * Collects a SelveRa import file, a target folder, two option flags and the current spectrometer's
 * spectrum conditions, hands them to a SelveRaImporter and shows its progress log. The import
 * button builds and validates the importer, disables the form, subscribes to three importer events
 * and starts the import. Progress messages either append a line or overwrite the last one; a
 * terminated message re-enables the form, unsubscribes, drops the importer and relabels Cancel as
 * Close. The details and warning handlers move themselves onto the UI thread before showing any
 * dialog.
 */
#region

using System;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using Selratia.Biz.Datasets;
using Selratia.BusinessObject;
using Selratia.Controls.UI;
using Selratia.DataBrowser.SelectionForms;
using Selratia.DataImport;
using Selratia.DataImport.SelveRa;
using Selratia.Domain.Constants;
using Selratia.Images;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Message.Windows;

#endregion

namespace Selratia.ImportExportUI;

public class SelveRaImportForm : RootForm2
{
    #region Fields

    #region private

    /// <summary>
    /// Static, so every instance shares it; each constructor reassigns it.
    /// </summary>
    private static Literals literals;
    /// <summary>
    /// Stays Guid.Empty until a folder is picked with OK.
    /// </summary>
    private Guid targetFolderOID;
    /// <summary>
    /// Set only between a validated import click and the terminating progress event; null
    /// otherwise.
    /// </summary>
    private SelveRaImporter dcImporter;

    private IContainer components;
    private SimpleButton buttonCancel;
    private SimpleButton buttonImport;
    private LabelControl labelExportFile;
    private ButtonEdit buttonEditFileName;
    private LabelControl labelTargetFolder;
    private ButtonEdit buttonEditTargetFolder;
    private GroupControl groupBoxProgress;
    private ProtocolControl protocolControl;
    private CheckEdit checkEditIgnoreEmptyFolders;
    private LabelControl labelTargetSpectrumCondtion;
    private ButtonEdit buttonEditSpectrumCondition;
    private CheckEdit checkEditForceOverBlack;

    #endregion

    #endregion

    #region Construction/Destruction

    public SelveRaImportForm()
    {
        InitializeComponent();
        ImageLoader loader = ImageLoader.Instance;
        Icon = loader.GetColorantSetIcon();
        literals = Literals.Instance;
        // Must follow InitializeComponent because it writes the spectrum condition editor's text.
        UpdateSpecCond();
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }

        base.Dispose(disposing);
    }

    #endregion

    #region Events

    private void buttonImport_Click(object? sender, EventArgs e)
    {
        dcImporter = new SelveRaImporter();
        dcImporter.RootFolder = targetFolderOID;
        dcImporter.ImportFile = buttonEditFileName.Text;
        dcImporter.IgnoreEmptyFolders = checkEditIgnoreEmptyFolders.Checked;
        dcImporter.ForceOverBlack = checkEditForceOverBlack.Checked;
        // With no current driver, the conditional access passes null to the constructor.
        dcImporter.SpectrumConditions =
            new SpectrumConditionsBO(Selratia.Spectrometer.Legacy.Biz.CurrentSpectroDriverHelperClass.GetCurrentDriver()?.SpectrumConditions.SpectrumConditions);
        // A null result means the parameters were accepted; any other string is shown and the form
        // stays usable without starting the import.
        string check = dcImporter.CheckParameters();
        if (check != null)
        {
            MessageBoxHelper.Instance.Information(check);
            return;
        }

        // Only a progress event with Terminated set turns the form back on.
        Enabled = false;
        Cursor = Cursors.WaitCursor;
        protocolControl.Clear();
        // Subscribed after validation, so a rejected attempt leaves no handlers on the discarded
        // importer.
        dcImporter.ImportProgress += OnImportProgress;
        dcImporter.AskUserForDetails += OnAskUserForDetails;
        dcImporter.UserWarning += OnUserWarning;
        dcImporter.Import();
    }

    private void OnAskUserForDetails(object sender, AskUserForDetailsEventArgs eventArgs)
    {
        // Invoke runs this handler again on the UI thread and blocks the raising thread until the
        // user has answered the dialog.
        if (InvokeRequired)
        {
            Invoke(
                new SelveRaImporter.AskUserForDetailsEventHandler(
                    OnAskUserForDetails),
                new object[] { sender, eventArgs });
            return;
        }


        switch (eventArgs.Type)
        {
            case AskUserForDetailsEventArgs.TYPE.COLORANT_SET:
                ColorantSetPropertiesForm newForm = new ColorantSetPropertiesForm();
                newForm.ColorantSetBO = eventArgs.ColorantSetBO;
                // Uses the first row of the ColorantSet table, so the table must hold at least one
                // row.
                newForm.ColorantSetRow = eventArgs.ColorantSetBO.ColorantSet[0];
                newForm.Mode = COLORANTSET_EDITOR_MODE.EDIT_NEW_COLORANTSET;
                newForm.ShowLoadButton = false;
                newForm.ShowDialog(this);
                newForm.Close();
                newForm.Dispose();
                break;

            case AskUserForDetailsEventArgs.TYPE.SUBSTRATE:
                BackingSelectionForm frm = new BackingSelectionForm();
                frm.SampleType = SAMPLE_TYPE.Backing;
                frm.Text = frm.Text + " (" + eventArgs.Title + ")";
                frm.ShowDialog(this);
                // The chosen backing is written back into the event arguments so the importer can
                // read it once the handler returns.
                eventArgs.SampleDS =
                    (SampleDS) frm.Backing;
                break;
        }
    }

    private void OnUserWarning(object sender, UserWarningEventArgs eventArgs)
    {
        if (InvokeRequired)
        {
            Invoke(
                new SelveRaImporter.UserWarningEventHandler(OnUserWarning),
                new object[] { sender, eventArgs });
            return;
        }

        MessageBoxHelper.Instance.WarningWithCaption(eventArgs.Text, eventArgs.Title);
    }

    private void OnImportProgress(object? sender, ImportProgressEventArgs eventArgs)
    {
        // Append adds a new protocol line; otherwise the last line is overwritten, so a step can
        // update its status in place.
        if (eventArgs.Append)
            protocolControl.Append(eventArgs.Message);
        else
            protocolControl.ReplaceLast(eventArgs.Message);
        if (eventArgs.Terminated)
        {
            Enabled = true;
            Cursor = Cursors.Default;
            dcImporter.ImportProgress -= OnImportProgress;
            dcImporter.AskUserForDetails -= OnAskUserForDetails;
            dcImporter.UserWarning -= OnUserWarning;
            dcImporter = null;
            // Cancel already closes the form through its Cancel dialog result, so only its caption
            // changes.
            buttonCancel.Text = literals["CLOSE"];
            buttonCancel.Focus();
        }
    }

    private void buttonCancel_Click(object? sender, EventArgs e)
    {
        Close();
    }

    private void buttonEditExportFile_Click(object? sender, ButtonPressedEventArgs e)
    {
        OpenFileDialog dlg = new OpenFileDialog();
        dlg.ValidateNames = true;
        dlg.Title = literals.GetLiteral("SELVERA_IMPORT_FILE_NAME");
        dlg.Filter = literals.GetLiteral("SELVERA_IMPORT_FILEMASK");
        // FilterIndex is 1-based, so this selects the second pair in the localized mask.
        dlg.FilterIndex = 2;
        dlg.DefaultExt = "*.xml";
        dlg.CheckPathExists = true;
        if (dlg.ShowDialog(this) == DialogResult.OK) buttonEditFileName.Text = dlg.FileName;
    }

    private void buttonEditTargetFolder_Click(object? sender, ButtonPressedEventArgs e)
    {
        FolderSelectionForm dlg = new FolderSelectionForm();
        // The picker only accepts an empty folder that is not a root folder.
        dlg.FolderShouldBeEmpty = true;
        dlg.NotRootFolder = true;
        dlg.CtrlDataBrowser.BrowseOnly(
            new FolderType[]
            {
                FolderType.ColorantSet,
                FolderType.Catalog,
                FolderType.Standard,
                FolderType.Catalog,
                FolderType.Backing
            });
        dlg.CtrlDataBrowser.RefreshAll();
        dlg.ShowDialog(this);
        // Path and GUID change only on OK, so a cancelled picker keeps the earlier choice.
        if (dlg.DialogResult == DialogResult.OK)
        {
            buttonEditTargetFolder.Text = dlg.FolderPath;
            targetFolderOID = dlg.FolderGuid;
        }

        dlg.Dispose();
    }

    private void buttonEditSpectrumCondition_ButtonClick(
        object sender,
        ButtonPressedEventArgs e)
    {
        Microsoft.ApplicationBlocks.UIProcess.WinForms.UIPManager.StartUserControlsTask(
            "SelratiaInstrumentSettingsTask",
            Selratia.Framework.SequentialGuids.SequentialGuidCreator.NewGuid());
        // Re-reads the current driver so the text reflects any change made in the settings task.
        UpdateSpecCond();
    }

    private void UpdateSpecCond()
    {
        SpectrumConditionsDS specCond =
            Selratia.Spectrometer.Legacy.Biz.CurrentSpectroDriverHelperClass.GetCurrentDriver()?.SpectrumConditions;
        if (specCond != null)
        {
            // Only the first conditions row is shown.
            SpectrumConditionsDS.SpectrumConditionsRow specCondRow = specCond.SpectrumConditions[0];
            // OriginInfo is rebuilt from scratch on each call, so repeated calls do not stack
            // suffixes. Instrument type "X", step 10, 31 values gives "X (10 nm, 31 values,
            // <specular>, <aperture>)"; a null or empty type falls back to Origin. The text is
            // also stored on the driver's own row.
            specCondRow.OriginInfo = specCondRow.IsInstrumentTypeNull()
                ? ""
                : specCondRow.InstrumentType;
            if (specCondRow.OriginInfo == "") specCondRow.OriginInfo = specCondRow.Origin;

            specCondRow.OriginInfo += " (" +
                                      specCondRow.Step + " nm, " +
                                      specCondRow.ValuesCount + " values, " +
                                      specCondRow.Specular + ", " +
                                      specCondRow.Aperture + ")";

            buttonEditSpectrumCondition.Text = specCondRow.OriginInfo;
        }
    }

    #endregion

    #region Designer

    /// <summary>
    /// Layout is suspended and each DevExpress Properties object sits inside BeginInit/EndInit, so
    /// the settings apply in one pass before PerformLayout.
    /// </summary>
    private void InitializeComponent()
    {
        ComponentResourceManager resources = new ComponentResourceManager(typeof(SelveRaImportForm));
        buttonCancel = new SimpleButton();
        buttonImport = new SimpleButton();
        labelExportFile = new LabelControl();
        buttonEditFileName = new ButtonEdit();
        labelTargetFolder = new LabelControl();
        buttonEditTargetFolder = new ButtonEdit();
        groupBoxProgress = new GroupControl();
        protocolControl = new ProtocolControl();
        checkEditIgnoreEmptyFolders = new CheckEdit();
        labelTargetSpectrumCondtion = new LabelControl();
        buttonEditSpectrumCondition = new ButtonEdit();
        checkEditForceOverBlack = new CheckEdit();
        ((ISupportInitialize) buttonEditFileName.Properties).BeginInit();
        ((ISupportInitialize) buttonEditTargetFolder.Properties).BeginInit();
        ((ISupportInitialize) groupBoxProgress).BeginInit();
        groupBoxProgress.SuspendLayout();
        ((ISupportInitialize) checkEditIgnoreEmptyFolders.Properties).BeginInit();
        ((ISupportInitialize) buttonEditSpectrumCondition.Properties).BeginInit();
        ((ISupportInitialize) checkEditForceOverBlack.Properties).BeginInit();
        SuspendLayout();
        // 
        // buttonCancel
        // 
        resources.ApplyResources(buttonCancel, "buttonCancel");
        buttonCancel.DialogResult = DialogResult.Cancel;
        buttonCancel.Name = "buttonCancel";
        buttonCancel.Click += buttonCancel_Click;
        // 
        // buttonImport
        // 
        resources.ApplyResources(buttonImport, "buttonImport");
        buttonImport.Name = "buttonImport";
        buttonImport.Click += buttonImport_Click;
        // 
        // labelExportFile
        // 
        resources.ApplyResources(labelExportFile, "labelExportFile");
        labelExportFile.Name = "labelExportFile";
        // 
        // buttonEditFileName
        // 
        resources.ApplyResources(buttonEditFileName, "buttonEditFileName");
        buttonEditFileName.Name = "buttonEditFileName";
        buttonEditFileName.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton() });
        buttonEditFileName.ButtonClick += buttonEditExportFile_Click;
        // 
        // labelTargetFolder
        // 
        resources.ApplyResources(labelTargetFolder, "labelTargetFolder");
        labelTargetFolder.Name = "labelTargetFolder";
        // 
        // buttonEditTargetFolder
        // 
        resources.ApplyResources(buttonEditTargetFolder, "buttonEditTargetFolder");
        buttonEditTargetFolder.Name = "buttonEditTargetFolder";
        buttonEditTargetFolder.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton() });
        buttonEditTargetFolder.Properties.ReadOnly = true;
        buttonEditTargetFolder.ButtonClick += buttonEditTargetFolder_Click;
        // 
        // groupBoxProgress
        // 
        resources.ApplyResources(groupBoxProgress, "groupBoxProgress");
        groupBoxProgress.Controls.Add(protocolControl);
        groupBoxProgress.Name = "groupBoxProgress";
        // 
        // protocolControl
        // 
        resources.ApplyResources(protocolControl, "protocolControl");
        protocolControl.Name = "protocolControl";
        protocolControl.WithTimeStamp = true;
        // 
        // checkEditIgnoreEmptyFolders
        // 
        resources.ApplyResources(checkEditIgnoreEmptyFolders, "checkEditIgnoreEmptyFolders");
        checkEditIgnoreEmptyFolders.Name = "checkEditIgnoreEmptyFolders";
        checkEditIgnoreEmptyFolders.Properties.Caption = resources.GetString("checkEditIgnoreEmptyFolders.Properties.Caption");
        // 
        // labelTargetSpectrumCondtion
        // 
        resources.ApplyResources(labelTargetSpectrumCondtion, "labelTargetSpectrumCondtion");
        labelTargetSpectrumCondtion.Name = "labelTargetSpectrumCondtion";
        // 
        // buttonEditSpectrumCondition
        // 
        resources.ApplyResources(buttonEditSpectrumCondition, "buttonEditSpectrumCondition");
        buttonEditSpectrumCondition.Name = "buttonEditSpectrumCondition";
        buttonEditSpectrumCondition.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton() });
        buttonEditSpectrumCondition.Properties.ReadOnly = true;
        buttonEditSpectrumCondition.Properties.TextEditStyle = TextEditStyles.HideTextEditor;
        buttonEditSpectrumCondition.ButtonClick += buttonEditSpectrumCondition_ButtonClick;
        // 
        // checkEditForceOverBlack
        // 
        resources.ApplyResources(checkEditForceOverBlack, "checkEditForceOverBlack");
        checkEditForceOverBlack.Name = "checkEditForceOverBlack";
        checkEditForceOverBlack.Properties.Caption = resources.GetString("checkEditForceOverBlack.Properties.Caption");
        // 
        // SelveRaImportForm
        // 
        AcceptButton = buttonImport;
        Appearance.Options.UseBackColor = true;
        resources.ApplyResources(this, "$this");
        AutoScaleMode = AutoScaleMode.Font;
        CancelButton = buttonCancel;
        Controls.Add(checkEditForceOverBlack);
        Controls.Add(labelTargetSpectrumCondtion);
        Controls.Add(buttonEditSpectrumCondition);
        Controls.Add(checkEditIgnoreEmptyFolders);
        Controls.Add(groupBoxProgress);
        Controls.Add(labelTargetFolder);
        Controls.Add(buttonEditTargetFolder);
        Controls.Add(labelExportFile);
        Controls.Add(buttonEditFileName);
        Controls.Add(buttonImport);
        Controls.Add(buttonCancel);
        Name = "SelveRaImportForm";
        SizeGripStyle = SizeGripStyle.Show;
        ((ISupportInitialize) buttonEditFileName.Properties).EndInit();
        ((ISupportInitialize) buttonEditTargetFolder.Properties).EndInit();
        ((ISupportInitialize) groupBoxProgress).EndInit();
        groupBoxProgress.ResumeLayout(false);
        ((ISupportInitialize) checkEditIgnoreEmptyFolders.Properties).EndInit();
        ((ISupportInitialize) buttonEditSpectrumCondition.Properties).EndInit();
        ((ISupportInitialize) checkEditForceOverBlack.Properties).EndInit();
        ResumeLayout(false);
        PerformLayout();
    }

    #endregion
}
