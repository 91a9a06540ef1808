/*
 * Shows the live progress of a batch recipe calculation driven by a BatchCalculatorController.
 * Assigning the controller subscribes the form to the calculator's RecipeCalculated and
 * RecipeCalculationFinished events, and resets the counters, grid data set and timer. Both events
 * are routed onto the UI thread before they touch controls: each result adds a grid row, updates
 * the counters and re-estimates the remaining time. Pause and resume acquire and release the
 * calculator's SuspendMutex from the UI thread. The runningState field decides whether closing
 * needs confirmation and cancellation.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using C5.Windows.Utils;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Biz.Datasets;
using Selratia.Biz.Recipe;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Images;
using Selratia.Localization.Abstractions;
using Selratia.Permissions;
using Selratia.Ui.Message.Windows;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Base;

namespace Selratia.BatchCalculator
{
   public partial class BatchProgressForm : Selratia.Controls.UI.RootForm2
   {
      BatchCalculatorController batchCalculatorController;
      /// <summary>
      /// Starts at the calculator's TotalRecipeCount and drops by one per result, so it stays above
      /// zero at the end only if fewer results arrived than expected.
      /// </summary>
      int samplesRemaining;
      int totalNumberSamples;
      int samplesProcessed;
      int recipesGenerated;
      BatchProgressDS batchProgressDs;
      /// <summary>
      /// DateTime ticks captured in Init; elapsed and remaining times are measured from here.
      /// </summary>
      private long timeAtLoopStart;
      /// <summary>
      /// Run after Init, Pause or Run through the pause button, Stop only once the finished event
      /// has been handled.
      /// </summary>
      RunningState runningState;
      /// <summary>
      /// The delegate instances are kept so RemoveHandlers can unsubscribe exactly what Init
      /// subscribed.
      /// </summary>
      BatchRecipeCalculator.RecipeCalculatedEventHandler onRecipeCalculatedHandler;
      EventHandler onRecipeCalculationFinishedHandler;

      enum RunningState
      {
         Stop,
         Run,
         Pause
      }

      public BatchProgressForm()
      {
         InitializeComponent();
         this.Icon = ImageLoader.Instance.GetBatchCalculationIcon();
      }

      /// <summary>
      /// Returns true at once when stopped. Otherwise it asks the user, and a yes requests
      /// cancellation but leaves runningState unchanged, so the form is not yet in Stop when this
      /// returns.
      /// </summary>
      bool ReallyClose()
      {
         bool reallyClose = true; 
         if (runningState != RunningState.Stop)
         {
            if(MessageBoxHelper.Instance.YesNoQuestion("CANCEL_CALCULATION") !=  DialogResult.Yes)
            {
               reallyClose = false;
            }
            else
            {
               if (batchCalculatorController.BatchRecipeCalculator.AsynchBackgroundWorker != null) {
                   // Only requests cancellation; the worker may still be running after the 200 ms
                   // pause on the UI thread.
                   batchCalculatorController.BatchRecipeCalculator.AsynchBackgroundWorker.CancelAsync();
                   System.Threading.Thread.Sleep(200);
               }
               // The mutex was taken on this UI thread by the pause click and must be released by
               // the same thread. Any exception from the release is swallowed so closing can go
               // on, and the pause button is disabled so a later click cannot release it again.
               if (runningState == RunningState.Pause)
               {
                  try
                  {
                     batchCalculatorController.BatchRecipeCalculator.SuspendMutex.ReleaseMutex();
                  }
                  catch
                  {
                  }
                  simpleButtonPauseResume.Enabled = false;
               }
            }
         }
         return reallyClose;
      }

      void simpleButtonCancel_Click(object sender, EventArgs e)
      {
         if (ReallyClose())
         {
            // After a confirmed cancel while running, the form stays open; the finished event
            // later sets Stop and relabels this button Close, and a second click then closes.
            if (runningState == RunningState.Stop)
            {
               RemoveHandlers();
               this.Close();
            }
         }
      }

      void BatchProgressForm_Closing(object sender, CancelEventArgs cancelEventArgs)
      {
         if (!ReallyClose())
         {
            // Vetoing the close keeps the calculation and its subscriptions alive.
            cancelEventArgs.Cancel = true;
         }
         else
         {
            RemoveHandlers();
         }
      }

      void simpleButtonPauseResume_Click(object sender, EventArgs e)
      {
         if(runningState != RunningState.Stop)
         {
            if(runningState == RunningState.Run)
            {
               runningState = RunningState.Pause;
               simpleButtonPauseResume.Text = LiteralsResx.RESUME;
               this.Cursor = Cursors.Default;
               // WaitOne blocks the UI thread until the mutex is free. The mutex then stays owned
               // by this thread until the resume click or ReallyClose releases it.
               batchCalculatorController.BatchRecipeCalculator.SuspendMutex.WaitOne();
            }
            else // resume
            {
               runningState = RunningState.Run;
               simpleButtonPauseResume.Text = LiteralsResx.PAUSE;
               batchCalculatorController.BatchRecipeCalculator.SuspendMutex.ReleaseMutex();
               this.Cursor = Cursors.WaitCursor; 
               simpleButtonCancel.Cursor = Cursors.Default;
            }
         }
      }

      [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
      public BatchCalculatorController BatchCalculatorController
      {
         get
         {
            return batchCalculatorController;
         }
         set
         {
            // Reassigning the same controller does nothing. A different one is first unsubscribed
            // from the old calculator. Init dereferences the new value, so it must not be null.
            if (batchCalculatorController != value)
            {
               RemoveHandlers();
               batchCalculatorController = value;
               Init();
            }
         }
      }

      void RemoveHandlers()
      {
         if (batchCalculatorController != null)
         {
            if (onRecipeCalculatedHandler != null)
            {
               batchCalculatorController.BatchRecipeCalculator.RecipeCalculated -= onRecipeCalculatedHandler;
               onRecipeCalculatedHandler = null;
            }
            if (onRecipeCalculationFinishedHandler != null)
            {
               batchCalculatorController.BatchRecipeCalculator.RecipeCalculationFinished -= onRecipeCalculationFinishedHandler;
               onRecipeCalculationFinishedHandler = null;
            }
         }
      }

      void Init()
      {
         onRecipeCalculatedHandler = new BatchRecipeCalculator.RecipeCalculatedEventHandler(OnRecipeCalculatedWrongThread);
         onRecipeCalculationFinishedHandler = new EventHandler(OnRecipeCalculationFinishedWrongThread);
         batchCalculatorController.BatchRecipeCalculator.RecipeCalculated += onRecipeCalculatedHandler;
         batchCalculatorController.BatchRecipeCalculator.RecipeCalculationFinished += onRecipeCalculationFinishedHandler;
         samplesProcessed = 0;
         labelSamplesProcessed.Text = "0";
         recipesGenerated = 0;
         labelRecipesGenerated.Text = "0";
         // Example: a TotalRecipeCount of 10 shows remaining "10", processed "0" and generated
         // "0".
         samplesRemaining = batchCalculatorController.BatchRecipeCalculator.TotalRecipeCount;
         totalNumberSamples = samplesRemaining;
         labelSamplesRemaining.Text = samplesRemaining.ToString(System.Globalization.CultureInfo.InvariantCulture);
         batchProgressDs = new BatchProgressDS();
         gridControlBatchProgress.DataSource = batchProgressDs;
         gridControlBatchProgress.DataMember = "BatchProgress";
         runningState = RunningState.Run;
         labelTimeElapsed.Text = "0:00:00";
         labelTimeRemaning.Text = "?";
         // The wait cursor covers the form, but the cancel button keeps the default cursor because
         // it stays usable during the run.
         this.Cursor = Cursors.WaitCursor;
         simpleButtonCancel.Cursor = Cursors.Default;
         timeAtLoopStart = DateTime.Now.Ticks;
         SetColumnsVisibility();
         buttonUseAsStandards.Visible = false;
         colibriGroupControlErrorReport.Visible = false;
      }

      void OnRecipeCalculationFinishedWrongThread(object sender, EventArgs e)
      {
         if (this.InvokeRequired)
         {
            // BeginInvoke queues the call without blocking the raising thread.
            // OnRecipeCalculationFinished ignores its arguments.
            this.BeginInvoke(new EventHandler(OnRecipeCalculationFinished), null);
         }
         else
         {
             OnRecipeCalculationFinished(sender, e);
         }
      }

      void OnRecipeCalculationFinished(object sender, EventArgs e)
      {
         memoEditErrorReport.Text = batchCalculatorController.BatchRecipeCalculator.ErrorReport;
         colibriGroupControlErrorReport.Visible = true;
         runningState = RunningState.Stop;
         this.Cursor = Cursors.Default;
         simpleButtonCancel.Text = LiteralsResx.CLOSE;
         simpleButtonPauseResume.Enabled = false;
         // The button is offered only when the controller reports unmatched standards and the scan
         // is not a Lab or LCh scan.
         if (batchCalculatorController.HasNotMatchedStandards && !batchCalculatorController.IsLabOrLChScan)
         {
             buttonUseAsStandards.Visible = true;
         }
         // Example: 10 expected and 7 received leaves 3 remaining, which shows the information
         // message, as after a cancel.
         if (samplesRemaining > 0)
         {
             MessageBoxHelper.Instance.Information("SOMETHING_HAPPENED");
         }
      }

      void OnRecipeCalculatedWrongThread(object sender, BatchRecipeCalculator.RecipeCalculatedEventArgs recipeCalculatedEventArgs)
      {
         if (this.InvokeRequired)
         {
             object[] args = new object[] { sender, recipeCalculatedEventArgs };
             // The arguments are boxed into an array so the handler runs later on the UI thread
             // with the same sender and event args.
             this.BeginInvoke(new BatchRecipeCalculator.RecipeCalculatedEventHandler(OnOneRecipeCalculated), args);
         }
         else
         {
             OnOneRecipeCalculated(sender, recipeCalculatedEventArgs);
         }
      }
      void OnOneRecipeCalculated(object sender, BatchRecipeCalculator.RecipeCalculatedEventArgs recipeCalculatedEventArgs)
      {
         // The first result re-applies column permissions before any row is added.
         if (samplesProcessed == 0)
         {
             SetColumnsVisibility();
         }
         ++samplesProcessed;
         labelSamplesProcessed.Text = samplesProcessed.ToString(System.Globalization.CultureInfo.InvariantCulture);
         --samplesRemaining;
         labelSamplesRemaining.Text = samplesRemaining.ToString(System.Globalization.CultureInfo.InvariantCulture);
         BatchRecipeCalculator.CalculationResult calculationResult = recipeCalculatedEventArgs.CalculationResult;
         // Requires Standard to be a SampleDS with at least one Sample row; that first row
         // supplies the name, preview and L, a, b, C, h values.
         SampleDS.SampleRow sampleRow = ((SampleDS)calculationResult.Standard).Sample[0];
         int  elapsedTime;

         if (calculationResult.TheRecipe != null)
         {
            ++recipesGenerated;
            labelRecipesGenerated.Text = recipesGenerated.ToString(System.Globalization.CultureInfo.InvariantCulture);
             String templateName = calculationResult.Template.Name;
             // With more than one combinatorics parameter set, the sub-template name is appended,
             // e.g. "Base" with sub-template "Sub2" becomes "Base [Sub2]".
             if( calculationResult.Template.CombinatoricsParamsBOs.Count > 1)
             {
                 templateName = templateName + " [" + calculationResult.Template.TemplateNames[calculationResult.SubTemplateIndex] + "]";
             }
             // The row number is samplesProcessed, which the grid sorts on ascending, so rows
             // appear in arrival order.
             batchProgressDs.BatchProgress.AddBatchProgressRow
            (samplesProcessed, calculationResult.RecipePathAndName, 
               DateTime.Now, calculationResult.DeltaE, 
               calculationResult.RecipeSummary.RecipeSummary[0].CostPerUnit, 
               templateName, 
               sampleRow.Name,
               sampleRow.ColorPreview
                , sampleRow.L, sampleRow.a, sampleRow.b, sampleRow.C, sampleRow.h,
               "","",0,0,0,
               calculationResult.RecipeSummary.RecipeSummary[0].Contrast,
               calculationResult.RecipeSummary.RecipeSummary[0].MetamericIndex2,
               calculationResult.RecipeSummary.RecipeSummary[0].MetamericIndex3
                ); 
         }
         else
         {
             // Without a recipe, DeltaE, contrast and both metamerism values are NaN, cost is 0
             // and the template name is empty.
             batchProgressDs.BatchProgress.AddBatchProgressRow
            ( samplesProcessed, LiteralsResx.NO_RECIPE_GENERATED,
               DateTime.Now, double.NaN, 0, "", sampleRow.Name, sampleRow.ColorPreview ,
               sampleRow.L, sampleRow.a, sampleRow.b, sampleRow.C, sampleRow.h,
               "", "", 0, 0, 0, double.NaN, double.NaN, double.NaN); 
         }
         // A tick is 100 ns: dividing by 10000 gives milliseconds, then by 1000 whole seconds,
         // e.g. 25,000,000,000 ticks gives 2500 s.
         elapsedTime = (int)(( DateTime.Now.Ticks - timeAtLoopStart) / 10000 / 1000);
         labelTimeElapsed.Text = UpdateProgressForm.MakeRunningTime(elapsedTime);
         // No estimate for the first three results, so the label keeps "?". Example: 120 s for 4
         // of 10 samples gives 120*6/4 = 180 s. The value is clamped at 0 if more results arrive
         // than the total.
         if (samplesProcessed > 3)
         {
             int timeRemaining = (elapsedTime * (totalNumberSamples - samplesProcessed)) / samplesProcessed;
             if (timeRemaining < 0)
             {
                 timeRemaining = 0;
             }
             labelTimeRemaning.Text = UpdateProgressForm.MakeRunningTime(timeRemaining);
         }
      }

      void CustomDrawCell(object sender, RowCellCustomDrawEventArgs rowCellCustomDrawEventArgs)
      {
         // Only the colour preview column is custom drawn; every other column uses the default
         // drawing.
         if (rowCellCustomDrawEventArgs.Column == colColorPreview)
         {
             DevExpressHelperWin.DrawColorPreview(rowCellCustomDrawEventArgs);
         }
      }

      void BatchProgressForm_FormClosed(object sender, FormClosedEventArgs e)
      {
        // RemoveHandlers nulls the delegates it detaches, so calling it again after Closing or a
        // cancel click does nothing.
        RemoveHandlers();
      }

      /// <summary>
      /// Called from Init and on the first result. It only ever hides the cost column, and also
      /// drops it from the customization form so the user cannot restore it.
      /// </summary>
      void SetColumnsVisibility()
       {
           // set cost columns invisible in case user has no rights to see the cost
           if (ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.ShowCost) == false)
           {
               colCost.Visible = false;
               colCost.OptionsColumn.ShowInCustomizationForm = false;
           }
       }

        void buttonTakeStandards_Click(object sender, EventArgs e)
        {
            // Delegates entirely to the controller; the form itself changes nothing.
            batchCalculatorController.UpdateStandardList();
        }
   }
}
