/*
 * Shows and edits the QC print settings held in UserSettings.Instance.PrintSettingsQc. On Load the
 * control copies those settings into its editors, fills in missing print building blocks from
 * defaults, moves the three QC data blocks to the front and fills the checked list. The up and
 * down buttons reorder the working block list and undo any move that puts a non-QC block among the
 * first three slots. AcceptData writes the check box and text values back, while the font dialog
 * writes its choice to the settings at once.
 */
using System;
using System.Drawing.Printing;
using System.Windows.Forms;

using CC.Windows;
using Selratia.Biz.LocalSettings;
using Selratia.Biz.LocalSettings.Windows;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Message.Windows;
using Selratia.Utils;
using System.Diagnostics.CodeAnalysis;

namespace Selratia.Report;

/// <summary>
/// Settings page for QC printing whose check boxes and text fields reach the settings only through
/// AcceptData.
/// </summary>
public class QCPrinterSettingsControl : DevExpress.XtraEditors.XtraUserControl
{
    // these two lists must be changed simultaneously

    public static string BUILDING_BLOCK_CIELAB_CHART = "CIELabChart";

    public static string BUILDING_BLOCK_SPECTRAL_CURVES = "SpectralCurves";

    public static string BUILDING_BLOCK_SPECTRA_DATA = "SpectraData";

    public static string BUILDING_BLOCK_TREND_CHARTS = "TrendCharts";

    public static string BUILDING_BLOCK_QC_JOB_ATTRIBUTES = "QCJobAttributes";

    public static string BUILDING_BLOCK_QC_JOB_RESULTS = "QCJobResults";

    public static string BUILDING_BLOCK_QC_CUSTOM_PROPERTIES = "QCCustomProperties";

    public static string BUILDING_BLOCK_QC_STATISTICS = "QCStatistics";

    /// <summary>
    /// Fill-in set used only when the stored list has fewer entries than this array; every default
    /// block is switched on, at positions 0 to 7.
    /// </summary>
    private static readonly PrintBuildingBlock[] DEFAULT_BUILDING_BLOCKS =
        new[] {
            new PrintBuildingBlock(0, BUILDING_BLOCK_QC_JOB_ATTRIBUTES, true),
            new PrintBuildingBlock(1, BUILDING_BLOCK_CIELAB_CHART, true),
            new PrintBuildingBlock(2, BUILDING_BLOCK_TREND_CHARTS, true),
            new PrintBuildingBlock(3, BUILDING_BLOCK_SPECTRAL_CURVES, true),
            new PrintBuildingBlock(4, BUILDING_BLOCK_SPECTRA_DATA, true),
            new PrintBuildingBlock(5, BUILDING_BLOCK_QC_JOB_RESULTS, true),
            new PrintBuildingBlock(6, BUILDING_BLOCK_QC_CUSTOM_PROPERTIES, true),
            new PrintBuildingBlock(7, BUILDING_BLOCK_QC_STATISTICS, true),
        };

    private DevExpress.XtraEditors.CheckedListBoxControl checkedListBoxBuildingBlocks;

    /// <summary>
    /// Working order of the building blocks; row i of checkedListBoxBuildingBlocks stands for
    /// buildingBlocks[i], and BuildCheckedListBox restores that match after each move, which the
    /// ItemCheck handler and the move buttons rely on.
    /// </summary>
    private System.Collections.Generic.List<PrintBuildingBlock> buildingBlocks;

    private System.ComponentModel.IContainer components;

    private DevExpress.XtraEditors.GroupControl groupBox1;

    private DevExpress.XtraEditors.SimpleButton upButton;

    private DevExpress.XtraEditors.SimpleButton downButton;

    private DevExpress.XtraEditors.CheckEdit checkEditShowChoosePrinter;

    private DevExpress.XtraEditors.CheckEdit checkEditShowSettings;

    private DevExpress.XtraEditors.TextEdit textEditPrinter;

    private DevExpress.XtraEditors.LabelControl labelControl1;

    private DevExpress.XtraEditors.CheckEdit checkEditShowPrintPreview;

