#nullable disable
using System;
using System.Windows.Forms;
using Selratia.Biz.Datasets;
using Selratia.Biz.Recipe;
using Selratia.DataBrowser.SelectionForms;

namespace Selratia.BatchCalculator;

/// <summary>
/// Links the batch calculator form to its BatchRecipeCalculator and to the list of templates and
/// standards the user puts together (TemplateList: tables Template and Standard). BatchCalculatorForm
/// must be set before any method here runs, because they all use it.
/// </summary>
public class BatchCalculatorController
{
    #region Constructors

    public BatchCalculatorController()
    {
        batchRecipeCalculator = new BatchRecipeCalculator();
        templateList = new TemplateListDS();
    }

    #endregion

    #region Data Members

    protected BatchRecipeCalculator batchRecipeCalculator;
    protected BatchCalculatorForm batchCalculatorForm;
    protected TemplateListDS templateList;

    #endregion

    #region Methods

    /// <summary>
    /// Adds the chosen templates to the end of the template list, with no limits set.
    /// </summary>
    public void ToTemplateSelection()
    {
        TemplateSelectionForm dlg = new TemplateSelectionForm();
        dlg.ShowDialog(batchCalculatorForm);
        if (dlg.DialogResult == DialogResult.OK && dlg.Template != null)
        {
            foreach (ResultDS.ResultRow row in dlg.Template.Result)
            {
                TemplateListDS.TemplateRow templateRow = templateList.Template.NewTemplateRow();
                templateRow.Template_OID = row.Result_OID;
                templateRow.Sequence = templateList.Template.Count + 1;
                templateRow.Name = row.Name;
                // The form reads DeltaELimit of every row; unset it is the calculator's own
                // default (NaN = no limit). The other limits stay null (= not set).
                templateRow.DeltaELimit = double.NaN;
                templateList.Template.AddTemplateRow(templateRow);
            }
            templateList.Template.AcceptChanges();
        }
        dlg.Dispose();
    }

    /// <summary>
    /// Adds the chosen standards to the standard list, one sample each.
    /// </summary>
    public void ToStandardSelection()
    {
        StandardSelectionForm dlg = new StandardSelectionForm();
        dlg.MultiSelect = true;
        if (dlg.ShowDialog(batchCalculatorForm) == DialogResult.OK && dlg.Standard != null)
        {
            foreach (SampleDS.SampleRow row in dlg.Standard.Sample)
            {
                AddStandardRow(row.ColorPreview, row.Name, row.Sample_OID, row.SampleType, 1);
            }
            templateList.Standard.AcceptChanges();
        }
        dlg.Dispose();
    }

    public void ToOutputFolderSelection()
    {
        FolderSelectionForm dlg = new FolderSelectionForm();
        dlg.FolderShouldBeEmpty = true;
        dlg.NotRootFolder = true;
        dlg.CtrlDataBrowser.RefreshAll();
        // Only an empty folder that is not the root is accepted, as for the batch updater.
        dlg.ShowDialog(batchCalculatorForm);
        if (dlg.DialogResult == DialogResult.OK)
        {
            batchCalculatorForm.buttonEditOutputFolder.Text = dlg.FolderPath;
            batchRecipeCalculator.RootFolderID = dlg.FolderGuid;
        }
        dlg.Dispose();
    }

    /// <summary>
    /// Numbers the templates 1..n in their present Sequence order, so the order has no gaps.
    /// </summary>
    public void RenumberTemplates()
    {
        int sequence = 1;
        foreach (TemplateListDS.TemplateRow row in templateList.Template.Select(null, "Sequence ASC"))
        {
            if (row.RowState != System.Data.DataRowState.Deleted)
            {
                row.Sequence = sequence++;
            }
        }
    }

    internal void ToBatchProgress()
    {
        // Every path ends either by starting the calculation or by calling
        // CalculationFinished_Callback.
        if (batchCalculatorForm.CollectData())
        {
            if (batchCalculatorForm.checkEditDelayStart.Checked)
            {
                WaitingForm dlg = new WaitingForm();
                DateTime future = batchCalculatorForm.timeEditDelayTime.Time;
                DateTime now = DateTime.Now;
                // Only the time of day is used, on today's date; a time more than an hour past
                // moves the run to tomorrow.
                future = new DateTime(now.Year, now.Month, now.Day, future.Hour, future.Minute, future.Second);
                if (future.AddHours(1.0).Ticks < now.Ticks)
                    future = future.AddDays(1.0);
                dlg.WaitUntil = future;
                dlg.FormClosed += WaitingForm_Closed;
                dlg.ShowForm(batchCalculatorForm);
            }
            else
            {
                StartCalculation();
            }
        }
        else
        {
            batchCalculatorForm.CalculationFinished_Callback();
        }
    }

    private void WaitingForm_Closed(object sender, EventArgs eventArgs)
    {
        if (((WaitingForm)sender).DialogResult == DialogResult.OK)
            StartCalculation();
        else
            batchCalculatorForm.CalculationFinished_Callback();
    }

    private void StartCalculation()
    {
        BatchProgressForm dlg = new BatchProgressForm { BatchCalculatorController = this };
        dlg.Show(batchCalculatorForm);
        // Closing the progress window reports the run as finished; the calculation runs
        // asynchronously.
        dlg.FormClosed += BatchProgressForm_OnClosed;
        batchRecipeCalculator.AsynchronCalculation();
    }

    private void BatchProgressForm_OnClosed(object sender, EventArgs e)
    {
        batchCalculatorForm.CalculationFinished_Callback();
    }

    /// <summary>
    /// Replaces the standard list by the standards the last run found no recipe for, so a next run
    /// can take them up.
    /// </summary>
    public void UpdateStandardList()
    {
        templateList.Standard.Clear();
        if (batchRecipeCalculator.NotMatchedStandards != null)
        {
            foreach (BatchRecipeCalculator.NotMatchedStandard standard in batchRecipeCalculator.NotMatchedStandards)
            {
                AddStandardRow(standard.ColorPreview, standard.Name, standard.Oid, standard.SampleType, 1);
            }
        }
        templateList.Standard.AcceptChanges();
    }

    private void AddStandardRow(string colorPreview, string name, Guid oid, int type, int numberOfSamples)
    {
        templateList.Standard.AddStandardRow(templateList.Standard.Count + 1, colorPreview, name, oid, type,
                                             numberOfSamples, string.Empty);
    }

    /// <summary>
    /// True when the last run left standards without a matching recipe.
    /// </summary>
    public bool HasNotMatchedStandards
    {
        get { return batchRecipeCalculator.NotMatchedStandards != null && batchRecipeCalculator.NotMatchedStandards.Count > 0; }
    }

    /// <summary>
    /// True when the run scans a Lab or LCh range instead of given standards.
    /// </summary>
    public bool IsLabOrLChScan
    {
        get { return batchRecipeCalculator.LABRange != null || batchRecipeCalculator.LCHRange != null; }
    }

    public BatchRecipeCalculator BatchRecipeCalculator
    {
        get { return batchRecipeCalculator; }
        set { batchRecipeCalculator = value; }
    }

    public BatchCalculatorForm BatchCalculatorForm
    {
        get { return batchCalculatorForm; }
        set { batchCalculatorForm = value; }
    }

    public TemplateListDS TemplateList
    {
        get { return templateList; }
        set { templateList = value; }
    }

    #endregion
}
