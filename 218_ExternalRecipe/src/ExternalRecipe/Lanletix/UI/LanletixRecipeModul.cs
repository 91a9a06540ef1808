/*
 * Shows task rows from a data model bound to the grid and lets the user edit, send, finish or
 * print the recipe behind the focused row. Every load first calls
 * adapter.ReadFLogicFileAndAddContentToDbCache and then asks the model to retrieve all rows or
 * search by the text field. The model raises StartUpdate and EndUpdate around its work to switch
 * the wait cursor. lastUserAction records which kind of load ran last, so entering the form,
 * sending or finishing repeats that same load.
 */
using Selratia.Biz.Interfaces;
using Selratia.BusinessObject;
using Selratia.Controls;
using Selratia.Controls.UI;
using Selratia.DataLayer;
using Selratia.DataLayer.SharedBlob;
using Selratia.Images;
using Selratia.Reporting;
using ExternalRecipe.Lanletix.Adapter;
using ExternalRecipe.Lanletix.Biz;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Views.Base;
using Selratia.Ui.Message.Windows;
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraGrid.Columns;
using Selratia.Domain;
using Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob;

namespace ExternalRecipe.Lanletix.UI
{
    public partial class LanletixRecipeModul : RootForm2
    {
        #region Private Members

        private readonly LanletixColibriFLogicAdapter adapter;
        private readonly IMainController mainController;
        private readonly ExternalRecipeLanletixConfiguration configuration;
        /// <summary>
        /// Its LanletixRecipes list is the grid's data source, and GetSelectedLanletixRecipeObject
        /// indexes into this same list.
        /// </summary>
        private readonly LanletixDataModel model;
        private readonly IReportViewer reportViewer;

        #endregion

        #region Ctor

        /// <summary>
        /// reportViewer is null-checked; mainController is stored as given. The model is built with
        /// the adapter's LanletixModulUser, and the cache is filled once here before any load is
        /// requested.
        /// </summary>
        public LanletixRecipeModul(IMainController mainController, LanletixColibriFLogicAdapter fLogicAdapter, IReportViewer reportViewer)
        {
            this.mainController = mainController;
            this.reportViewer = reportViewer ?? throw new ArgumentNullException(nameof(reportViewer));

            this.InitializeComponent();

            Icon = ImageLoader.Instance.GetColibriMainWindowIcon();
            IconOptions.ShowIcon = false;

            configuration = ExternalRecipeLanletixConfiguration.CreateInstance();

            adapter = fLogicAdapter;
            model = new LanletixDataModel(adapter.LanletixModulUser);
            gridControlTasks.DataSource = model.LanletixRecipes;
            model.StartUpdate += this.DataUpdateStarted;
            model.EndUpdate += this.DataUpdateEnded;

            adapter.ReadFLogicFileAndAddContentToDbCache();

        }

        #endregion

         #region Model events
                 
        /// <summary>
        /// Runs when the model finishes a load. If the load failed, it shows the message and stack
        /// trace and then closes the form.
        /// </summary>
        private void DataUpdateEnded(object sender, RecipeDataRetrieveWorkerEventArgs e)
         {
             this.Cursor = Cursors.Default;
             if (e.Exception != null)
             {
                 MessageBoxHelper.Instance.Error(e.Exception.Message + "\n\n" + e.Exception.StackTrace);
                 this.Close();
             }
         }

         private void DataUpdateStarted(object sender, EventArgs e)
         {
             this.Cursor = Cursors.WaitCursor;
         }

         #endregion

         #region User events


         /// <summary>
         /// Tells LanletixRecipeModul_Enter whether to repeat a full retrieve or a search.
         /// </summary>
         private enum LastUserAction
         {
             Retrieve,
             Search,
         }