    private DevExpress.XtraEditors.LabelControl labelControl2;

    private DevExpress.XtraEditors.TextEdit textEditReportLogo;

    private DevExpress.XtraEditors.SimpleButton simpleButtonBrowseLogo;

    private DevExpress.XtraEditors.SimpleButton simpleButtonChoosePrinter;

    private DevExpress.XtraEditors.CheckEdit checkEditPrintOnlyLastSample;

    private DevExpress.XtraEditors.CheckEdit checkEditPrintInactiveSamples;

    private DevExpress.XtraEditors.CheckEdit checkEditLandscape;

    private ReportMarginsControl reportMarginsControl;

    private DevExpress.XtraEditors.GroupControl groupControlMargins;

    private DevExpress.XtraEditors.SimpleButton buttonSelectFont;

    private DevExpress.XtraEditors.TextEdit textEditFont;

    private DevExpress.XtraEditors.LabelControl labelControl3;

    public QCPrinterSettingsControl()
    {
        this.InitializeComponent();
    }

    private void QCPrinterSettingsControl_Load(object sender, EventArgs e)
    {
        var printSettings = UserSettings.Instance.PrintSettingsQc;

        this.checkEditShowChoosePrinter.Checked = printSettings.ShowPrinterDialog;
        this.checkEditShowSettings.Checked = printSettings.ShowSettingsDialog;
        this.checkEditShowPrintPreview.Checked = printSettings.ShowPrintPreview;
        this.checkEditPrintInactiveSamples.Checked = printSettings.PrintInactiveSamples;
        this.checkEditPrintOnlyLastSample.Checked = printSettings.PrintOnlyLastSample;
        this.checkEditLandscape.Checked = printSettings.Landscape;
        // The margins control receives the settings object itself rather than values copied into
        // editors here.
        this.reportMarginsControl.PrintSettings = printSettings;
        this.textEditPrinter.Text = printSettings.PrinterName;
        // A stored printer that no longer exists is replaced in the editor by the system default
        // printer, which AcceptData then stores.
        if (!ReportPrinter.PrinterExists(this.textEditPrinter.Text))
        {
            this.textEditPrinter.Text = new PrinterSettings().PrinterName;
        }

        this.textEditReportLogo.Text = printSettings.LogoPath;

        this.UpdateFontDisplay();

        this.buildingBlocks = printSettings.PrintBuildingBlocks;

        // check if the settings from file contain all settings
        // bring them to default if not

        if (this.buildingBlocks.Count < DEFAULT_BUILDING_BLOCKS.Length)
        {
            var comparer = new PrintBuildingBlockComparer();
            var mergedSettings =
                new System.Collections.Generic.SortedSet<PrintBuildingBlock>(comparer);

            // use default values for all settings that are NOT in the blocks from file

            mergedSettings.UnionWith(DEFAULT_BUILDING_BLOCKS);
            // Defaults go in first, so for any stored block the comparer deems equal to a default,
            // the SortedSet keeps the default and drops the stored one; the merged list comes out
            // in comparer order.
            mergedSettings.UnionWith(this.buildingBlocks);
            this.buildingBlocks.Clear();
            this.buildingBlocks.AddRange(mergedSettings);
        }

        // we make sure QCJobAttributes is the first building block for the QC data

        var reorderedBlocks = new System.Collections.Generic.List<PrintBuildingBlock>(this.buildingBlocks.Count);
        // Each QC data block is inserted at position 0 and all others are appended, so the QC
        // blocks end up in front in reverse order. Traced on the default list: QCStatistics,
        // QCCustomProperties, QCJobAttributes, CIELabChart, TrendCharts, SpectralCurves,
        // SpectraData, QCJobResults.
        foreach (var block in this.buildingBlocks)
        {
            if (block.name == BUILDING_BLOCK_QC_JOB_ATTRIBUTES ||
                block.name == BUILDING_BLOCK_QC_CUSTOM_PROPERTIES ||
                block.name == BUILDING_BLOCK_QC_STATISTICS)
            {
                reorderedBlocks.Insert(0, block);
                continue;
            }

            reorderedBlocks.Insert(reorderedBlocks.Count, block);
        }

        // The same list object is refilled rather than replaced by reorderedBlocks, so
        // buildingBlocks keeps referring to the list obtained from the settings.
        this.buildingBlocks.Clear();
        foreach (var block in reorderedBlocks)
        {
            this.buildingBlocks.Add(block);
        }

        this.BuildCheckedListBox(0);
        // Subscribed only after the rows are built, so the handler runs for rows that already
        // match buildingBlocks by index.
        this.checkedListBoxBuildingBlocks.ItemCheck += this.checkedListBoxBuildingBlocks_ItemCheck;
    }

