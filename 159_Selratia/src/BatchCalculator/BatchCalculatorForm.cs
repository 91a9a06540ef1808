/*
 * Collects the settings for a batch recipe calculation in a DevExpress WinForms window and hands
 * them to a BatchCalculatorController. There are three batch modes: a list of standards, a LAB
 * range scan, or an LCH range scan. Each mode also takes an ordered list of templates with limits,
 * a cost-versus-quality value, a naming pattern and an output folder. Initialize creates the
 * controller and binds both grids to its TemplateList dataset, and it must run before any handler
 * that uses the controller. CollectData writes the on-screen state into the controller's shared
 * BatchRecipeCalculator and flags input errors. PropagateData copies stored ranges back onto the
 * screen. Starting a batch disables panelRoot until the controller calls
 * CalculationFinished_Callback.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using C5.Windows.Utils;
using Selratia.Biz.Datasets;
using Selratia.Biz.Recipe;
using Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateV2;
using Selratia.Images;
using Selratia.Localization.Abstractions;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using Microsoft.ApplicationBlocks.UIProcess;
using Selratia.Domain.Localization;

namespace Selratia.BatchCalculator;

/// <summary>
/// Most fields are designer-created controls. The radio groups are read by item index, so the order
/// of their items is part of the logic.
/// </summary>
public class BatchCalculatorForm : Selratia.Controls.UI.RootForm2
{
    /// <summary>
    /// Stays null until Initialize runs. Every button and grid handler dereferences it without a
    /// null check, except buttonClearAll_Click.
    /// </summary>
    private BatchCalculatorController batchCalculatorController;
    private GridControl gridControlTemplates;
    private GridView gridViewTemplates;
    private GridColumn colTemplateName;
    private GridColumn colDeltaELimit;
    private SimpleButton buttonStartBatch;
    private SimpleButton buttonCancel;
    private GridColumn colOrder;
    private GridColumn colRemoveTemplate;
    internal ButtonEdit buttonEditOutputFolder;
    private ComboBoxEdit comboBoxEditNaming;
    private TrackBar trackBarPriceQuality;
    private GridColumn colCostLimit;
    protected internal CheckEdit checkEditDelayStart;
    private CheckEdit checkEditStopAtFirst;
    private SimpleButton buttonTemplateDown;
    private SimpleButton buttonTemplateUp;
    private SimpleButton buttonAddTemplate;
    private ButtonEdit buttonEditLogFile;
    private RepositoryItemButtonEdit repositoryItemButtonEditRemove;
    protected internal TimeEdit timeEditDelayTime;
    private PanelControl panelRoot;
    private RadioGroup radioGroupBatchMode;
    private GroupControl groupControlLCHScan;
    private PanelControl panelControlScanPlacer;
    private GroupControl groupControlLABScan;
    private LabelControl labelNumLCHRecipes;
    private GroupControl groupControl2;
    private GroupControl groupControl3;
    private GroupControl groupControl4;
    private GroupControl groupControlStandardsScan;
    private LabelControl labelNumLABRecipes;
    private GroupControl groupControl1;
    private GroupControl groupBox1;
    private SimpleButton buttonAddStandard;
    private GridControl gridControlStandards;
    private GridView gridViewStandards;
    private GridColumn gridColumnStandardSequence;
    private GridColumn colColorPreview;
    private GridColumn colName;
    private GridColumn gridNumberOfSamples;
    private GridColumn colRemoveStandard;
    private RepositoryItemButtonEdit repositoryItemButtonRemoveStandard;
    private ErrorProvider errorProvider;
    private RadioGroup radioGroupNaming;
    private Selratia.Controls.UI.RangeEditControl rangeEditControlL1;
    private GroupControl groupBox5;
    private Selratia.Controls.UI.RangeEditControl rangeEditControlB;
    private Selratia.Controls.UI.RangeEditControl rangeEditControlA;
    private Selratia.Controls.UI.RangeEditControl rangeEditControlL2;
    private Selratia.Controls.UI.RangeEditControl rangeEditControlH;
    private Selratia.Controls.UI.RangeEditControl rangeEditControlC;
    /// <summary>
    /// Static, so every instance of the form shares it. The log-file dialog updates it, and the
    /// next dialog, in any instance, opens in the last chosen directory.
    /// </summary>
    private static string initalLogfileDir = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
    private static readonly Literals Lit = Literals.Instance;
    private LabelControl labelLogfile;
    private GroupControl groupBoxBatchControl;
    private System.ComponentModel.IContainer components;
    private GridColumn colContrastLowerLimit;
    private GridColumn colContrastUpperLimit;
    private GridColumn colMI1Limit;
    private GridColumn colMI2Limit;
    private SimpleButton buttonClearAll;

    public BatchCalculatorForm()
    {
        // Resources and layout must exist before the constructor changes the docking, events and
        // default values below.
        InitializeComponent();
        Icon = ImageLoader.Instance.GetBatchCalculationIcon();
        // All three scan panels fill the same placer panel and overlap. ShowScanMode decides which
        // one is shown by toggling Visible.
        groupControlStandardsScan.Dock = DockStyle.Fill;
        groupControlLABScan.Dock = DockStyle.Fill;
        groupControlLCHScan.Dock = DockStyle.Fill;
        // LAB
        rangeEditControlL1.SpinEditNumberOfSteps.ValueChanged += this.SpinEditNumberOfLABSteps_OnValueChanged;
        rangeEditControlA.SpinEditNumberOfSteps.ValueChanged  += this.SpinEditNumberOfLABSteps_OnValueChanged;
        rangeEditControlB.SpinEditNumberOfSteps.ValueChanged  += this.SpinEditNumberOfLABSteps_OnValueChanged;
        // LCH
        rangeEditControlL2.SpinEditNumberOfSteps.ValueChanged += this.SpinEditNumberOfLCHSteps_OnValueChanged;
        rangeEditControlC.SpinEditNumberOfSteps.ValueChanged  += this.SpinEditNumberOfLCHSteps_OnValueChanged;
        rangeEditControlH.SpinEditNumberOfSteps.ValueChanged  += this.SpinEditNumberOfLCHSteps_OnValueChanged;
        // Default Values
        // LAB
        rangeEditControlL1.SpinEditMini.Properties.MinValue = 0;
        rangeEditControlL1.SpinEditMini.Properties.MaxValue = 100;
        rangeEditControlL1.SpinEditMini.Value               = 10;
        rangeEditControlL1.SpinEditMaxi.Properties.MinValue = 0;
        rangeEditControlL1.SpinEditMaxi.Properties.MaxValue = 100;
        rangeEditControlL1.SpinEditMaxi.Value               = 90;
        rangeEditControlL1.SpinEditStepSize.Properties.MinValue = (decimal) 0.001; // 0->0 "Number of steps" disabled
        rangeEditControlL1.SpinEditStepSize.Properties.MaxValue = 100;
        rangeEditControlL1.SpinEditStepSize.Value               = 80;
        rangeEditControlL1.SpinEditNumberOfSteps.Properties.MinValue = 0; // 0->none
        rangeEditControlL1.SpinEditNumberOfSteps.Properties.MaxValue = 1000;
        rangeEditControlL1.SpinEditNumberOfSteps.Value               = 0;
        rangeEditControlA.SpinEditMini.Properties.MinValue = -128;
        rangeEditControlA.SpinEditMini.Properties.MaxValue = +128;
        rangeEditControlA.SpinEditMini.Value               = -60;
        rangeEditControlA.SpinEditMaxi.Properties.MinValue = -128;
        rangeEditControlA.SpinEditMaxi.Properties.MaxValue = +128;
        rangeEditControlA.SpinEditMaxi.Value               = +60;
        rangeEditControlA.SpinEditStepSize.Properties.MinValue = (decimal) 0.001; // 0->0 "Number of steps" disabled
        rangeEditControlA.SpinEditStepSize.Properties.MaxValue = 100;
        rangeEditControlA.SpinEditStepSize.Value               =  10;
        rangeEditControlA.SpinEditNumberOfSteps.Properties.MinValue = 0; // 0->none
        rangeEditControlA.SpinEditNumberOfSteps.Properties.MaxValue = 1000;
        // Thirteen matches the a range from −60 to +60 in steps of 10: (60 − (−60)) / 10 + 1 = 13.
        // The b axis below uses the same numbers.
        rangeEditControlA.SpinEditNumberOfSteps.Value               = 13;
        rangeEditControlB.SpinEditMini.Properties.MinValue = -128;
        rangeEditControlB.SpinEditMini.Properties.MaxValue = +128;
        rangeEditControlB.SpinEditMini.Value               = -60;
        rangeEditControlB.SpinEditMaxi.Properties.MinValue = -128;
        rangeEditControlB.SpinEditMaxi.Properties.MaxValue = +128;
        rangeEditControlB.SpinEditMaxi.Value               = +60;
        rangeEditControlB.SpinEditStepSize.Properties.MinValue = (decimal) 0.001; // 0->0 "Number of steps" disabled
        rangeEditControlB.SpinEditStepSize.Properties.MaxValue = 100;
        rangeEditControlB.SpinEditStepSize.Value               = 10;
        rangeEditControlB.SpinEditNumberOfSteps.Properties.MinValue = 0; // 0->none
        rangeEditControlB.SpinEditNumberOfSteps.Properties.MaxValue = 1000;
        rangeEditControlB.SpinEditNumberOfSteps.Value               = 13;
        // LCH
        rangeEditControlL2.SpinEditMini.Properties.MinValue = 0;
        rangeEditControlL2.SpinEditMini.Properties.MaxValue = 100;
        rangeEditControlL2.SpinEditMini.Value               = 10;
        rangeEditControlL2.SpinEditMaxi.Properties.MinValue = 0;
        rangeEditControlL2.SpinEditMaxi.Properties.MaxValue = 100;
        rangeEditControlL2.SpinEditMaxi.Value               = 90;
        rangeEditControlL2.SpinEditStepSize.Properties.MinValue = (decimal) 0.001; // 0->0 "Number of steps" disabled
        rangeEditControlL2.SpinEditStepSize.Properties.MaxValue = 100;
        rangeEditControlL2.SpinEditStepSize.Value               = 80;
        rangeEditControlL2.SpinEditNumberOfSteps.Properties.MinValue = 0; // 0->none
        rangeEditControlL2.SpinEditNumberOfSteps.Properties.MaxValue = 1000;
        rangeEditControlL2.SpinEditNumberOfSteps.Value               = 0;
        rangeEditControlC.SpinEditMini.Properties.MinValue = 0;
        rangeEditControlC.SpinEditMini.Properties.MaxValue = 150;
        rangeEditControlC.SpinEditMini.Value               = 0;
        rangeEditControlC.SpinEditMaxi.Properties.MinValue = 0;
        rangeEditControlC.SpinEditMaxi.Properties.MaxValue = 150;
        rangeEditControlC.SpinEditMaxi.Value               = 80;
        rangeEditControlC.SpinEditStepSize.Properties.MinValue = (decimal) 0.001; // 0->0 "Number of steps" disabled
        rangeEditControlC.SpinEditStepSize.Properties.MaxValue = 100;
        rangeEditControlC.SpinEditStepSize.Value               = 10;
        rangeEditControlC.SpinEditNumberOfSteps.Properties.MinValue = 0; // 0->none
        rangeEditControlC.SpinEditNumberOfSteps.Properties.MaxValue = 1000;
        // Nine matches chroma from 0 to 80 in steps of 10: 80 / 10 + 1 = 9.
        rangeEditControlC.SpinEditNumberOfSteps.Value               = 9;
        rangeEditControlH.SpinEditMini.Properties.MinValue = 0;
        rangeEditControlH.SpinEditMini.Properties.MaxValue = 359;
        rangeEditControlH.SpinEditMini.Value               = 0;
        rangeEditControlH.SpinEditMaxi.Properties.MinValue = 0;
        // The hue maximum is allowed up to 359.9, while the hue minimum stops at 359.
        rangeEditControlH.SpinEditMaxi.Properties.MaxValue = 359.9m;
        rangeEditControlH.SpinEditMaxi.Value               = 350;
        rangeEditControlH.SpinEditStepSize.Properties.MinValue = (decimal) 0.001; // 0->0 "Number of steps" disabled
        rangeEditControlH.SpinEditStepSize.Properties.MaxValue = 360;
        rangeEditControlH.SpinEditStepSize.Value               = 20;
        rangeEditControlH.SpinEditNumberOfSteps.Properties.MinValue = 0; // 0->none
        rangeEditControlH.SpinEditNumberOfSteps.Properties.MaxValue = 1000;
        rangeEditControlH.SpinEditNumberOfSteps.Value               = 18;
        // Localization
        groupBoxBatchControl.Controls.Remove(labelLogfile);
        groupBoxBatchControl.Controls.Remove(buttonEditLogFile);
        // CollectData and ShowScanMode switch on these item indices: naming 0 to 3 and batch mode
        // 0 to 2. Only the captions change here, and the order of the items must stay as it is.
        radioGroupNaming.Properties.Items[0].Description = Lit.GetLiteral("RGRNAMING_STANDARD");
        radioGroupNaming.Properties.Items[1].Description = Lit.GetLiteral("RGRNAMING_HUE18");
        radioGroupNaming.Properties.Items[2].Description = Lit.GetLiteral("RGRNAMING_HUE36");
        radioGroupNaming.Properties.Items[3].Description = Lit.GetLiteral("RGRNAMING_CUSTOM");
        radioGroupBatchMode.Properties.Items[0].Description = CustomizedLiterals.Standards;
        radioGroupBatchMode.Properties.Items[1].Description = Lit.GetLiteral("CIELAB_SCAN");
        radioGroupBatchMode.Properties.Items[2].Description = Lit.GetLiteral("CIELCH_SCAN");
        repositoryItemButtonEditRemove.Buttons[0].Caption = Lit.GetLiteral("REMOVE");        // Template Table
        repositoryItemButtonRemoveStandard.Buttons[0].Caption = Lit.GetLiteral("REMOVE"); // Standard Table
    }

    /// <summary>
    /// Creates the controller only on the first call, so calling again reuses the same controller
    /// and its data. Both grids bind to the same TemplateList dataset, with DataMember choosing the
    /// Template or Standard table. PropagateData then copies any stored ranges onto the screen.
    /// </summary>
    public void Initialize(TaskArgumentsHolder args, ViewSettings settings)
    {
        args.SetMdiParentOnFormIfAvailable(this);
        if (null == batchCalculatorController)
        {
            batchCalculatorController = new BatchCalculatorController();
            batchCalculatorController.BatchCalculatorForm = this;
        }
        gridControlTemplates.DataSource = batchCalculatorController.TemplateList;
        gridControlTemplates.DataMember = "Template";
        gridControlStandards.DataSource = batchCalculatorController.TemplateList;
        gridControlStandards.DataMember = "Standard";

        PropagateData();
    }

    private void buttonAddTemplate_Click         (object sender, EventArgs e)
    {
        batchCalculatorController.ToTemplateSelection ();
    }

    /// <summary>
    /// Shows a wait cursor and disables the whole form while the controller runs the standard
    /// selection. Both are restored once the call returns.
    /// </summary>
    private void buttonAddStandard_Click         (object sender, EventArgs e)
    {
        Cursor = Cursors.WaitCursor;
        Enabled = false;
        batchCalculatorController.ToStandardSelection ();
        Cursor = Cursors.Default;
        Enabled = true;
    }

    private void buttonCancel_Click              (object sender, EventArgs e)
    {
        Close ();
    }

    /// <summary>
    /// Only panelRoot is disabled, so the form itself stays enabled. The panel becomes usable again
    /// only when the controller calls CalculationFinished_Callback.
    /// </summary>
    private void buttonStartBatch_Click           (object sender, EventArgs e)
    {
        panelRoot.Cursor = Cursors.WaitCursor;
        panelRoot.Enabled = false;
        batchCalculatorController.ToBatchProgress ();
    }

    internal void CalculationFinished_Callback()
    {
        panelRoot.Cursor = Cursors.Default;
        panelRoot.Enabled = true;
    }

    /// <summary>
    /// Returns true only if at least one template exists, the naming choice is valid and the
    /// calculator has a root folder. Each failing check puts an error icon next to its control. The
    /// calculator is filled in either way, so after a false return it may hold a mix of new and
    /// earlier values.
    /// </summary>
    public bool CollectData()
    {
        // Closing the editor and updating the current row pushes a cell that is still being edited
        // into the dataset. A delta E limit typed but not yet confirmed would otherwise be missed
        // by the reads below.
        if (null != gridControlTemplates.FocusedView) //must force grid-updates
        {
            gridControlTemplates.FocusedView.CloseEditor();   
            gridControlTemplates.FocusedView.UpdateCurrentRow();
        }
        if (null != gridControlStandards.FocusedView) //must force grid-updates
        {
            gridControlStandards.FocusedView.CloseEditor();   
            gridControlStandards.FocusedView.UpdateCurrentRow();
        }


        BatchRecipeCalculator calc = batchCalculatorController.BatchRecipeCalculator;
        bool success = true;

        // ** Recipe Range ** //
        #region Standards 
        calc.Standards = null;
        #endregion
        #region LAB
        calc.LABRange = null;
        calc.ARange   = null;
        calc.BRange   = null;
        #endregion
        #region LCH
        calc.LCHRange = null;
        calc.CRange = null;
        calc.HRange = null;
        #endregion
        {
            // Any index other than 0, 1 or 2, for example −1 when nothing is selected, leaves all
            // standards and ranges null.
            switch (radioGroupBatchMode.SelectedIndex)
            {
                case 0: // StandardRecipes
                    // Each standard row becomes one calculator standard built from its OID, Type
                    // and sample count.
                    ICollection<BatchRecipeCalculator.Standard> standardCollection = new List<BatchRecipeCalculator.Standard>(batchCalculatorController.TemplateList.Standard.Count);
                    foreach (TemplateListDS.StandardRow row in batchCalculatorController.TemplateList.Standard)
                    {
                        BatchRecipeCalculator.Standard standard = new BatchRecipeCalculator.Standard(row.OID, row.Type, row.NumberOfSamples);
                        standardCollection.Add(standard);
                    }
                    calc.Standards = standardCollection;
                    break;
                case 1: // LAB
                    calc.LABRange = rangeEditControlL1.Range;
                    calc.ARange   = rangeEditControlA.Range;
                    calc.BRange   = rangeEditControlB.Range;
                    break;
                case 2: // LCH
                    calc.LCHRange = rangeEditControlL2.Range;
                    calc.CRange   = rangeEditControlC.Range;
                    calc.HRange   = rangeEditControlH.Range;
                    break;
            }
        }

        // ** Then costvsquality ** //
        calc.CostVsQuality = 10 * trackBarPriceQuality.Value;
        // The track bar is disabled while this box is checked, but its value is still stored
        // above.
        calc.StopAtFirstGoodRecipe = checkEditStopAtFirst.Checked;
        // ** Templates with limits ** //
        if (batchCalculatorController.TemplateList.Template.Count > 0)
        {
            // Sorting by Sequence sends the templates in the order the grid shows, which the up
            // and down buttons change. CurrentRows leaves out rows in the Deleted state.
            DataView templateView = new DataView(batchCalculatorController.TemplateList.Template, null, "Sequence ASC", DataViewRowState.CurrentRows);
            IList<BatchRecipeCalculator.Template> templateCollect = new List<BatchRecipeCalculator.Template>(batchCalculatorController.TemplateList.Template.Count);
            foreach (DataRowView rowView in templateView)
            {
                if (rowView.Row is TemplateListDS.TemplateRow row)
                {
                    BatchRecipeCalculator.Template tmpl = new BatchRecipeCalculator.Template(row.Template_OID);
                    // DeltaELimit is read without a null check, so each template row must carry a
                    // value. The limits below are copied only when they are not DBNull, and
                    // otherwise stay at the Template's own defaults.
                    tmpl.DeltaELimit = row.DeltaELimit;
                    if (!row.IsCostLimitNull())
                        tmpl.CostLimit = row.CostLimit;
                    if (!row.IsContrastLowerLimitNull())
                        tmpl.ContrastLowerLimit = row.ContrastLowerLimit;
                    if (!row.IsContrastUpperLimitNull())
                        tmpl.ContrastUpperLimit = row.ContrastUpperLimit;
                    if (!row.IsMI1LimitNull())
                        tmpl.Mi1Limit = row.MI1Limit;
                    if (!row.IsMI2LimitNull())
                        tmpl.Mi2Limit = row.MI2Limit;
                    templateCollect.Add(tmpl);
                }
            }
            calc.Templates = templateCollect;
            // Clears any template error left from an earlier failed call.
            errorProvider.SetError(gridControlTemplates, null);
        }
        else
        {
            errorProvider.SetError(gridControlTemplates, Lit.GetLiteral("ADD_ONE_TEMPLATE"));
            // The negative padding moves the error icon into the grid's edge so that it stays
            // visible.
            errorProvider.SetIconPadding(gridControlTemplates, -12);
            success = false;
        }
        // Clears any earlier naming error before checking again. If the custom check fails,
        // calc.Naming keeps whatever value it had before.
        errorProvider.SetError(comboBoxEditNaming, null);
        // Indexes 0 to 2 are fixed patterns. Patterns 1 and 2 differ only in the last argument of
        // the H-Value placeholder, 20 against 10.
        switch (radioGroupNaming.SelectedIndex)
        {
            case 0:
                calc.Naming = "<StandardFolder>/<Standard>";
                break;
            case 1:
                calc.Naming = "<H-Value,00#,20>/C=<C-Value,0#,5>, L=<L-Value,0#,10>";
                break;
            case 2:
                calc.Naming = "<H-Value,00#,10>/C=<C-Value,0#,5>, L=<L-Value,0#,10>";
                break;
            case 3:
                // Custom text needs at least five characters and must not be the localized
                // placeholder prompt. For example, "<Nr>" with four characters is rejected, while
                // "<Number>" is accepted.
                if (comboBoxEditNaming.Text.Length < 5 || comboBoxEditNaming.Text == Lit.GetLiteral("PLEASE_SELECT"))
                {
                    errorProvider.SetError    (comboBoxEditNaming, Lit.GetLiteral("NAMEING_MISSING"));
                    errorProvider.SetIconPadding (comboBoxEditNaming, -4);
                    success = false;
                }
                else
                {
                    calc.Naming = comboBoxEditNaming.Text;
                }
                break;
        }
        errorProvider.SetError(buttonEditOutputFolder, null);
        // The output folder editor is read-only, so a root folder can only come from the
        // calculator's RootFolderID, and that must be set before the form is valid.
        if (!calc.RootFolderID.HasValue)
        {
            errorProvider.SetError(buttonEditOutputFolder, Lit.GetLiteral("ROOT_FOLDER_MISSING"));
            errorProvider.SetIconPadding(buttonEditOutputFolder, -4);
            success = false;
        }
        return success;
    }

	/// <summary>
	/// Ranges are copied only when the calculator already has them, so a new calculator keeps the
	/// constructor defaults. The form always ends up showing the standards panel, whatever item the
	/// mode radio group has selected.
	/// </summary>
	public void PropagateData()
    {
        BatchRecipeCalculator calc = batchCalculatorController.BatchRecipeCalculator;
        // The null-conditional also covers a controller whose calculator is still null.
        if (null != calc?.LABRange) // BatchRecipeCalculator
        {
            rangeEditControlL1.Range = calc.LABRange;
            rangeEditControlA.Range  = calc.ARange;
            rangeEditControlB.Range  = calc.BRange;
        }
        if (null != calc?.LCHRange) // BatchRecipeCalculator
        {
            rangeEditControlL2.Range = calc.LCHRange;
            rangeEditControlC.Range  = calc.CRange;
            rangeEditControlH.Range  = calc.HRange;
        }
        ShowScanMode(0);
    }

    public void SelectStandardMode()
    {
        radioGroupBatchMode.SelectedIndex = 0;
    }

    /// <summary>
    /// Shows exactly one scan panel and refills the naming combo with the pattern suggestions for
    /// that mode. Other mode values leave the panels and the suggestions as they were.
    /// </summary>
    private void ShowScanMode(int mode)
    {
        switch (mode)
        {
            case 0: // Standards
                groupControlStandardsScan.Visible = true;
                groupControlLABScan.Visible = false;
                groupControlLCHScan.Visible = false;

                comboBoxEditNaming.Properties.Items.Clear();
                comboBoxEditNaming.Properties.Items.AddRange(new object[] {"<Standard>",
                                                                           "<StandardFolder>/<Standard>",
                                                                           "<Standard>-<Template>",
                                                                           "<H-Value,00#,10>/C=<C-Value,0#,5>, L=<L-Value,0#,10>",
                                                                           "<Number>"});
                break;
            case 1: // LAB
                groupControlStandardsScan.Visible = false;
                groupControlLABScan.Visible = true;
                groupControlLCHScan.Visible = false;

                comboBoxEditNaming.Properties.Items.Clear();
                comboBoxEditNaming.Properties.Items.AddRange (new object[]
                {
                    "<L-Value>/<A-Value>-<B-Value>",
                    "<L-Value>/<A-Value>/<B-Value>",
                    "<L-Value,0#,10>/<A-Value,0#,5>-<B-Value,0#,5>",
                    "<L-Value,0#,10>/<A-Value,0#,5>/<B-Value,0#,5>",
                    "<H-Value,00#,10>/C=<C-Value,0#,5>, L=<L-Value,0#,10>",
                    "<Number>"
                });
                break;
            case 2: // LCH
                groupControlStandardsScan.Visible = false;
                groupControlLABScan.Visible = false;
                groupControlLCHScan.Visible = true;
                comboBoxEditNaming.Properties.Items.Clear();
                comboBoxEditNaming.Properties.Items.AddRange (new object[]
                {
                    "<H-Value,00#,10>/C=<C-Value,0#,5>, L=<L-Value,0#,10>", // H03/C=12, L=123
                    "<L-Value>/<C-Value>-<H-Value>",
                    "<L-Value>/<C-Value>/<H-Value>",
                    "<L-Value,0#,10>/<C-Value,0#,5>-<H-Value,00#,10>",
                    "<L-Value,0#,10>/<C-Value,0#,5>/<H-Value,00#,10>",
                    "<Number>"
                });
                break;
        }
        // The standard-folder pattern only fits standards mode. For example, switching to LAB
        // while naming index 0 is selected moves it to index 1, and that change fires
        // radioGroupNaming_SelectedIndexChanged, which disables the combo.
        if (mode > 0 && radioGroupNaming.SelectedIndex == 0) //force standard
            radioGroupNaming.SelectedIndex = 1;
    }

    /// <summary>
    /// Both grids use this handler, but it acts only on the color preview column of the standards
    /// grid. A custom preview is drawn only when the text starts with a digit or a sign. Empty or
    /// other text keeps the default drawing.
    /// </summary>
    private void gridView_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
    {
        if (e.Column == colColorPreview && e.CellValue != null && e.CellValue.ToString().Length > 0)
        {
            char c = e.CellValue.ToString()[0];
            if (char.IsDigit(c) || c == '-' || c == '+')
            {
                DevExpressHelperWin.DrawColorPreview(e);
            }
        }
    }

    private void checkEditStopAtFirst_CheckedChanged(object sender, EventArgs e)
    {
        // Stopping at the first good recipe makes the cost-versus-quality setting inactive on
        // screen.
        trackBarPriceQuality.Enabled = !checkEditStopAtFirst.Checked;
    }

    private void buttonTemplateUp_Click(object sender, EventArgs e)
    {
        MoveCurrentTemplate(-1);
    }

    private void buttonTemplateDown_Click(object sender, EventArgs e)
    {
        MoveCurrentTemplate(1);
    }

    /// <summary>
    /// Moves a template by swapping the Sequence values of the focused row and its neighbor.
    /// Because the view is sorted ascending on Sequence, the rows change places on screen. With
    /// sequences 1, 2 and 3 and focus on 2, moving down swaps 2 and 3 and moves the focus one row
    /// down.
    /// </summary>
    private void MoveCurrentTemplate(int amount)
    {
        int handle = gridViewTemplates.FocusedRowHandle;
        // int.MinValue is the grid's invalid row handle, meaning no row has focus.
        if (handle != int.MinValue)
        { 
            TemplateListDS.TemplateRow fromRow = gridViewTemplates.GetDataRow(handle) as TemplateListDS.TemplateRow;
            TemplateListDS.TemplateRow toRow   = gridViewTemplates.GetDataRow(handle+amount) as TemplateListDS.TemplateRow;

			// A neighbor outside the grid gives no data row, so moving the top row up or the
			// bottom row down does nothing.
			if(fromRow != null && toRow != null)
			{
				// Swap rows
				int tmp        = fromRow.Sequence;
				fromRow.Sequence = toRow.Sequence;
				toRow.Sequence   = tmp;
				gridViewTemplates.FocusedRowHandle = handle + amount; // We moved somewhere else
			}
        }
    }

    private void buttonEditLogFile_ButtonClick(object sender, ButtonPressedEventArgs e)
    {
        SaveFileDialog dlg = new SaveFileDialog();
        dlg.InitialDirectory = initalLogfileDir;
        dlg.ValidateNames    = true;
        dlg.Title            = Lit.GetLiteral("SET_BATCH_CALC_LOGFILE");
        dlg.Filter           = Lit.GetLiteral("BATCH_CALC_LOGFILE_FILEMASK");
        // FilterIndex is 1-based, so this selects the second entry of the localized filter mask.
        dlg.FilterIndex      = 2;
        dlg.DefaultExt       = "*.xml";
        dlg.AddExtension     = true;
        dlg.CheckPathExists  = true;
        if (DialogResult.OK == dlg.ShowDialog(this))
        {
            buttonEditLogFile.Text = dlg.FileName;
            // Remembers the chosen directory in the static field, so the next dialog starts there.
            initalLogfileDir       = Path.GetDirectoryName(dlg.FileName);
        }
    }

    private void comboBoxEditNaming_ButtonClick(object sender, ButtonPressedEventArgs evt)
    {
        // Only the editor button captioned "?" reacts here. It opens the naming help window
        // without blocking, as a child of this form's MDI parent.
        if (evt.Button.Caption == "?")
        {
            new NamingHelpForm { MdiParent = this.MdiParent }.Show();
        }
    }

    // ReSharper disable once InconsistentNaming
    private void buttonEditOutputFolder_ButtonClick(object sender, ButtonPressedEventArgs e)
    {
        batchCalculatorController.ToOutputFolderSelection();
    }

    /// <summary>
    /// Clicks outside a cell or column return early. Any open editor is closed before the row is
    /// deleted so that it is not left tied to a removed row.
    /// </summary>
    private void gridViewTemplates_MouseUp(object sender, MouseEventArgs e)
    {
        GridHitInfo info = gridViewTemplates.CalcHitInfo(new Point(e.X, e.Y));
        if (sender == null || info == null || info.Column == null || info.Column.Name == null)
            return;
        gridViewTemplates.RefreshEditor(false);
        gridViewTemplates.CloseEditor();
        if (info.InRowCell && info.Column == colRemoveTemplate)
        {
            TemplateListDS.TemplateRow row = gridViewTemplates.GetDataRow(info.RowHandle) as TemplateListDS.TemplateRow;
            // After the removal the controller renumbers the remaining templates. AcceptChanges
            // then commits the table, so the deletion is no longer pending.
            batchCalculatorController.TemplateList.Template.RemoveTemplateRow(row);
            batchCalculatorController.RenumberTemplates();
            batchCalculatorController.TemplateList.Template.AcceptChanges();
        }
    }

    /// <summary>
    /// No editor needs closing here, because every column of the standards grid is read-only.
    /// Standards are not renumbered after a removal.
    /// </summary>
    private void gridViewStandards_MouseUp(object sender, MouseEventArgs e)
    {
        GridHitInfo info = gridViewStandards.CalcHitInfo(new Point(e.X, e.Y));
        if (sender == null || info == null || info.Column == null || info.Column.Name == null)
            return;

        if (info.InRowCell && info.Column == colRemoveStandard)
        {
            TemplateListDS.StandardRow row = gridViewStandards.GetDataRow(info.RowHandle) as TemplateListDS.StandardRow;
            batchCalculatorController.TemplateList.Standard.RemoveStandardRow(row);
            batchCalculatorController.TemplateList.Standard.AcceptChanges();
        }
    }

    private void checkEditDelayStart_CheckedChanged(object sender, EventArgs e)
    {
        timeEditDelayTime.Enabled = checkEditDelayStart.Checked;
    }

    private void radioGroupBatchMode_SelectedIndexChanged(object sender, EventArgs e)
    {
        ShowScanMode(radioGroupBatchMode.SelectedIndex);
    }

    private void radioGroupNaming_SelectedIndexChanged(object sender, EventArgs e)
    {
        // The free-text naming combo is usable only while "custom" (index 3) is selected.
        comboBoxEditNaming.Enabled = radioGroupNaming.SelectedIndex == 3;
    }

    // LAB
    private void SpinEditNumberOfLABSteps_OnValueChanged(object sender, EventArgs e)
    {
        // The label shows the product of the three axis step counts. For example, 5 × 13 × 13 =
        // 845, and a zero on any axis gives 0. The invariant culture keeps the digits free of
        // locale-specific formatting.
        labelNumLABRecipes.Text = (rangeEditControlL1.Range.Steps * 
                                   rangeEditControlA.Range.Steps * 
                                   rangeEditControlB.Range.Steps).ToString(CultureInfo.InvariantCulture);
    }

    // LCH
    private void SpinEditNumberOfLCHSteps_OnValueChanged(object sender, EventArgs e)
    {
        // Works the same way for L, C and H. With 5, 9 and 18 steps the label shows 810.
        labelNumLCHRecipes.Text = (rangeEditControlL2.Range.Steps *
                                   rangeEditControlC.Range.Steps *
                                   rangeEditControlH.Range.Steps).ToString(CultureInfo.InvariantCulture);
    }

    private void buttonClearAll_Click(object sender, EventArgs e)
    {
        // Empties only the standards table, and the template list is kept. The null checks make
        // the click harmless before Initialize has run.
        if (batchCalculatorController != null && batchCalculatorController.TemplateList != null && batchCalculatorController.TemplateList.Standard != null)
        {
            batchCalculatorController.TemplateList.Standard.Clear();
        }
    }

    protected override void Dispose(bool disposing)
    {
        // Disposes the designer container, which holds the error provider, and then the base form.
        if (disposing && components != null)
        {
            components.Dispose ();
        }
        base.Dispose (disposing);
    }

    /// <summary>
    /// Designer-generated layout. Most captions, fonts and sizes come from the form's resources.
    /// The placeholder 0–100, two-step ranges given to the six range editors here are replaced by
    /// the constructor defaults.
    /// </summary>
    private void InitializeComponent()
    {
	    components = new System.ComponentModel.Container();
	    LabelControl labelControl;
	    System.ComponentModel.ComponentResourceManager componentResourceManager = new System.ComponentModel.ComponentResourceManager(typeof (BatchCalculatorForm));
	    SplitContainerControl splitContainerControl;
	    LabelControl label3;
	    LabRange labRange = new Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateV2.LabRange();
	    LabRange labRange2 = new Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateV2.LabRange();
	    LabRange labRange3 = new Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateV2.LabRange();
	    SerializableAppearanceObject serializableAppearanceObject = new SerializableAppearanceObject();
	    LabelControl label4;
	    LabRange labRange4 = new Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateV2.LabRange();
	    LabRange labRange5 = new Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateV2.LabRange();
	    LabRange labRange6 = new Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateV2.LabRange();
	    GroupControl groupControlTemplates;
	    SerializableAppearanceObject serializableAppearanceObject2 = new SerializableAppearanceObject();
	    GroupControl groupBox4;
	    LabelControl label7;
	    SerializableAppearanceObject serializableAppearanceObject3 = new SerializableAppearanceObject();
	    LabelControl label6;
	    SerializableAppearanceObject serializableAppearanceObject4 = new SerializableAppearanceObject();
	    radioGroupBatchMode = new RadioGroup();
	    panelControlScanPlacer = new PanelControl();
	    groupControlLABScan = new GroupControl();
	    labelNumLABRecipes = new LabelControl();
	    groupControl1 = new GroupControl();
	    rangeEditControlB = new Selratia.Controls.UI.RangeEditControl();
	    groupBox1 = new GroupControl();
	    rangeEditControlL1 = new Selratia.Controls.UI.RangeEditControl();
	    groupBox5 = new GroupControl();
	    rangeEditControlA = new Selratia.Controls.UI.RangeEditControl();
	    groupControlStandardsScan = new GroupControl();
	    buttonClearAll = new SimpleButton();
	    buttonAddStandard = new SimpleButton();
	    gridControlStandards = new GridControl();
	    gridViewStandards = new GridView();
	    gridColumnStandardSequence = new GridColumn();
	    colColorPreview = new GridColumn();
	    colName = new GridColumn();
	    gridNumberOfSamples = new GridColumn();
	    colRemoveStandard = new GridColumn();
	    repositoryItemButtonRemoveStandard = new RepositoryItemButtonEdit();
	    groupControlLCHScan = new GroupControl();
	    labelNumLCHRecipes = new LabelControl();
	    groupControl2 = new GroupControl();
	    rangeEditControlH = new Selratia.Controls.UI.RangeEditControl();
	    groupControl3 = new GroupControl();
	    rangeEditControlL2 = new Selratia.Controls.UI.RangeEditControl();
	    groupControl4 = new GroupControl();
	    rangeEditControlC = new Selratia.Controls.UI.RangeEditControl();
	    gridControlTemplates = new GridControl();
	    gridViewTemplates = new GridView();
	    colOrder = new GridColumn();
	    colTemplateName = new GridColumn();
	    colDeltaELimit = new GridColumn();
	    colContrastLowerLimit = new GridColumn();
	    colContrastUpperLimit = new GridColumn();
	    colMI1Limit = new GridColumn();
	    colMI2Limit = new GridColumn();
	    colCostLimit = new GridColumn();
	    colRemoveTemplate = new GridColumn();
	    repositoryItemButtonEditRemove = new RepositoryItemButtonEdit();
	    buttonTemplateDown = new SimpleButton();
	    buttonTemplateUp = new SimpleButton();
	    buttonAddTemplate = new SimpleButton();
	    buttonCancel = new SimpleButton();
	    checkEditStopAtFirst = new CheckEdit();
	    trackBarPriceQuality = new System.Windows.Forms.TrackBar();
	    buttonStartBatch = new SimpleButton();
	    groupBoxBatchControl = new GroupControl();
	    radioGroupNaming = new RadioGroup();
	    timeEditDelayTime = new TimeEdit();
	    buttonEditLogFile = new ButtonEdit();
	    labelLogfile = new LabelControl();
	    checkEditDelayStart = new CheckEdit();
	    comboBoxEditNaming = new ComboBoxEdit();
	    buttonEditOutputFolder = new ButtonEdit();
	    panelRoot = new PanelControl();
	    errorProvider = new ErrorProvider(components);
	    labelControl = new LabelControl();
	    splitContainerControl = new SplitContainerControl();
	    label3 = new LabelControl();
	    label4 = new LabelControl();
	    groupControlTemplates = new GroupControl();
	    groupBox4 = new GroupControl();
	    label7 = new LabelControl();
	    label6 = new LabelControl();
	    LabelControl label5 = new LabelControl();
	    ((ISupportInitialize) (splitContainerControl)).BeginInit();
	    splitContainerControl.SuspendLayout();
	    ((ISupportInitialize) (radioGroupBatchMode.Properties)).BeginInit();
	    ((ISupportInitialize) (panelControlScanPlacer)).BeginInit();
	    panelControlScanPlacer.SuspendLayout();
	    ((ISupportInitialize) (groupControlLABScan)).BeginInit();
	    groupControlLABScan.SuspendLayout();
	    ((ISupportInitialize) (groupControl1)).BeginInit();
	    groupControl1.SuspendLayout();
	    ((ISupportInitialize) (groupBox1)).BeginInit();
	    groupBox1.SuspendLayout();
	    ((ISupportInitialize) (groupBox5)).BeginInit();
	    groupBox5.SuspendLayout();
	    ((ISupportInitialize) (groupControlStandardsScan)).BeginInit();
	    groupControlStandardsScan.SuspendLayout();
	    ((ISupportInitialize) (gridControlStandards)).BeginInit();
	    ((ISupportInitialize) (gridViewStandards)).BeginInit();
	    ((ISupportInitialize) (repositoryItemButtonRemoveStandard)).BeginInit();
	    ((ISupportInitialize) (groupControlLCHScan)).BeginInit();
	    groupControlLCHScan.SuspendLayout();
	    ((ISupportInitialize) (groupControl2)).BeginInit();
	    groupControl2.SuspendLayout();
	    ((ISupportInitialize) (groupControl3)).BeginInit();
	    groupControl3.SuspendLayout();
	    ((ISupportInitialize) (groupControl4)).BeginInit();
	    groupControl4.SuspendLayout();
	    ((ISupportInitialize) (groupControlTemplates)).BeginInit();
	    groupControlTemplates.SuspendLayout();
	    ((ISupportInitialize) (gridControlTemplates)).BeginInit();
	    ((ISupportInitialize) (gridViewTemplates)).BeginInit();
	    ((ISupportInitialize) (repositoryItemButtonEditRemove)).BeginInit();
	    ((ISupportInitialize) (groupBox4)).BeginInit();
	    groupBox4.SuspendLayout();
	    ((ISupportInitialize) (checkEditStopAtFirst.Properties)).BeginInit();
	    ((ISupportInitialize) (trackBarPriceQuality)).BeginInit();
	    ((ISupportInitialize) (groupBoxBatchControl)).BeginInit();
	    groupBoxBatchControl.SuspendLayout();
	    ((ISupportInitialize) (radioGroupNaming.Properties)).BeginInit();
	    ((ISupportInitialize) (timeEditDelayTime.Properties)).BeginInit();
	    ((ISupportInitialize) (buttonEditLogFile.Properties)).BeginInit();
	    ((ISupportInitialize) (checkEditDelayStart.Properties)).BeginInit();
	    ((ISupportInitialize) (comboBoxEditNaming.Properties)).BeginInit();
	    ((ISupportInitialize) (buttonEditOutputFolder.Properties)).BeginInit();
	    ((ISupportInitialize) (panelRoot)).BeginInit();
	    panelRoot.SuspendLayout();
	    ((ISupportInitialize) (errorProvider)).BeginInit();
	    SuspendLayout();
	    // 
	    // label8
	    // 
	    labelControl.Appearance.Font = ((System.Drawing.Font) (componentResourceManager.GetObject("label8.Appearance.Font")));
	    componentResourceManager.ApplyResources(labelControl, "label8");
	    labelControl.Name = "label8";
	    // 
	    // splitContainerControlBatchRecipeCalculator
	    // 
	    componentResourceManager.ApplyResources(splitContainerControl, "splitContainerControlBatchRecipeCalculator");
	    splitContainerControl.Name = "splitContainerControlBatchRecipeCalculator";
	    // 
	    // splitContainerControlBatchRecipeCalculator.Panel1
	    // 
	    splitContainerControl.Panel1.Controls.Add(radioGroupBatchMode);
	    splitContainerControl.Panel1.Controls.Add(panelControlScanPlacer);
	    splitContainerControl.Panel1.MinSize = 220;
	    componentResourceManager.ApplyResources(splitContainerControl.Panel1, "splitContainerControlBatchRecipeCalculator.Panel1");
	    // 
	    // splitContainerControlBatchRecipeCalculator.Panel2
	    // 
	    splitContainerControl.Panel2.Appearance.Options.UseBackColor = true;
	    splitContainerControl.Panel2.Controls.Add(groupControlTemplates);
	    splitContainerControl.Panel2.Controls.Add(buttonCancel);
	    splitContainerControl.Panel2.Controls.Add(groupBox4);
	    splitContainerControl.Panel2.Controls.Add(buttonStartBatch);
	    splitContainerControl.Panel2.Controls.Add(groupBoxBatchControl);
	    splitContainerControl.Panel2.MinSize = 250;
	    componentResourceManager.ApplyResources(splitContainerControl.Panel2, "splitContainerControlBatchRecipeCalculator.Panel2");
	    splitContainerControl.SplitterPosition = 302;
	    // 
	    // radioGroupBatchMode
	    // 
	    componentResourceManager.ApplyResources(radioGroupBatchMode, "radioGroupBatchMode");
	    radioGroupBatchMode.Name = "radioGroupBatchMode";
	    radioGroupBatchMode.Properties.Appearance.Font = ((System.Drawing.Font) (componentResourceManager.GetObject("radioGroupBatchMode.Properties.Appearance.Font")));
	    radioGroupBatchMode.Properties.Appearance.Options.UseFont = true;
	    radioGroupBatchMode.Properties.BorderStyle = BorderStyles.NoBorder;
	    radioGroupBatchMode.Properties.Items.AddRange(new RadioGroupItem[]
	    {
		    new RadioGroupItem(componentResourceManager.GetObject("radioGroupBatchMode.Properties.Items"), componentResourceManager.GetString("radioGroupBatchMode.Properties.Items1")),
		    new RadioGroupItem(componentResourceManager.GetObject("radioGroupBatchMode.Properties.Items2"), componentResourceManager.GetString("radioGroupBatchMode.Properties.Items3")),
		    new RadioGroupItem(componentResourceManager.GetObject("radioGroupBatchMode.Properties.Items4"), componentResourceManager.GetString("radioGroupBatchMode.Properties.Items5"))
	    });
	    radioGroupBatchMode.SelectedIndexChanged += this.radioGroupBatchMode_SelectedIndexChanged;
	    // 
	    // panelControlScanPlacer
	    // 
	    componentResourceManager.ApplyResources(panelControlScanPlacer, "panelControlScanPlacer");
	    panelControlScanPlacer.Appearance.Options.UseBackColor = true;
	    panelControlScanPlacer.BorderStyle = BorderStyles.NoBorder;
	    panelControlScanPlacer.Controls.Add(groupControlLABScan);
	    panelControlScanPlacer.Controls.Add(groupControlStandardsScan);
	    panelControlScanPlacer.Controls.Add(groupControlLCHScan);
	    panelControlScanPlacer.Name = "panelControlScanPlacer";
	    // 
	    // groupControlLABScan
	    // 
	    componentResourceManager.ApplyResources(groupControlLABScan, "groupControlLABScan");
	    groupControlLABScan.Controls.Add(labelNumLABRecipes);
	    groupControlLABScan.Controls.Add(label3);
	    groupControlLABScan.Controls.Add(groupControl1);
	    groupControlLABScan.Controls.Add(groupBox1);
	    groupControlLABScan.Controls.Add(groupBox5);
	    groupControlLABScan.Name = "groupControlLABScan";
	    // 
	    // labelNumLABRecipes
	    // 
	    labelNumLABRecipes.Appearance.Font = ((System.Drawing.Font) (componentResourceManager.GetObject("labelNumLABRecipes.Appearance.Font")));
	    componentResourceManager.ApplyResources(labelNumLABRecipes, "labelNumLABRecipes");
	    labelNumLABRecipes.Name = "labelNumLABRecipes";
	    // 
	    // label12
	    // 
	    label3.Appearance.Font = ((System.Drawing.Font) (componentResourceManager.GetObject("label12.Appearance.Font")));
	    componentResourceManager.ApplyResources(label3, "label12");
	    label3.Name = "label12";
	    // 
	    // groupControl1
	    // 
	    componentResourceManager.ApplyResources(groupControl1, "groupControl1");
	    groupControl1.Controls.Add(rangeEditControlB);
	    groupControl1.Name = "groupControl1";
	    // 
	    // rangeEditControlB
	    // 
	    componentResourceManager.ApplyResources(rangeEditControlB, "rangeEditControlB");
	    rangeEditControlB.Name = "rangeEditControlB";
	    labRange.Max = 100.0;
	    labRange.Min = 0.0;
	    labRange.Steps = 2;
	    labRange.StepSize = 100.0;
	    rangeEditControlB.Range = labRange;
	    // 
	    // groupBox1
	    // 
	    componentResourceManager.ApplyResources(groupBox1, "groupBox1");
	    groupBox1.Controls.Add(rangeEditControlL1);
	    groupBox1.Name = "groupBox1";
	    // 
	    // rangeEditControlL1
	    // 
	    componentResourceManager.ApplyResources(rangeEditControlL1, "rangeEditControlL1");
	    rangeEditControlL1.Name = "rangeEditControlL1";
	    labRange2.Max = 100.0;
	    labRange2.Min = 0.0;
	    labRange2.Steps = 2;
	    labRange2.StepSize = 100.0;
	    rangeEditControlL1.Range = labRange2;
	    // 
	    // groupBox5
	    // 
	    componentResourceManager.ApplyResources(groupBox5, "groupBox5");
	    groupBox5.Controls.Add(rangeEditControlA);
	    groupBox5.Name = "groupBox5";
	    // 
	    // rangeEditControlA
	    // 
	    componentResourceManager.ApplyResources(rangeEditControlA, "rangeEditControlA");
	    rangeEditControlA.Name = "rangeEditControlA";
	    labRange3.Max = 100.0;
	    labRange3.Min = 0.0;
	    labRange3.Steps = 2;
	    labRange3.StepSize = 100.0;
	    rangeEditControlA.Range = labRange3;
	    // 
	    // groupControlStandardsScan
	    // 
	    componentResourceManager.ApplyResources(groupControlStandardsScan, "groupControlStandardsScan");
	    groupControlStandardsScan.Controls.Add(buttonClearAll);
	    groupControlStandardsScan.Controls.Add(buttonAddStandard);
	    groupControlStandardsScan.Controls.Add(gridControlStandards);
	    groupControlStandardsScan.Name = "groupControlStandardsScan";
	    // 
	    // buttonClearAll
	    // 
	    componentResourceManager.ApplyResources(buttonClearAll, "buttonClearAll");
	    buttonClearAll.Appearance.Font = ((System.Drawing.Font) (componentResourceManager.GetObject("buttonClearAll.Appearance.Font")));
	    buttonClearAll.Appearance.Options.UseFont = true;
	    buttonClearAll.Name = "buttonClearAll";
	    buttonClearAll.Click += this.buttonClearAll_Click;
	    // 
	    // buttonAddStandard
	    // 
	    componentResourceManager.ApplyResources(buttonAddStandard, "buttonAddStandard");
	    buttonAddStandard.Appearance.Font = ((System.Drawing.Font) (componentResourceManager.GetObject("buttonAddStandard.Appearance.Font")));
	    buttonAddStandard.Appearance.Options.UseFont = true;
	    buttonAddStandard.Name = "buttonAddStandard";
	    buttonAddStandard.Click += this.buttonAddStandard_Click;
	    // 
	    // gridControlStandards
	    // 
	    componentResourceManager.ApplyResources(gridControlStandards, "gridControlStandards");
	    gridControlStandards.MainView = gridViewStandards;
	    gridControlStandards.Name = "gridControlStandards";
	    gridControlStandards.RepositoryItems.AddRange(new RepositoryItem[]
	    {
		    repositoryItemButtonRemoveStandard
	    });
	    gridControlStandards.TabStop = false;
	    gridControlStandards.ViewCollection.AddRange(new BaseView[]
	    {
		    gridViewStandards
	    });
	    // 
	    // gridViewStandards
	    // 
	    gridViewStandards.Columns.AddRange(new GridColumn[]
	    {
		    gridColumnStandardSequence,
		    colColorPreview,
		    colName,
		    gridNumberOfSamples,
		    colRemoveStandard
	    });
	    gridViewStandards.FocusRectStyle = DrawFocusRectStyle.None;
	    gridViewStandards.GridControl = gridControlStandards;
	    componentResourceManager.ApplyResources(gridViewStandards, "gridViewStandards");
	    gridViewStandards.Name = "gridViewStandards";
	    gridViewStandards.OptionsView.ShowDetailButtons = false;
	    gridViewStandards.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
	    gridViewStandards.OptionsView.ShowFooter = true;
	    gridViewStandards.OptionsView.ShowGroupPanel = false;
	    gridViewStandards.OptionsView.ShowIndicator = false;
	    gridViewStandards.SortInfo.AddRange(new GridColumnSortInfo[]
	    {
		    new GridColumnSortInfo(gridColumnStandardSequence, DevExpress.Data.ColumnSortOrder.Ascending)
	    });
	    gridViewStandards.CustomDrawCell += this.gridView_CustomDrawCell;
	    gridViewStandards.MouseUp += this.gridViewStandards_MouseUp;
	    // 
	    // gridColumnStandardSequence
	    // 
	    gridColumnStandardSequence.FieldName = "Sequence";
	    gridColumnStandardSequence.Name = "gridColumnStandardSequence";
	    gridColumnStandardSequence.OptionsColumn.AllowEdit = false;
	    gridColumnStandardSequence.OptionsColumn.AllowFocus = false;
	    gridColumnStandardSequence.OptionsColumn.AllowShowHide = false;
	    gridColumnStandardSequence.OptionsColumn.ReadOnly = true;
	    // 
	    // colColorPreview
	    // 
	    componentResourceManager.ApplyResources(colColorPreview, "colColorPreview");
	    colColorPreview.FieldName = "ColorPreview";
	    colColorPreview.Name = "colColorPreview";
	    colColorPreview.OptionsColumn.AllowEdit = false;
	    colColorPreview.OptionsColumn.AllowFocus = false;
	    colColorPreview.OptionsColumn.AllowShowHide = false;
	    colColorPreview.OptionsColumn.ReadOnly = true;
	    // 
	    // colName
	    // 
	    componentResourceManager.ApplyResources(colName, "colName");
	    colName.FieldName = "Name";
	    colName.Name = "colName";
	    colName.OptionsColumn.AllowEdit = false;
	    colName.OptionsColumn.AllowFocus = false;
	    colName.OptionsColumn.AllowShowHide = false;
	    colName.OptionsColumn.ReadOnly = true;
	    // 
	    // gridNumberOfSamples
	    // 
	    componentResourceManager.ApplyResources(gridNumberOfSamples, "gridNumberOfSamples");
	    gridNumberOfSamples.FieldName = "NumberOfSamples";
	    gridNumberOfSamples.Name = "gridNumberOfSamples";
	    gridNumberOfSamples.OptionsColumn.AllowEdit = false;
	    gridNumberOfSamples.OptionsColumn.AllowFocus = false;
	    gridNumberOfSamples.OptionsColumn.AllowShowHide = false;
	    gridNumberOfSamples.OptionsColumn.ReadOnly = true;
	    gridNumberOfSamples.Summary.AddRange(new GridSummaryItem[]
	    {
		    new GridColumnSummaryItem((DevExpress.Data.SummaryItemType) (componentResourceManager.GetObject("gridNumberOfSamples.Summary")))
	    });
	    // 
	    // colRemoveStandard
	    // 
	    componentResourceManager.ApplyResources(colRemoveStandard, "colRemoveStandard");
	    colRemoveStandard.ColumnEdit = repositoryItemButtonRemoveStandard;
	    colRemoveStandard.MinWidth = 30;
	    colRemoveStandard.Name = "colRemoveStandard";
	    colRemoveStandard.OptionsColumn.AllowEdit = false;
	    colRemoveStandard.OptionsColumn.AllowFocus = false;
	    colRemoveStandard.OptionsColumn.AllowShowHide = false;
	    colRemoveStandard.OptionsColumn.AllowSize = false;
	    colRemoveStandard.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
	    colRemoveStandard.OptionsColumn.FixedWidth = true;
	    colRemoveStandard.OptionsColumn.ReadOnly = true;
	    // 
	    // repositoryItemButtonRemoveStandard
	    // 
	    componentResourceManager.ApplyResources(repositoryItemButtonRemoveStandard, "repositoryItemButtonRemoveStandard");
	    componentResourceManager.ApplyResources(serializableAppearanceObject, "serializableAppearanceObject3");
	    serializableAppearanceObject.Options.UseForeColor = true;
	    repositoryItemButtonRemoveStandard.Buttons.AddRange(new EditorButton[]
	    {
		    new EditorButton((ButtonPredefines) (componentResourceManager.GetObject("repositoryItemButtonRemoveStandard.Buttons")), componentResourceManager.GetString("repositoryItemButtonRemoveStandard.Buttons1"), (int) componentResourceManager.GetObject("repositoryItemButtonRemoveStandard.Buttons2"),
			    (bool) componentResourceManager.GetObject("repositoryItemButtonRemoveStandard.Buttons3"), (bool) componentResourceManager.GetObject("repositoryItemButtonRemoveStandard.Buttons4"), (bool) componentResourceManager.GetObject("repositoryItemButtonRemoveStandard.Buttons5"), (ImageLocation) (componentResourceManager.GetObject("repositoryItemButtonRemoveStandard.Buttons6")), (Image) (componentResourceManager.GetObject("repositoryItemButtonRemoveStandard.Buttons7")), new KeyShortcut(Keys.None), serializableAppearanceObject,
			    componentResourceManager.GetString("repositoryItemButtonRemoveStandard.Buttons8"), componentResourceManager.GetObject("repositoryItemButtonRemoveStandard.Buttons9"), (SuperToolTip) (componentResourceManager.GetObject("repositoryItemButtonRemoveStandard.Buttons10")), (bool) componentResourceManager.GetObject("repositoryItemButtonRemoveStandard.Buttons11"))
	    });
	    repositoryItemButtonRemoveStandard.Name = "repositoryItemButtonRemoveStandard";
	    repositoryItemButtonRemoveStandard.TextEditStyle = TextEditStyles.HideTextEditor;
	    // 
	    // groupControlLCHScan
	    // 
	    componentResourceManager.ApplyResources(groupControlLCHScan, "groupControlLCHScan");
	    groupControlLCHScan.Controls.Add(labelNumLCHRecipes);
	    groupControlLCHScan.Controls.Add(label4);
	    groupControlLCHScan.Controls.Add(groupControl2);
	    groupControlLCHScan.Controls.Add(groupControl3);
	    groupControlLCHScan.Controls.Add(groupControl4);
	    groupControlLCHScan.Name = "groupControlLCHScan";
	    // 
	    // labelNumLCHRecipes
	    // 
	    labelNumLCHRecipes.Appearance.Font = ((System.Drawing.Font) (componentResourceManager.GetObject("labelNumLCHRecipes.Appearance.Font")));
	    componentResourceManager.ApplyResources(labelNumLCHRecipes, "labelNumLCHRecipes");
	    labelNumLCHRecipes.Name = "labelNumLCHRecipes";
	    // 
	    // label13
	    // 
	    label4.Appearance.Font = ((System.Drawing.Font) (componentResourceManager.GetObject("label13.Appearance.Font")));
	    componentResourceManager.ApplyResources(label4, "label13");
	    label4.Name = "label13";
	    // 
	    // groupControl2
	    // 
	    componentResourceManager.ApplyResources(groupControl2, "groupControl2");
	    groupControl2.Controls.Add(rangeEditControlH);
	    groupControl2.Name = "groupControl2";
	    // 
	    // rangeEditControlH
	    // 
	    componentResourceManager.ApplyResources(rangeEditControlH, "rangeEditControlH");
	    rangeEditControlH.Name = "rangeEditControlH";
	    labRange4.Max = 100.0;
	    labRange4.Min = 0.0;
	    labRange4.Steps = 2;
	    labRange4.StepSize = 100.0;
	    rangeEditControlH.Range = labRange4;
	    // 
	    // groupControl3
	    // 
	    componentResourceManager.ApplyResources(groupControl3, "groupControl3");
	    groupControl3.Controls.Add(rangeEditControlL2);
	    groupControl3.Name = "groupControl3";
	    // 
	    // rangeEditControlL2
	    // 
	    componentResourceManager.ApplyResources(rangeEditControlL2, "rangeEditControlL2");
	    rangeEditControlL2.Name = "rangeEditControlL2";
	    labRange5.Max = 100.0;
	    labRange5.Min = 0.0;
	    labRange5.Steps = 2;
	    labRange5.StepSize = 100.0;
	    rangeEditControlL2.Range = labRange5;
	    // 
	    // groupControl4
	    // 
	    componentResourceManager.ApplyResources(groupControl4, "groupControl4");
	    groupControl4.Controls.Add(rangeEditControlC);
	    groupControl4.Name = "groupControl4";
	    // 
	    // rangeEditControlC
	    // 
	    componentResourceManager.ApplyResources(rangeEditControlC, "rangeEditControlC");
	    rangeEditControlC.Name = "rangeEditControlC";
	    labRange6.Max = 100.0;
	    labRange6.Min = 0.0;
	    labRange6.Steps = 2;
	    labRange6.StepSize = 100.0;
	    rangeEditControlC.Range = labRange6;
	    // 
	    // groupControlTemplates
	    // 
	    componentResourceManager.ApplyResources(groupControlTemplates, "groupControlTemplates");
	    groupControlTemplates.Controls.Add(gridControlTemplates);
	    groupControlTemplates.Controls.Add(buttonTemplateDown);
	    groupControlTemplates.Controls.Add(buttonTemplateUp);
	    groupControlTemplates.Controls.Add(buttonAddTemplate);
	    groupControlTemplates.Name = "groupControlTemplates";
	    // 
	    // gridControlTemplates
	    // 
	    componentResourceManager.ApplyResources(gridControlTemplates, "gridControlTemplates");
	    gridControlTemplates.MainView = gridViewTemplates;
	    gridControlTemplates.Name = "gridControlTemplates";
	    gridControlTemplates.RepositoryItems.AddRange(new RepositoryItem[]
	    {
		    repositoryItemButtonEditRemove
	    });
	    gridControlTemplates.TabStop = false;
	    gridControlTemplates.ViewCollection.AddRange(new BaseView[]
	    {
		    gridViewTemplates
	    });
	    // 
	    // gridViewTemplates
	    // 
	    gridViewTemplates.Columns.AddRange(new GridColumn[]
	    {
		    colOrder,
		    colTemplateName,
		    colDeltaELimit,
		    colContrastLowerLimit,
		    colContrastUpperLimit,
		    colMI1Limit,
		    colMI2Limit,
		    colCostLimit,
		    colRemoveTemplate
	    });
	    gridViewTemplates.GridControl = gridControlTemplates;
	    componentResourceManager.ApplyResources(gridViewTemplates, "gridViewTemplates");
	    gridViewTemplates.Name = "gridViewTemplates";
	    gridViewTemplates.OptionsCustomization.AllowFilter = false;
	    gridViewTemplates.OptionsCustomization.AllowGroup = false;
	    gridViewTemplates.OptionsCustomization.AllowSort = false;
	    gridViewTemplates.OptionsMenu.EnableColumnMenu = false;
	    gridViewTemplates.OptionsMenu.EnableFooterMenu = false;
	    gridViewTemplates.OptionsMenu.EnableGroupPanelMenu = false;
	    gridViewTemplates.OptionsView.ShowDetailButtons = false;
	    gridViewTemplates.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
	    gridViewTemplates.OptionsView.ShowGroupPanel = false;
	    gridViewTemplates.OptionsView.ShowIndicator = false;
	    gridViewTemplates.SortInfo.AddRange(new GridColumnSortInfo[]
	    {
		    new GridColumnSortInfo(colOrder, DevExpress.Data.ColumnSortOrder.Ascending)
	    });
	    gridViewTemplates.CustomDrawCell += this.gridView_CustomDrawCell;
	    gridViewTemplates.MouseUp += this.gridViewTemplates_MouseUp;
	    // 
	    // colOrder
	    // 
	    componentResourceManager.ApplyResources(colOrder, "colOrder");
	    colOrder.FieldName = "Sequence";
	    colOrder.Name = "colOrder";
	    colOrder.OptionsColumn.AllowEdit = false;
	    colOrder.OptionsColumn.AllowFocus = false;
	    colOrder.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
	    colOrder.OptionsColumn.AllowShowHide = false;
	    colOrder.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.True;
	    colOrder.OptionsColumn.ReadOnly = true;
	    colOrder.SortMode = DevExpress.XtraGrid.ColumnSortMode.Value;
	    // 
	    // colTemplateName
	    // 
	    componentResourceManager.ApplyResources(colTemplateName, "colTemplateName");
	    colTemplateName.FieldName = "Name";
	    colTemplateName.Name = "colTemplateName";
	    colTemplateName.OptionsColumn.AllowEdit = false;
	    colTemplateName.OptionsColumn.AllowFocus = false;
	    colTemplateName.OptionsColumn.AllowShowHide = false;
	    colTemplateName.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
	    colTemplateName.OptionsColumn.ReadOnly = true;
	    // 
	    // colDeltaELimit
	    // 
	    componentResourceManager.ApplyResources(colDeltaELimit, "colDeltaELimit");
	    colDeltaELimit.FieldName = "DeltaELimit";
	    colDeltaELimit.Name = "colDeltaELimit";
	    colDeltaELimit.OptionsColumn.AllowShowHide = false;
	    colDeltaELimit.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
	    // 
	    // colContrastLowerLimit
	    // 
	    componentResourceManager.ApplyResources(colContrastLowerLimit, "colContrastLowerLimit");
	    colContrastLowerLimit.FieldName = "ContrastLowerLimit";
	    colContrastLowerLimit.Name = "colContrastLowerLimit";
	    colContrastLowerLimit.OptionsColumn.AllowShowHide = false;
	    colContrastLowerLimit.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
	    // 
	    // colContrastUpperLimit
	    // 
	    componentResourceManager.ApplyResources(colContrastUpperLimit, "colContrastUpperLimit");
	    colContrastUpperLimit.FieldName = "ContrastUpperLimit";
	    colContrastUpperLimit.Name = "colContrastUpperLimit";
	    colContrastUpperLimit.OptionsColumn.AllowShowHide = false;
	    colContrastUpperLimit.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
	    // 
	    // colMI1Limit
	    // 
	    componentResourceManager.ApplyResources(colMI1Limit, "colMI1Limit");
	    colMI1Limit.FieldName = "MI1Limit";
	    colMI1Limit.Name = "colMI1Limit";
	    colMI1Limit.OptionsColumn.AllowShowHide = false;
	    colMI1Limit.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
	    // 
	    // colMI2Limit
	    // 
	    componentResourceManager.ApplyResources(colMI2Limit, "colMI2Limit");
	    colMI2Limit.FieldName = "MI2Limit";
	    colMI2Limit.Name = "colMI2Limit";
	    colMI2Limit.OptionsColumn.AllowShowHide = false;
	    colMI2Limit.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
	    // 
	    // colCostLimit
	    // 
	    componentResourceManager.ApplyResources(colCostLimit, "colCostLimit");
	    colCostLimit.FieldName = "CostLimit";
	    colCostLimit.Name = "colCostLimit";
	    colCostLimit.OptionsColumn.AllowShowHide = false;
	    colCostLimit.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
	    // 
	    // colRemoveTemplate
	    // 
	    colRemoveTemplate.ColumnEdit = repositoryItemButtonEditRemove;
	    colRemoveTemplate.MinWidth = 30;
	    colRemoveTemplate.Name = "colRemoveTemplate";
	    colRemoveTemplate.OptionsColumn.AllowEdit = false;
	    colRemoveTemplate.OptionsColumn.AllowFocus = false;
	    colRemoveTemplate.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
	    colRemoveTemplate.OptionsColumn.AllowShowHide = false;
	    colRemoveTemplate.OptionsColumn.AllowSize = false;
	    colRemoveTemplate.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
	    colRemoveTemplate.OptionsColumn.FixedWidth = true;
	    colRemoveTemplate.OptionsColumn.ReadOnly = true;
	    componentResourceManager.ApplyResources(colRemoveTemplate, "colRemoveTemplate");
	    // 
	    // repositoryItemButtonEditRemove
	    // 
	    componentResourceManager.ApplyResources(repositoryItemButtonEditRemove, "repositoryItemButtonEditRemove");
	    componentResourceManager.ApplyResources(serializableAppearanceObject2, "serializableAppearanceObject10");
	    serializableAppearanceObject2.Options.UseForeColor = true;
	    repositoryItemButtonEditRemove.Buttons.AddRange(new EditorButton[]
	    {
		    new EditorButton((ButtonPredefines) (componentResourceManager.GetObject("repositoryItemButtonEditRemove.Buttons")), componentResourceManager.GetString("repositoryItemButtonEditRemove.Buttons1"), (int) componentResourceManager.GetObject("repositoryItemButtonEditRemove.Buttons2"),
			    (bool) componentResourceManager.GetObject("repositoryItemButtonEditRemove.Buttons3"), (bool) componentResourceManager.GetObject("repositoryItemButtonEditRemove.Buttons4"), (bool) componentResourceManager.GetObject("repositoryItemButtonEditRemove.Buttons5"), (ImageLocation) (componentResourceManager.GetObject("repositoryItemButtonEditRemove.Buttons6")), (Image) (componentResourceManager.GetObject("repositoryItemButtonEditRemove.Buttons7")), new KeyShortcut(Keys.None), serializableAppearanceObject2,
			    componentResourceManager.GetString("repositoryItemButtonEditRemove.Buttons8"), componentResourceManager.GetObject("repositoryItemButtonEditRemove.Buttons9"), (SuperToolTip) (componentResourceManager.GetObject("repositoryItemButtonEditRemove.Buttons10")), (bool) componentResourceManager.GetObject("repositoryItemButtonEditRemove.Buttons11"))
	    });
	    repositoryItemButtonEditRemove.Name = "repositoryItemButtonEditRemove";
	    repositoryItemButtonEditRemove.TextEditStyle = TextEditStyles.HideTextEditor;
	    // 
	    // buttonTemplateDown
	    // 
	    componentResourceManager.ApplyResources(buttonTemplateDown, "buttonTemplateDown");
	    buttonTemplateDown.Appearance.Font = ((System.Drawing.Font) (componentResourceManager.GetObject("buttonTemplateDown.Appearance.Font")));
	    buttonTemplateDown.Appearance.Options.UseFont = true;
	    buttonTemplateDown.Name = "buttonTemplateDown";
	    buttonTemplateDown.Click += this.buttonTemplateDown_Click;
	    // 
	    // buttonTemplateUp
	    // 
	    componentResourceManager.ApplyResources(buttonTemplateUp, "buttonTemplateUp");
	    buttonTemplateUp.Appearance.Font = ((System.Drawing.Font) (componentResourceManager.GetObject("buttonTemplateUp.Appearance.Font")));
	    buttonTemplateUp.Appearance.Options.UseFont = true;
	    buttonTemplateUp.Name = "buttonTemplateUp";
	    buttonTemplateUp.Click += this.buttonTemplateUp_Click;
	    // 
	    // buttonAddTemplate
	    // 
	    componentResourceManager.ApplyResources(buttonAddTemplate, "buttonAddTemplate");
	    buttonAddTemplate.Appearance.Font = ((System.Drawing.Font) (componentResourceManager.GetObject("buttonAddTemplate.Appearance.Font")));
	    buttonAddTemplate.Appearance.Options.UseFont = true;
	    buttonAddTemplate.Name = "buttonAddTemplate";
	    buttonAddTemplate.Click += this.buttonAddTemplate_Click;
	    // 
	    // buttonCancel
	    // 
	    componentResourceManager.ApplyResources(buttonCancel, "buttonCancel");
	    buttonCancel.Appearance.Font = ((System.Drawing.Font) (componentResourceManager.GetObject("buttonCancel.Appearance.Font")));
	    buttonCancel.Appearance.Options.UseFont = true;
	    buttonCancel.DialogResult = DialogResult.Cancel;
	    buttonCancel.Name = "buttonCancel";
	    buttonCancel.Click += this.buttonCancel_Click;
	    // 
	    // groupBox4
	    // 
	    componentResourceManager.ApplyResources(groupBox4, "groupBox4");
	    groupBox4.Controls.Add(checkEditStopAtFirst);
	    groupBox4.Controls.Add(labelControl);
	    groupBox4.Controls.Add(label7);
	    groupBox4.Controls.Add(trackBarPriceQuality);
	    groupBox4.Name = "groupBox4";
	    // 
	    // checkEditStopAtFirst
	    // 
	    componentResourceManager.ApplyResources(checkEditStopAtFirst, "checkEditStopAtFirst");
	    checkEditStopAtFirst.Name = "checkEditStopAtFirst";
	    checkEditStopAtFirst.Properties.Appearance.Font = ((System.Drawing.Font) (componentResourceManager.GetObject("checkEditStopAtFirst.Properties.Appearance.Font")));
	    checkEditStopAtFirst.Properties.Appearance.Options.UseFont = true;
	    checkEditStopAtFirst.Properties.Caption = componentResourceManager.GetString("checkEditStopAtFirst.Properties.Caption");
	    checkEditStopAtFirst.CheckedChanged += this.checkEditStopAtFirst_CheckedChanged;
	    // 
	    // label7
	    // 
	    label7.Appearance.Font = ((System.Drawing.Font) (componentResourceManager.GetObject("label7.Appearance.Font")));
	    componentResourceManager.ApplyResources(label7, "label7");
	    label7.Name = "label7";
	    // 
	    // trackBarPriceQuality
	    // 
	    componentResourceManager.ApplyResources(trackBarPriceQuality, "trackBarPriceQuality");
	    trackBarPriceQuality.LargeChange = 1;
	    trackBarPriceQuality.Name = "trackBarPriceQuality";
	    trackBarPriceQuality.Value = 5;
	    // 
	    // buttonStartBatch
	    // 
	    componentResourceManager.ApplyResources(buttonStartBatch, "buttonStartBatch");
	    buttonStartBatch.Appearance.Font = ((System.Drawing.Font) (componentResourceManager.GetObject("buttonStartBatch.Appearance.Font")));
	    buttonStartBatch.Appearance.Options.UseFont = true;
	    buttonStartBatch.Name = "buttonStartBatch";
	    buttonStartBatch.Click += this.buttonStartBatch_Click;
	    // 
	    // groupBoxBatchControl
	    // 
	    componentResourceManager.ApplyResources(groupBoxBatchControl, "groupBoxBatchControl");
	    groupBoxBatchControl.Controls.Add(radioGroupNaming);
	    groupBoxBatchControl.Controls.Add(timeEditDelayTime);
	    groupBoxBatchControl.Controls.Add(buttonEditLogFile);
	    groupBoxBatchControl.Controls.Add(labelLogfile);
	    groupBoxBatchControl.Controls.Add(checkEditDelayStart);
	    groupBoxBatchControl.Controls.Add(comboBoxEditNaming);
	    groupBoxBatchControl.Controls.Add(label6);
	    groupBoxBatchControl.Controls.Add(buttonEditOutputFolder);
	    groupBoxBatchControl.Controls.Add(label5);
	    groupBoxBatchControl.Name = "groupBoxBatchControl";
	    // 
	    // radioGroupNaming
	    // 
	    componentResourceManager.ApplyResources(radioGroupNaming, "radioGroupNaming");
	    radioGroupNaming.Name = "radioGroupNaming";
	    radioGroupNaming.Properties.Appearance.Font = ((System.Drawing.Font) (componentResourceManager.GetObject("radioGroupNaming.Properties.Appearance.Font")));
	    radioGroupNaming.Properties.Appearance.Options.UseFont = true;
	    radioGroupNaming.Properties.BorderStyle = BorderStyles.NoBorder;
	    radioGroupNaming.Properties.Columns = 4;
	    radioGroupNaming.Properties.Items.AddRange(new RadioGroupItem[]
	    {
		    new RadioGroupItem(componentResourceManager.GetObject("radioGroupNaming.Properties.Items"), componentResourceManager.GetString("radioGroupNaming.Properties.Items1")),
		    new RadioGroupItem(componentResourceManager.GetObject("radioGroupNaming.Properties.Items2"), componentResourceManager.GetString("radioGroupNaming.Properties.Items3")),
		    new RadioGroupItem(componentResourceManager.GetObject("radioGroupNaming.Properties.Items4"), componentResourceManager.GetString("radioGroupNaming.Properties.Items5")),
		    new RadioGroupItem(componentResourceManager.GetObject("radioGroupNaming.Properties.Items6"), componentResourceManager.GetString("radioGroupNaming.Properties.Items7"))
	    });
	    radioGroupNaming.SelectedIndexChanged += this.radioGroupNaming_SelectedIndexChanged;
	    // 
	    // timeEditDelayTime
	    // 
	    componentResourceManager.ApplyResources(timeEditDelayTime, "timeEditDelayTime");
	    timeEditDelayTime.Name = "timeEditDelayTime";
	    timeEditDelayTime.Properties.Appearance.Font = ((System.Drawing.Font) (componentResourceManager.GetObject("timeEditDelayTime.Properties.Appearance.Font")));
	    timeEditDelayTime.Properties.Appearance.Options.UseFont = true;
	    timeEditDelayTime.Properties.Buttons.AddRange(new EditorButton[]
	    {
		    new EditorButton()
	    });
	    // 
	    // buttonEditLogFile
	    // 
	    componentResourceManager.ApplyResources(buttonEditLogFile, "buttonEditLogFile");
	    buttonEditLogFile.Name = "buttonEditLogFile";
	    buttonEditLogFile.Properties.Appearance.Font = ((System.Drawing.Font) (componentResourceManager.GetObject("buttonEditLogFile.Properties.Appearance.Font")));
	    buttonEditLogFile.Properties.Appearance.Options.UseFont = true;
	    buttonEditLogFile.Properties.Buttons.AddRange(new EditorButton[]
	    {
		    new EditorButton()
	    });
	    buttonEditLogFile.ButtonClick += this.buttonEditLogFile_ButtonClick;
	    // 
	    // labelLogfile
	    // 
	    labelLogfile.Appearance.Font = ((System.Drawing.Font) (componentResourceManager.GetObject("labelLogfile.Appearance.Font")));
	    componentResourceManager.ApplyResources(labelLogfile, "labelLogfile");
	    labelLogfile.Name = "labelLogfile";
	    // 
	    // checkEditDelayStart
	    // 
	    componentResourceManager.ApplyResources(checkEditDelayStart, "checkEditDelayStart");
	    checkEditDelayStart.Name = "checkEditDelayStart";
	    checkEditDelayStart.Properties.Appearance.Font = ((System.Drawing.Font) (componentResourceManager.GetObject("checkEditDelayStart.Properties.Appearance.Font")));
	    checkEditDelayStart.Properties.Appearance.Options.UseFont = true;
	    checkEditDelayStart.Properties.Caption = componentResourceManager.GetString("checkEditDelayStart.Properties.Caption");
	    checkEditDelayStart.CheckedChanged += this.checkEditDelayStart_CheckedChanged;
	    // 
	    // comboBoxEditNaming
	    // 
	    componentResourceManager.ApplyResources(comboBoxEditNaming, "comboBoxEditNaming");
	    comboBoxEditNaming.Name = "comboBoxEditNaming";
	    comboBoxEditNaming.Properties.Appearance.Font = ((System.Drawing.Font) (componentResourceManager.GetObject("comboBoxEditNaming.Properties.Appearance.Font")));
	    comboBoxEditNaming.Properties.Appearance.Options.UseFont = true;
	    componentResourceManager.ApplyResources(serializableAppearanceObject3, "serializableAppearanceObject11");
	    serializableAppearanceObject3.Options.UseFont = true;
	    serializableAppearanceObject3.Options.UseTextOptions = true;
	    serializableAppearanceObject3.TextOptions.HAlignment = HorzAlignment.Center;
	    comboBoxEditNaming.Properties.Buttons.AddRange(new EditorButton[]
	    {
		    new EditorButton((ButtonPredefines) (componentResourceManager.GetObject("comboBoxEditNaming.Properties.Buttons"))),
		    new EditorButton((ButtonPredefines) (componentResourceManager.GetObject("comboBoxEditNaming.Properties.Buttons1")), componentResourceManager.GetString("comboBoxEditNaming.Properties.Buttons2"), (int) componentResourceManager.GetObject("comboBoxEditNaming.Properties.Buttons3"),
			    (bool) componentResourceManager.GetObject("comboBoxEditNaming.Properties.Buttons4"), (bool) componentResourceManager.GetObject("comboBoxEditNaming.Properties.Buttons5"), (bool) componentResourceManager.GetObject("comboBoxEditNaming.Properties.Buttons6"), (ImageLocation) (componentResourceManager.GetObject("comboBoxEditNaming.Properties.Buttons7")), (Image) (componentResourceManager.GetObject("comboBoxEditNaming.Properties.Buttons8")), new KeyShortcut(Keys.None), serializableAppearanceObject3,
			    componentResourceManager.GetString("comboBoxEditNaming.Properties.Buttons9"), componentResourceManager.GetObject("comboBoxEditNaming.Properties.Buttons10"), (SuperToolTip) (componentResourceManager.GetObject("comboBoxEditNaming.Properties.Buttons11")), (bool) componentResourceManager.GetObject("comboBoxEditNaming.Properties.Buttons12"))
	    });
	    comboBoxEditNaming.ButtonClick += this.comboBoxEditNaming_ButtonClick;
	    // 
	    // label6
	    // 
	    label6.Appearance.Font = ((System.Drawing.Font) (componentResourceManager.GetObject("label6.Appearance.Font")));
	    componentResourceManager.ApplyResources(label6, "label6");
	    label6.Name = "label6";
	    // 
	    // buttonEditOutputFolder
	    // 
	    componentResourceManager.ApplyResources(buttonEditOutputFolder, "buttonEditOutputFolder");
	    buttonEditOutputFolder.Name = "buttonEditOutputFolder";
	    buttonEditOutputFolder.Properties.Appearance.Font = ((System.Drawing.Font) (componentResourceManager.GetObject("buttonEditOutputFolder.Properties.Appearance.Font")));
	    buttonEditOutputFolder.Properties.Appearance.Options.UseFont = true;
	    buttonEditOutputFolder.Properties.Buttons.AddRange(new EditorButton[]
	    {
		    new EditorButton((ButtonPredefines) (componentResourceManager.GetObject("buttonEditOutputFolder.Properties.Buttons")), componentResourceManager.GetString("buttonEditOutputFolder.Properties.Buttons1"), (int) componentResourceManager.GetObject("buttonEditOutputFolder.Properties.Buttons2"),
			    (bool) componentResourceManager.GetObject("buttonEditOutputFolder.Properties.Buttons3"), (bool) componentResourceManager.GetObject("buttonEditOutputFolder.Properties.Buttons4"), (bool) componentResourceManager.GetObject("buttonEditOutputFolder.Properties.Buttons5"), (ImageLocation) (componentResourceManager.GetObject("buttonEditOutputFolder.Properties.Buttons6")), (Image) (componentResourceManager.GetObject("buttonEditOutputFolder.Properties.Buttons7")), new KeyShortcut(Keys.None), serializableAppearanceObject4,
			    componentResourceManager.GetString("buttonEditOutputFolder.Properties.Buttons8"), componentResourceManager.GetObject("buttonEditOutputFolder.Properties.Buttons9"), (SuperToolTip) (componentResourceManager.GetObject("buttonEditOutputFolder.Properties.Buttons10")), (bool) componentResourceManager.GetObject("buttonEditOutputFolder.Properties.Buttons11"))
	    });
	    buttonEditOutputFolder.Properties.ReadOnly = true;
	    buttonEditOutputFolder.ButtonClick += this.buttonEditOutputFolder_ButtonClick;
	    // 
	    // label5
	    // 
	    label5.Appearance.Font = ((System.Drawing.Font) (componentResourceManager.GetObject("label5.Appearance.Font")));
	    componentResourceManager.ApplyResources(label5, "label5");
	    label5.Name = "label5";
	    // 
	    // panelRoot
	    // 
	    panelRoot.Controls.Add(splitContainerControl);
	    componentResourceManager.ApplyResources(panelRoot, "panelRoot");
	    panelRoot.Name = "panelRoot";
	    // 
	    // errorProvider
	    // 
	    errorProvider.ContainerControl = this;
	    // 
	    // BatchCalculatorForm
	    // 
	    CancelButton = buttonCancel;
	    componentResourceManager.ApplyResources(this, "$this");
	    Controls.Add(panelRoot);
	    Name = "BatchCalculatorForm";
	    ShowInTaskbar = false;
	    ((ISupportInitialize) (splitContainerControl)).EndInit();
	    splitContainerControl.ResumeLayout(false);
	    ((ISupportInitialize) (radioGroupBatchMode.Properties)).EndInit();
	    ((ISupportInitialize) (panelControlScanPlacer)).EndInit();
	    panelControlScanPlacer.ResumeLayout(false);
	    ((ISupportInitialize) (groupControlLABScan)).EndInit();
	    groupControlLABScan.ResumeLayout(false);
	    groupControlLABScan.PerformLayout();
	    ((ISupportInitialize) (groupControl1)).EndInit();
	    groupControl1.ResumeLayout(false);
	    ((ISupportInitialize) (groupBox1)).EndInit();
	    groupBox1.ResumeLayout(false);
	    ((ISupportInitialize) (groupBox5)).EndInit();
	    groupBox5.ResumeLayout(false);
	    ((ISupportInitialize) (groupControlStandardsScan)).EndInit();
	    groupControlStandardsScan.ResumeLayout(false);
	    ((ISupportInitialize) (gridControlStandards)).EndInit();
	    ((ISupportInitialize) (gridViewStandards)).EndInit();
	    ((ISupportInitialize) (repositoryItemButtonRemoveStandard)).EndInit();
	    ((ISupportInitialize) (groupControlLCHScan)).EndInit();
	    groupControlLCHScan.ResumeLayout(false);
	    groupControlLCHScan.PerformLayout();
	    ((ISupportInitialize) (groupControl2)).EndInit();
	    groupControl2.ResumeLayout(false);
	    ((ISupportInitialize) (groupControl3)).EndInit();
	    groupControl3.ResumeLayout(false);
	    ((ISupportInitialize) (groupControl4)).EndInit();
	    groupControl4.ResumeLayout(false);
	    ((ISupportInitialize) (groupControlTemplates)).EndInit();
	    groupControlTemplates.ResumeLayout(false);
	    ((ISupportInitialize) (gridControlTemplates)).EndInit();
	    ((ISupportInitialize) (gridViewTemplates)).EndInit();
	    ((ISupportInitialize) (repositoryItemButtonEditRemove)).EndInit();
	    ((ISupportInitialize) (groupBox4)).EndInit();
	    groupBox4.ResumeLayout(false);
	    groupBox4.PerformLayout();
	    ((ISupportInitialize) (checkEditStopAtFirst.Properties)).EndInit();
	    ((ISupportInitialize) (trackBarPriceQuality)).EndInit();
	    ((ISupportInitialize) (groupBoxBatchControl)).EndInit();
	    groupBoxBatchControl.ResumeLayout(false);
	    groupBoxBatchControl.PerformLayout();
	    ((ISupportInitialize) (radioGroupNaming.Properties)).EndInit();
	    ((ISupportInitialize) (timeEditDelayTime.Properties)).EndInit();
	    ((ISupportInitialize) (buttonEditLogFile.Properties)).EndInit();
	    ((ISupportInitialize) (checkEditDelayStart.Properties)).EndInit();
	    ((ISupportInitialize) (comboBoxEditNaming.Properties)).EndInit();
	    ((ISupportInitialize) (buttonEditOutputFolder.Properties)).EndInit();
	    ((ISupportInitialize) (panelRoot)).EndInit();
	    panelRoot.ResumeLayout(false);
	    ((ISupportInitialize) (errorProvider)).EndInit();
	    ResumeLayout(false);
    }
}
