/*
 * Connects the batch update form to the recipe updater. Each output-folder picker shows a folder
 * dialog and, on OK, writes the chosen path into a form button's text and the folder id into the
 * updater; the matching clear method resets both. The flag setters pass checkbox values straight
 * to the updater. ToBatchProgress validates the form, optionally waits until a chosen time of day,
 * then opens a progress form and calls the updater's AsynchronCalculation. Paths that skip the
 * run, and the closing of the progress form, end in the form's CalculationFinished_Callback.
 * BatchUpdateForm must be set before any method that touches the form is called.
 */
#nullable disable
using System;
using System.Windows.Forms;
using Selratia.BusinessLayer;
using Selratia.DataBrowser.SelectionForms;

namespace Selratia.BatchCalculator;

public class BatchUpdaterController
{
    #region Constructors

    /// <summary>
    /// Only the updater is created here; the form is assigned later through the BatchUpdateForm
    /// property.
    /// </summary>
    public BatchUpdaterController() {  batchRecipeUpdater = new BatchRecipeUpdater();  }

    #endregion

    #region Data Members

    protected BatchRecipeUpdater batchRecipeUpdater;
    /// <summary>
    /// Null until the property setter runs, and every folder, progress and recipe method
    /// dereferences it.
    /// </summary>
    protected BatchUpdateForm batchUpdateForm;

    #endregion

    #region Methods

    public void ToObsoleteOutputFolderSelection()
    {
      FolderSelectionForm dlg = new FolderSelectionForm();
      // The dialog only accepts an empty folder that is not the root.
      dlg.FolderShouldBeEmpty = true;
      dlg.NotRootFolder = true;
      dlg.CtrlDataBrowser.RefreshAll();
      dlg.ShowDialog(batchUpdateForm);
      // On cancel the earlier path and id stay as they were.
      if (dlg.DialogResult == DialogResult.OK)
      {
        batchUpdateForm.buttonEditObsoleteFolder.Text = dlg.FolderPath;
        batchRecipeUpdater.ObsoleteRecipesRootId = dlg.FolderGuid;
      }
      // A form shown with ShowDialog is not disposed when it closes, so it is released here.
      dlg.Dispose();
    }

    public void ClearObsoleteOutputFolder()
    {
      batchUpdateForm.buttonEditObsoleteFolder.Text = "<None>";
      // Resets the id to its type's default, to go with the <None> label.
      batchRecipeUpdater.ObsoleteRecipesRootId = default;
    }

    public void ToUpdatedOutputFolderSelection()
    {
      FolderSelectionForm dlg = new FolderSelectionForm();
      dlg.FolderShouldBeEmpty = true;
      dlg.NotRootFolder = true;
      dlg.CtrlDataBrowser.RefreshAll();
      dlg.ShowDialog(batchUpdateForm);
      if (dlg.DialogResult == DialogResult.OK)
      {
        batchUpdateForm.buttonEditUpdatedFolder.Text = dlg.FolderPath;
        batchRecipeUpdater.UpdatedRecipesRootId = dlg.FolderGuid;
      }
      dlg.Dispose();
    }

    public void ClearUpdatedOutputFolder()
    {
      batchUpdateForm.buttonEditUpdatedFolder.Text = "<None>";
      batchRecipeUpdater.UpdatedRecipesRootId = default;
    }

    public void ToUnchangedOutputFolderSelection()
    {
      FolderSelectionForm dlg = new FolderSelectionForm();
      dlg.FolderShouldBeEmpty = true;
      dlg.NotRootFolder = true;
      dlg.CtrlDataBrowser.RefreshAll();
      dlg.ShowDialog(batchUpdateForm);
      if (dlg.DialogResult == DialogResult.OK)
      {
        batchUpdateForm.buttonEditUnchangedFolder.Text = dlg.FolderPath;
        batchRecipeUpdater.UnchangedRecipesRootId = dlg.FolderGuid;
      }
      dlg.Dispose();
    }

    public void ClearUnchangedOutputFolder()
    {
      batchUpdateForm.buttonEditUnchangedFolder.Text = "<None>";
      batchRecipeUpdater.UnchangedRecipesRootId = default;
    }

    public void SetApplyColorantSetChanges(bool yesorno) { batchRecipeUpdater.ApplyColorantsetChanges = yesorno; }

    public void SetUpdateExistingRecipes(bool yesorno) { batchRecipeUpdater.UpdateExistingRecipes = yesorno; }

    public void SetKeepPigmentLoadFromInitialRecipeFixed(bool yesOrNo) { batchRecipeUpdater.KeepPigmentLoadFromInitialRecipeFixed = yesOrNo; }