    /// <summary>
    /// Copies the eight editor values into the settings; the font is written by
    /// buttonSelectFont_Click and the building blocks are changed through the buildingBlocks list,
    /// not here.
    /// </summary>
    public void AcceptData()
    {
        var printSettings = UserSettings.Instance.PrintSettingsQc;
        printSettings.PrinterName = this.textEditPrinter.Text;
        printSettings.LogoPath = this.textEditReportLogo.Text;

        printSettings.ShowPrinterDialog = this.checkEditShowChoosePrinter.Checked;
        printSettings.ShowSettingsDialog = this.checkEditShowSettings.Checked;
        printSettings.ShowPrintPreview = this.checkEditShowPrintPreview.Checked;
        printSettings.PrintInactiveSamples = this.checkEditPrintInactiveSamples.Checked;
        printSettings.PrintOnlyLastSample = this.checkEditPrintOnlyLastSample.Checked;
        printSettings.Landscape = this.checkEditLandscape.Checked;
    }

    private void checkedListBoxBuildingBlocks_ItemCheck(
        object sender,
        DevExpress.XtraEditors.Controls.ItemCheckEventArgs e)
    {
        // The flag is changed in place on the block, so a later rebuild of the list shows the same
        // check state.
        this.buildingBlocks[e.Index].on = e.State == CheckState.Checked;
    }

    private void upButton_Click(object sender, EventArgs e)
    {
        var index = this.checkedListBoxBuildingBlocks.SelectedIndex;
        // Index 0 cannot move up and -1 means no selection; both skip the move but still reach the
        // check below.
        if (index > 0 && index < this.buildingBlocks.Count)
        {
            var temp = this.buildingBlocks[index];
            this.buildingBlocks.RemoveAt(index);
            --index;
            this.buildingBlocks.Insert(index, temp);
            this.BuildCheckedListBox(index);
        }

        // The first three slots may hold only the QC data blocks. Example: with the loaded default
        // order, moving CIELabChart up from 3 to 2 puts it in slot 2, so it is moved back to 3,
        // the list is rebuilt and a warning is shown.
        for (var i = 0; i < 3; i++)
        {
            if (this.buildingBlocks[i].name != BUILDING_BLOCK_QC_JOB_ATTRIBUTES &&
                this.buildingBlocks[i].name != BUILDING_BLOCK_QC_CUSTOM_PROPERTIES &&
                this.buildingBlocks[i].name != BUILDING_BLOCK_QC_STATISTICS)
            {
                var after = this.buildingBlocks[index];
                this.buildingBlocks.RemoveAt(index);
                ++index;
                this.buildingBlocks.Insert(index, after);
                this.BuildCheckedListBox(index);

                MessageBoxHelper.Instance.Warning(Literals.Instance.GetLiteral("CANNOT_MOVE_PRINT_BLOCK"));
                return;
            }
        }
    }