         /// <summary>
         /// Initial requests set an amount and start a new calculation; other requests open a
         /// correction, unless they still have to be sent first.
         /// </summary>
         private void repositoryItemButtonEditTask_Click(object sender, EventArgs e)
         {

             var lanletixRecipeDataObject = GetSelectedLanletixRecipeObject();
             if (lanletixRecipeDataObject == null) return;

             if (lanletixRecipeDataObject.IsInitialRequest)
             { 
                  double sollGesamtMenge = 0;
                  // The amount is parsed with the invariant culture. If parsing fails, the method
                  // ends without opening any dialog or calculation.
                  if ( double.TryParse(
                        lanletixRecipeDataObject.SollGesamtMenge,
                      System.Globalization.NumberStyles.Any,
                    System.Globalization.CultureInfo.InvariantCulture, out sollGesamtMenge)
                      ){
                     // The product is a double, so no integer truncation occurs. For example, 200
                     // × 5 / 100 gives a delta of 10.
                     double deltaFormulationAmount = ( sollGesamtMenge * configuration.RecipeDefaultStepPercentageAsInt / 100 );
                                          
                     LanletixEditFormulationAmount dialog = new LanletixEditFormulationAmount(sollGesamtMenge, 0.0,deltaFormulationAmount );
                     DialogResult result;
                     // The dialog is shown again until it returns OK, so the code only continues
                     // with a confirmed amount.
                     do
                     {
                         result = dialog.ShowDialog();
                     } while (DialogResult.OK != result);

                     // The amount is written into the stored result before the calculation opens,
                     // so the calculation reads the new value.
                     UpdateTheFormulationAmount(lanletixRecipeDataObject.RecipeOid, dialog.DeltaFormulationAmount );
                                          
                       this.mainController.ToNewRecipeCalculation(lanletixRecipeDataObject.RecipeOid);
                      return;
                  }
             }
             else
             {
                 if (lanletixRecipeDataObject.RecipeHasToBeSentFirst)
                 {
                     MessageBoxHelper.Instance.Warning("RECIPE_HAS_TO_BE_SENT_FIRST");
                         return;
                 }

                 this.mainController.ToCorrectRecipeWithLoading(lanletixRecipeDataObject.RecipeOid, this.adapter);
             }
        }

         /// <summary>
         /// Writes the chosen amount into the first result row for templateOid and saves it. If no
         /// result row exists, nothing is changed.
         /// </summary>
         private void UpdateTheFormulationAmount(Guid templateOid, double deltaFormulationAmount)
         {
         
             Cursor.Current = Cursors.WaitCursor;
             Selratia.Biz.Datasets.ResultDS results = Selratia.BusinessLayer.Results.GetResult (templateOid);
             if (results != null && results.Result.Count > 0)
             {
                 Selratia.Biz.Datasets.ResultDS.ResultRow result = results.Result[0];
                 // Also stores the amount as a culture-invariant string in a custom property,
                 // alongside the formulation parameters.
                 LanletixColibriFLogicAdapter.WriteDosierMengeToCustomProp(result, NumberFormatHelper.GetCultureInvariantFormattedString(deltaFormulationAmount));
             
                 // The blob is loaded first so that result.FormulationParameters holds data before
                 // it is wrapped and edited.
                 InplaceBlobber.Instance.LoadBlob(result, BlobType.ResultFormulationParameters);
                 Selratia.Biz.Temporary.FormulationParametersBO formulationParametersBO = new Selratia.Biz.Temporary.FormulationParametersBO(result.FormulationParameters);
                 // Only the first formulation parameter is changed, and its weight and volume both
                 // receive the same amount.
                 formulationParametersBO.FormulationParameter[0].Weight = deltaFormulationAmount;
                 formulationParametersBO.FormulationParameter[0].Volume = deltaFormulationAmount;
                 result.FormulationParameters = formulationParametersBO.GetCompressedData();
                 
                 Selratia.BusinessLayer.Results.SaveResults(results);
             }
             Cursor.Current = Cursors.Default;
         }

         /// <summary>
         /// A preview opens only when the last recipe sequence has a standard sample; otherwise an
         /// error message is shown.
         /// </summary>
         private void repositoryItemButtonPrintTask_Click(object sender, EventArgs e)
         {
             var lanletixRecipeDataObject = GetSelectedLanletixRecipeObject();
             if (lanletixRecipeDataObject == null) return;

             RecipeImpl selectedRecipe = RecipeImpl.Load(lanletixRecipeDataObject.RecipeOid);
             if (selectedRecipe.LastRecipeSequence.StandardSample != null)
             {
                 reportViewer.ShowPreview(selectedRecipe);
                 return;
             }

             MessageBoxHelper.Instance.Error("NO_RECIPE_HAS_BEEN_CALCULATED_FOR_THIS_REQUEST");
        }