    internal void ToBatchProgress()
    {
      // A failed CollectData still calls the callback, so the form learns the run ended without a
      // calculation.
      if (batchUpdateForm.CollectData())
      {
        if (batchUpdateForm.checkEditDelayStart.Checked)
        {
          WaitingForm dlg = new WaitingForm();
          DateTime future = batchUpdateForm.timeEditDelayTime.Time;
          DateTime now = DateTime.Now;
          // Only the time of day from the editor is used; the date is always today.
          future = new DateTime(now.Year, now.Month, now.Day, future.Hour, future.Minute, future.Second);
          // A time more than an hour in the past moves to tomorrow: at 14:00 a chosen 12:30 gives
          // 13:30 < 14:00, so it becomes tomorrow 12:30; a chosen 13:30 gives 14:30, so it stays
          // today although already past.
          if (future.AddHours(1.0).Ticks < now.Ticks)
            future = future.AddDays(1.0);
          dlg.WaitUntil = future;
          // The run continues in WaitingForm_Closed, so the handler must be attached before the
          // form is shown.
          dlg.FormClosed += WaitingForm_Closed;
          dlg.ShowForm(batchUpdateForm);
        }
        else{ StartCalculation();}
      }
      else{batchUpdateForm.CalculationFinished_Callback();}
    }

    private void WaitingForm_Closed(object sender, EventArgs eventArgs)
    {
      // Only an OK result starts the calculation; any other result reports the run as finished.
      if (((WaitingForm)sender).DialogResult == DialogResult.OK)
        StartCalculation();
      else
        batchUpdateForm.CalculationFinished_Callback();
    }

    private void StartCalculation()
    {
      // The progress form gets a back-reference to this controller.
      UpdateProgressForm dlg = new UpdateProgressForm { BatchUpdaterController = this };
      dlg.Show(batchUpdateForm);
      // Closing the progress form is what reports completion to the batch form.
      dlg.FormClosed += UpdateProgressForm_OnClosed;
      batchRecipeUpdater.AsynchronCalculation();
    }

    private void UpdateProgressForm_OnClosed(object sender, EventArgs e) { batchUpdateForm.CalculationFinished_Callback(); }

    public void ToRecipeSelection()
    {
      RecipeSelectionForm frm = new RecipeSelectionForm();
      frm.MultiSelect = true;
      if (frm.ShowDialog(batchUpdateForm) == DialogResult.OK)
      {
        // A selected folder adds one row for the whole folder and its subfolders; otherwise each
        // picked recipe adds its own row.
        if (frm.FolderRow != null)
        {
          Selratia.Biz.Datasets.ResultDS recDs = BusinessLayer.Results.GetResultsByFoldersAndSubfolders(frm.FolderRow.Folder_OID);
          string csets = string.Empty;
          foreach (Selratia.Biz.Datasets.ResultDS.ResultRow rw in recDs.Result)
          {
            if (!csets.Contains(rw.ColorantsetName))
              csets += rw.ColorantsetName + ", ";
          }

          // Drops the trailing ", " separator, e.g. "Alpha, Beta, " becomes "Alpha, Beta".
          if (!string.IsNullOrEmpty(csets) && csets.Length >= 2)
            csets = csets.Remove(csets.Length - 2, 2);

          // Row numbers continue from the current count; folder rows store the positive result
          // folder type and the recipe count.
          BatchRecipeUpdater.TemplateListDS.Standard.AddStandardRow(BatchRecipeUpdater.TemplateListDS.Standard.Count + 1,
                                                                    "Recipes",
                                                                    frm.FolderRow.Name,
                                                                    frm.FolderRow.Folder_OID,
                                                                    (int)Selratia.Domain.Constants.FolderType.Result,
                                                                    recDs.Result.Count,
                                                                    csets);
        }
        else
          foreach (Selratia.Biz.Datasets.ResultDS.ResultRow rw in frm.Recipes.Result)
            BatchRecipeUpdater.TemplateListDS.Standard.AddStandardRow(BatchRecipeUpdater.TemplateListDS.Standard.Count + 1,
                                                                      rw.ColorPreview,
                                                                      rw.Name,
                                                                      rw.Result_OID,
                                                                      -(int)Selratia.Domain.Constants.FolderType.Result,
                                                                      1,
                                                                      rw.ColorantsetName);
        // Marks the added rows as unchanged in the dataset.
        BatchRecipeUpdater.TemplateListDS.Standard.AcceptChanges();
      }
      frm.Dispose();
    }

    /// <summary>
    /// Replacing the updater redirects every later folder id and flag setter to the new instance.
    /// </summary>
    public BatchRecipeUpdater BatchRecipeUpdater
    {
      get { return batchRecipeUpdater; }
      set { batchRecipeUpdater = value; }
    }

    public BatchUpdateForm BatchUpdateForm
    {
      get { return batchUpdateForm; }

      set { batchUpdateForm = value; }
    }

    #endregion
}