    private void downButton_Click(object sender, EventArgs e)
    {
        var index = this.checkedListBoxBuildingBlocks.SelectedIndex;
        // Only the last row cannot move down.
        if (index < this.buildingBlocks.Count - 1)
        {
            var temp = this.buildingBlocks[index];
            this.buildingBlocks.RemoveAt(index);
            ++index;
            this.buildingBlocks.Insert(index, temp);
            this.BuildCheckedListBox(index);
        }

        // Same check as in upButton_Click, undone the other way: moving QCJobAttributes down from
        // 2 to 3 brings CIELabChart into slot 2, so the block now at 3 goes back to 2.
        for (var i = 0; i < 3; i++)
        {
            if (this.buildingBlocks[i].name != BUILDING_BLOCK_QC_JOB_ATTRIBUTES &&
                this.buildingBlocks[i].name != BUILDING_BLOCK_QC_CUSTOM_PROPERTIES &&
                this.buildingBlocks[i].name != BUILDING_BLOCK_QC_STATISTICS)
            {
                var after = this.buildingBlocks[index];
                this.buildingBlocks.RemoveAt(index);
                --index;
                this.buildingBlocks.Insert(index, after);
                this.BuildCheckedListBox(index);

                MessageBoxHelper.Instance.Warning(Literals.Instance.GetLiteral("CANNOT_MOVE_PRINT_BLOCK"));
                return;
            }
        }
    }

    /// <summary>
    /// (Re)builds the checkedlistbox and selects the given index afterwards.
    /// </summary>
    /// <param name="i">index of item to be selected after rebuild</param>
    private void BuildCheckedListBox(int i)
    {
        // Rebuilt from scratch so each row's check state comes from its block's on flag and the
        // row order matches buildingBlocks.
        this.checkedListBoxBuildingBlocks.Items.Clear();
        foreach (var block in this.buildingBlocks)
        {
            this.checkedListBoxBuildingBlocks.Items.Add(block, block.on);
        }

        this.checkedListBoxBuildingBlocks.SelectedIndex = i;
    }

    private void simpleButtonBrowseLogo_Click(object sender, EventArgs e)
    {
        var saveFileDialog1 = new OpenFileDialog();
        saveFileDialog1.Title = Literals.Instance.GetLiteral("GET_REPORT_LOGO");
        saveFileDialog1.Filter = Literals.Instance.GetLiteral("LOAD_IMAGE_FILEMASK");

        // Cancelling leaves the logo path unchanged.
        if (DialogResult.OK != saveFileDialog1.ShowDialog())
        {
            return;
        }

        if (saveFileDialog1.FileName == null)
        {
            return;
        }

        this.textEditReportLogo.Text = saveFileDialog1.FileName;
    }

    private void simpleButtonChoosePrinter_Click(object sender, EventArgs e)
    {
        var printDialog = new PrintDialog();

        var printerName = this.textEditPrinter.Text.Trim();
        // A blank name opens the dialog on its own defaults; otherwise print-to-file is turned off
        // and the settings remembered for that printer under the QC key are loaded into the
        // dialog.
        if (printerName.Length != 0)
        {
            printDialog.AllowPrintToFile = false;
            PrinterSettingsRememberer.Instance.LoadPrinterSettings(printDialog, printerName, "QC");
        }

        // Only OK changes the printer name and saves the dialog's settings under the same QC key.
        if (DialogResult.OK == printDialog.ShowDialog())
        {
            this.textEditPrinter.Text = printDialog.PrinterSettings.PrinterName;
            PrinterSettingsRememberer.Instance.SavePrinterSettings(printDialog, "QC");
        }
    }

    /// <summary>
    /// Opens font selection dialog and updates the print settings font.
    /// </summary>
    private void buttonSelectFont_Click(object sender, EventArgs e)
    {
        // Unlike the other editors, the font is written to the settings as soon as OK is pressed,
        // not in AcceptData.
        var printSettings = UserSettings.Instance.PrintSettingsQc;

        // Create font dialog
        using (var fontDialog = new FontDialog())
        {
            // Set initial font from current print settings
            fontDialog.Font = ((ColibriFont)(object)printSettings.DefaultFontNew).Font;

            // Configure dialog options
            fontDialog.FontMustExist = true;
            // Offered sizes are limited to 4 to 32 points.
            fontDialog.AllowScriptChange = false;
            fontDialog.MinSize = 4;
            fontDialog.MaxSize = 32;
            fontDialog.ShowColor = false;

            // Show dialog and update settings if user clicked OK
            if (fontDialog.ShowDialog(this.FindForm()) == DialogResult.OK)
            {
                // Update print settings with new font
                printSettings.DefaultFontNew =
                    new ColibriFont { Font = fontDialog.Font };

                // Update display
                this.UpdateFontDisplay();
            }
        }
    }