        /// <summary>
        /// Sending and finishing both call the same adapter method and differ only in its boolean
        /// argument. Afterwards the list is reloaded by reusing the Enter handler.
        /// </summary>
        private void repositoryItemButtonSendTask_Click(object sender, EventArgs e)
        {
            var lanletixRecipeDataObject = GetSelectedLanletixRecipeObject();
            if (lanletixRecipeDataObject == null) return;

            if (MessageBoxHelper.Instance.YesNoQuestion("DO_YOU_WANT_TO_SEND") != DialogResult.Yes) return;

            this.adapter.SendRecipeToProductionAndDeleteRequest(lanletixRecipeDataObject.RecipeOid, false);

            LanletixRecipeModul_Enter(null, null);
        }
                  
        private void repositoryItemButtonFinishTask_Click(object sender, EventArgs e)
        {
            var lanletixRecipeDataObject = GetSelectedLanletixRecipeObject();
            if (lanletixRecipeDataObject == null) return;

            if (MessageBoxHelper.Instance.YesNoQuestion("DO_YOU_WANT_TO_FINISH") != DialogResult.Yes) return;

            this.adapter.SendRecipeToProductionAndDeleteRequest(lanletixRecipeDataObject.RecipeOid, true);

            LanletixRecipeModul_Enter(null, null);
        }

        /// <summary>
        /// Stops any model load that is still running once the form has closed.
        /// </summary>
        private void LanletixRecipeModul_FormClosed(object sender, FormClosedEventArgs e)
        {
            model.CancelAllRunningOperations();
        }

        /// <summary>
        /// The action is recorded before loading so that later refreshes repeat a full retrieve.
        /// </summary>
        private void simpleButtonRetrieveTasks_Click(object sender, EventArgs e)
        {
            lastUserAction = LastUserAction.Retrieve;

            adapter.ReadFLogicFileAndAddContentToDbCache();

            model.RetrieveRecipesFromDb();
        }

        /// <summary>
        /// Records a search so that later refreshes search again with the current text-field
        /// content.
        /// </summary>
        private void simpleButtonLoadSpecificTask_Click(object sender, EventArgs e)
        {
            lastUserAction = LastUserAction.Search;

           
            adapter.ReadFLogicFileAndAddContentToDbCache();

            model.SearchRecipesFromDb(textEditSpecificTask.Text);
        }



        #endregion
        #region Helper Methods

        /// <summary>
        /// Maps the focused grid row handle to an index in the model list and returns null when
        /// that index is out of range. For example, with 3 rows an index of 3 fails the check 3 − 1
        /// &lt; 3, and a negative index also returns null.
        /// </summary>
        private LanletixRecipeDataObject GetSelectedLanletixRecipeObject()
        {
            int selectedIndex = gridViewTasks.GetDataSourceRowIndex(gridViewTasks.FocusedRowHandle);
            if (selectedIndex < 0 || model.LanletixRecipes.Count - 1 < selectedIndex) return null;

            return model.LanletixRecipes[selectedIndex];
        }

        /// <summary>
        /// Until a button is clicked, this holds the enum's default value, Retrieve, so the first
        /// Enter performs a full retrieve.
        /// </summary>
        private LastUserAction lastUserAction;

        /// <summary>
        /// Also called directly, with null arguments, after a send or finish. It re-reads the file
        /// into the cache before repeating the last load.
        /// </summary>
        private void LanletixRecipeModul_Enter(object sender, EventArgs e)
        {
            adapter.ReadFLogicFileAndAddContentToDbCache();
            
            if (LastUserAction.Retrieve == lastUserAction ) model.RetrieveRecipesFromDb();
            else model.SearchRecipesFromDb(textEditSpecificTask.Text);
        }
     
        #endregion
    }
}