    /// <summary>
    /// Updates the font display text box.
    /// </summary>
    private void UpdateFontDisplay()
    {
        var printSettings = UserSettings.Instance.PrintSettingsQc;
        var font = ((ColibriFont)(object)printSettings.DefaultFontNew).Font;
        // Size is rounded with Math.Round's default to-even mode, so 10.5 shows as 10 and 11.5 as
        // 12, giving text such as "Arial, 10, Bold".
        this.textEditFont.EditValue =
            $"{font.Name}, {Math.Round((double)font.Size)}, {font.Style}";
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && this.components != null) { this.components.Dispose(); }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Designer layout: the resx resources set text and placement, and this method wires Load and
    /// the five button Click handlers; the ItemCheck handler is attached in Load instead.
    /// </summary>
    [SuppressMessage ("ReSharper", "UseObjectOrCollectionInitializer")]
    private void InitializeComponent()
    {
        var resources = new System.ComponentModel.ComponentResourceManager(typeof(QCPrinterSettingsControl));
        this.checkedListBoxBuildingBlocks = new DevExpress.XtraEditors.CheckedListBoxControl();
        this.groupBox1 = new DevExpress.XtraEditors.GroupControl();
        this.downButton = new DevExpress.XtraEditors.SimpleButton();
        this.upButton = new DevExpress.XtraEditors.SimpleButton();
        this.checkEditShowChoosePrinter = new DevExpress.XtraEditors.CheckEdit();
        this.checkEditShowSettings = new DevExpress.XtraEditors.CheckEdit();
        this.textEditPrinter = new DevExpress.XtraEditors.TextEdit();
        this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
        this.checkEditShowPrintPreview = new DevExpress.XtraEditors.CheckEdit();
        this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
        this.textEditReportLogo = new DevExpress.XtraEditors.TextEdit();
        this.simpleButtonBrowseLogo = new DevExpress.XtraEditors.SimpleButton();
        this.simpleButtonChoosePrinter = new DevExpress.XtraEditors.SimpleButton();
        this.checkEditPrintOnlyLastSample = new DevExpress.XtraEditors.CheckEdit();
        this.checkEditPrintInactiveSamples = new DevExpress.XtraEditors.CheckEdit();
        this.checkEditLandscape = new DevExpress.XtraEditors.CheckEdit();
        this.reportMarginsControl = new ReportMarginsControl();
        this.groupControlMargins = new DevExpress.XtraEditors.GroupControl();
        this.buttonSelectFont = new DevExpress.XtraEditors.SimpleButton();
        this.textEditFont = new DevExpress.XtraEditors.TextEdit();
        this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
        this.groupBox1.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.checkEditShowChoosePrinter.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.checkEditShowSettings.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.textEditPrinter.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.checkEditShowPrintPreview.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.textEditReportLogo.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.checkEditPrintOnlyLastSample.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.checkEditPrintInactiveSamples.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.checkEditLandscape.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.groupControlMargins)).BeginInit();
        this.groupControlMargins.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.textEditFont.Properties)).BeginInit();
        this.SuspendLayout();
        // 
        // checkedListBoxBuildingBlocks
        // 
        resources.ApplyResources(this.checkedListBoxBuildingBlocks, "checkedListBoxBuildingBlocks");
        this.checkedListBoxBuildingBlocks.Name = "checkedListBoxBuildingBlocks";
        // 
        // groupBox1
        // 
        resources.ApplyResources(this.groupBox1, "groupBox1");
        this.groupBox1.Controls.Add(this.downButton);
        this.groupBox1.Controls.Add(this.upButton);
        this.groupBox1.Controls.Add(this.checkedListBoxBuildingBlocks);
        this.groupBox1.Name = "groupBox1";
        this.groupBox1.TabStop = false;
        // 
        // downButton
        // 
        resources.ApplyResources(this.downButton, "downButton");
        this.downButton.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.WindowsXP;
        this.downButton.LookAndFeel.UseDefaultLookAndFeel = true;
        this.downButton.Name = "downButton";
        this.downButton.Click += new System.EventHandler(this.downButton_Click);
        // 
        // upButton
        // 
        resources.ApplyResources(this.upButton, "upButton");
        this.upButton.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.WindowsXP;
        this.upButton.LookAndFeel.UseDefaultLookAndFeel = true;
        this.upButton.Name = "upButton";
        this.upButton.Click += new System.EventHandler(this.upButton_Click);
        // 
        // checkEditShowChoosePrinter
        // 
        resources.ApplyResources(this.checkEditShowChoosePrinter, "checkEditShowChoosePrinter");
        this.checkEditShowChoosePrinter.Name = "checkEditShowChoosePrinter";
        this.checkEditShowChoosePrinter.Properties.Caption = resources.GetString("checkEditShowChoosePrinter.Properties.Caption");
        // 
        // checkEditShowSettings
        // 
        resources.ApplyResources(this.checkEditShowSettings, "checkEditShowSettings");
        this.checkEditShowSettings.Name = "checkEditShowSettings";
        this.checkEditShowSettings.Properties.Caption = resources.GetString("checkEditShowSettings.Properties.Caption");
        // 
        // textEditPrinter
        // 
        resources.ApplyResources(this.textEditPrinter, "textEditPrinter");
        this.textEditPrinter.Name = "textEditPrinter";
        // 
        // labelControl1
        // 
        resources.ApplyResources(this.labelControl1, "labelControl1");
        this.labelControl1.Name = "labelControl1";
        // 
        // checkEditShowPrintPreview
        // 
        resources.ApplyResources(this.checkEditShowPrintPreview, "checkEditShowPrintPreview");
        this.checkEditShowPrintPreview.Name = "checkEditShowPrintPreview";
        this.checkEditShowPrintPreview.Properties.Caption = resources.GetString("checkEditShowPrintPreview.Properties.Caption");
        // 
        // labelControl2
        // 
        resources.ApplyResources(this.labelControl2, "labelControl2");
        this.labelControl2.Name = "labelControl2";
        // 
        // textEditReportLogo
        // 
        resources.ApplyResources(this.textEditReportLogo, "textEditReportLogo");
        this.textEditReportLogo.Name = "textEditReportLogo";
        // 
        // simpleButtonBrowseLogo
        // 
        resources.ApplyResources(this.simpleButtonBrowseLogo, "simpleButtonBrowseLogo");
        this.simpleButtonBrowseLogo.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.WindowsXP;
        this.simpleButtonBrowseLogo.LookAndFeel.UseDefaultLookAndFeel = true;
        this.simpleButtonBrowseLogo.Name = "simpleButtonBrowseLogo";
        this.simpleButtonBrowseLogo.Click += new System.EventHandler(this.simpleButtonBrowseLogo_Click);
        // 
        // simpleButtonChoosePrinter
        // 
        resources.ApplyResources(this.simpleButtonChoosePrinter, "simpleButtonChoosePrinter");
        this.simpleButtonChoosePrinter.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.WindowsXP;
        this.simpleButtonChoosePrinter.LookAndFeel.UseDefaultLookAndFeel = true;
        this.simpleButtonChoosePrinter.Name = "simpleButtonChoosePrinter";
        this.simpleButtonChoosePrinter.Click += new System.EventHandler(this.simpleButtonChoosePrinter_Click);
        // 
        // checkEditPrintOnlyLastSample
        // 
        resources.ApplyResources(this.checkEditPrintOnlyLastSample, "checkEditPrintOnlyLastSample");
        this.checkEditPrintOnlyLastSample.Name = "checkEditPrintOnlyLastSample";
        this.checkEditPrintOnlyLastSample.Properties.Caption = resources.GetString("checkEditPrintOnlyLastSample.Properties.Caption");
        // 
        // checkEditPrintInactiveSamples
        // 
        resources.ApplyResources(this.checkEditPrintInactiveSamples, "checkEditPrintInactiveSamples");
        this.checkEditPrintInactiveSamples.Name = "checkEditPrintInactiveSamples";
        this.checkEditPrintInactiveSamples.Properties.Caption = resources.GetString("checkEditPrintInactiveSamples.Properties.Caption");
        // 
        // checkEditLandscape
        // 
        resources.ApplyResources(this.checkEditLandscape, "checkEditLandscape");
        this.checkEditLandscape.Name = "checkEditLandscape";
        this.checkEditLandscape.Properties.Caption = resources.GetString("checkEditLandscape.Properties.Caption");
        // 
        // reportMarginsControl
        // 
        resources.ApplyResources(this.reportMarginsControl, "reportMarginsControl");
        this.reportMarginsControl.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.WindowsXP;
        this.reportMarginsControl.LookAndFeel.UseDefaultLookAndFeel = true;
        this.reportMarginsControl.Name = "reportMarginsControl";
        // 
        // groupControlMargins
        // 
        resources.ApplyResources(this.groupControlMargins, "groupControlMargins");
        this.groupControlMargins.Controls.Add(this.reportMarginsControl);
        this.groupControlMargins.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.WindowsXP;
        this.groupControlMargins.LookAndFeel.UseDefaultLookAndFeel = true;
        this.groupControlMargins.Name = "groupControlMargins";
        // 
        // buttonSelectFont
        // 
        resources.ApplyResources(this.buttonSelectFont, "buttonSelectFont");
        this.buttonSelectFont.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.WindowsXP;
        this.buttonSelectFont.LookAndFeel.UseDefaultLookAndFeel = true;
        this.buttonSelectFont.Name = "buttonSelectFont";
        this.buttonSelectFont.Click += new System.EventHandler(this.buttonSelectFont_Click);
        // 
        // textEditFont
        // 
        resources.ApplyResources(this.textEditFont, "textEditFont");
        this.textEditFont.Name = "textEditFont";
        this.textEditFont.Properties.ReadOnly = true;
        // 
        // labelControl3
        // 
        resources.ApplyResources(this.labelControl3, "labelControl3");
        this.labelControl3.Name = "labelControl3";
        // 
        // QCPrinterSettingsControl
        // 
        resources.ApplyResources(this, "$this");
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.Controls.Add(this.buttonSelectFont);
        this.Controls.Add(this.textEditFont);
        this.Controls.Add(this.labelControl3);
        this.Controls.Add(this.groupControlMargins);
        this.Controls.Add(this.checkEditLandscape);
        this.Controls.Add(this.checkEditPrintInactiveSamples);
        this.Controls.Add(this.checkEditPrintOnlyLastSample);
        this.Controls.Add(this.simpleButtonChoosePrinter);
        this.Controls.Add(this.simpleButtonBrowseLogo);
        this.Controls.Add(this.labelControl2);
        this.Controls.Add(this.textEditReportLogo);
        this.Controls.Add(this.checkEditShowPrintPreview);
        this.Controls.Add(this.labelControl1);
        this.Controls.Add(this.textEditPrinter);
        this.Controls.Add(this.checkEditShowSettings);
        this.Controls.Add(this.checkEditShowChoosePrinter);
        this.Controls.Add(this.groupBox1);
        this.Name = "QCPrinterSettingsControl";
        this.Load += new System.EventHandler(this.QCPrinterSettingsControl_Load);
        this.groupBox1.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)(this.checkEditShowChoosePrinter.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.checkEditShowSettings.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.textEditPrinter.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.checkEditShowPrintPreview.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.textEditReportLogo.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.checkEditPrintOnlyLastSample.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.checkEditPrintInactiveSamples.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.checkEditLandscape.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.groupControlMargins)).EndInit();
        this.groupControlMargins.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)(this.textEditFont.Properties)).EndInit();
        this.ResumeLayout(false);
        this.PerformLayout();
    }
}
