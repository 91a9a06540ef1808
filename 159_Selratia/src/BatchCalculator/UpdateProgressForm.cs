/*
 * Shows the live progress of a batch recipe update that runs on a background worker, and lets the
 * user pause, resume or cancel it. Setting BatchUpdaterController calls Init, which subscribes to
 * the updater's per-recipe, finished and error-report events, resets the counters and binds the
 * grid to a new progress dataset. The worker's events are passed to the UI thread with
 * BeginInvoke. Each processed recipe adds one grid row, raises one counter and refreshes the
 * elapsed and remaining times. Pause and resume work by the UI thread taking or releasing the
 * updater's SuspendMutex, and every close path removes the event handlers.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Selratia.BusinessLayer;
using Selratia.Specify.Domain;

using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.Base;

namespace Selratia.BatchCalculator
{
	/// <summary>
	/// Shows the progress of a batch recipe update.
	/// </summary>
	public class UpdateProgressForm : Selratia.Controls.UI.RootForm2
	{
		/// <summary>
		/// Localization source for the Pause and Resume button texts.
		/// </summary>
		private static readonly Selratia.Localization.Abstractions.Literals lit = Localization.Abstractions.Literals.Instance;

		private BatchUpdaterController batchUpdaterController;

		/// <summary>
		/// Counts every RecipeUpdated event. The other three counters count single update types.
		/// Init resets all four to zero.
		/// </summary>
		private int noRecipesProcessed = 0;
		private int noRecipesUpdated = 0;
		private int noRecipesUnchanged = 0;
		private int noRecipesObsolete = 0;

		/// <summary>
		/// Bound to the grid, with one row added per processed recipe. Init replaces it, so each
		/// run starts with an empty grid.
		/// </summary>
		private Selratia.Biz.Datasets.BatchProgressDS batchProgressDs;
		/// <summary>
		/// DateTime ticks (100 ns units) recorded at the end of Init. Elapsed and remaining times
		/// are measured from this value.
		/// </summary>
		private long timeAtLoopStart = 0;

		/// <summary>
		/// Init sets Run, the pause button switches between Run and Pause, and only the finished
		/// handler sets Stop.
		/// </summary>
		private enum RunningState
		{
			Stop = 0,
			Run = 1,
			Pause = 2
		}

		private RunningState runningState;

		/// <summary>
		/// The delegates are kept in fields so that RemoveHandlers can unsubscribe the same
		/// instances and then null the fields.
		/// </summary>
		private Selratia.BusinessLayer.BatchRecipeUpdater.RecipeUpdatedEventHandler onRecipeUpdatedHandler;
		private EventHandler onRecipeUpdateFinishedHandler;
		private DevExpress.XtraEditors.SimpleButton simpleButtonCancel;
		private DevExpress.XtraEditors.SimpleButton simpleButtonPauseResume;
		private DevExpress.XtraGrid.Columns.GridColumn colNumber;
		private DevExpress.XtraGrid.Columns.GridColumn coRecipelPath;
		private DevExpress.XtraGrid.Columns.GridColumn colTime;
		private LabelControl labelTimeElapsed;
		private DevExpress.XtraGrid.Views.Grid.GridView gridViewBatchProgress;
		private DevExpress.XtraGrid.GridControl gridControlBatchProgress;
		private LabelControl labelTimeRemaning;
		private DevExpress.XtraGrid.Columns.GridColumn colDeltaE;
		private LabelControl labelRecipesRemaining;
		private LabelControl labelRecipesUpdated;
		private PanelControl panelControl1;
		private LabelControl labelRecipesUnchanged;
		private DevExpress.XtraGrid.Columns.GridColumn colColorPreview;
		private DevExpress.XtraGrid.Columns.GridColumn colColorPreviewTarget;
		private DevExpress.XtraGrid.Columns.GridColumn colColorPreviewBefore;
		private DevExpress.XtraGrid.Columns.GridColumn colStatus;
		private DevExpress.XtraGrid.Columns.GridColumn colDeltaEBefore;
		private DevExpress.XtraGrid.Columns.GridColumn colCostBefore;
		private DevExpress.XtraGrid.Columns.GridColumn colCost;
		private LabelControl labelRecipesObsolete;

		public UpdateProgressForm()
		{
			InitializeComponent();
			// The Status column holds the update type as an int, and this formatter turns that int
			// into a localized word.
			this.colStatus.DisplayFormat.Format = new UpdateTypeFormatter();
			this.Icon = Images.ImageLoader.Instance.GetBatchCalculationIcon();
		}

		/// <summary>
		/// Used to check if the use really wants to close the window and terminate any
		/// pending recipe updates.
		/// </summary>
		/// <returns>true - the window may close, false - the window may not close</returns>
		private bool ReallyClose()
		{
			// When the run is already stopped, the method returns true without asking the user.
			var closeTheWindow = true;

			if (this.runningState != RunningState.Stop)
			{
				if (DialogResult.Yes != Selratia.Ui.Message.Windows.MessageBoxHelper.Instance.YesNoQuestion("CANCEL_CALCULATION"))
				{
					closeTheWindow = false;
				}
				else
				{
					// The worker is asked to cancel, and there is a short wait before the mutex is
					// released or the form goes on closing. A paused state becomes Run once the mutex
					// is released below, and the finished event later sets it to Stop.
					if (this.batchUpdaterController.BatchRecipeUpdater.AsynchBackgroundWorker != null)
					{
						this.batchUpdaterController.BatchRecipeUpdater.AsynchBackgroundWorker.CancelAsync();
						System.Threading.Thread.Sleep(200);
					}

					if (this.runningState == RunningState.Pause)
					{
						// The pause click took the mutex on the UI thread, and a Mutex can only be
						// released by the thread that owns it, so this release also runs on the UI
						// thread.
						this.batchUpdaterController.BatchRecipeUpdater.SuspendMutex.ReleaseMutex();
						this.runningState = RunningState.Run;
						this.simpleButtonPauseResume.Enabled = false;
					}
				}
			}

			return closeTheWindow;
		}

		private void simpleButtonCancel_Click(object sender, EventArgs e)
		{
			if (this.ReallyClose())
			{
				// After a confirmed cancel during a run, the state is still Run, so the
				// form stays open. The finished event later changes the button to Close, and a
				// second click then closes the form.
				if (this.runningState == RunningState.Stop)
				{
					this.RemoveHandlers();
					this.Close();
				}
			}
		}

		/// <summary>
		/// Hook on the "Are you sure you want to close" window.
		/// </summary>
		private void UpdateProgressForm_Closing(object sender, CancelEventArgs cancelEventArgs)
		{
			if (!this.ReallyClose())
			{
				cancelEventArgs.Cancel = true;
				return;
			}

			this.RemoveHandlers();
		}


		/// <summary>
		/// Puts the updating process on/off hold.
		/// </summary>
		private void simpleButtonPauseResume_Click(object sender, EventArgs e)
		{
			// Clicks after Stop do nothing. The finished handler also disables this button.
			if (this.runningState != RunningState.Stop)
			{
				if (this.runningState == RunningState.Run)
				{
					// Because WaitOne runs on the UI thread, the UI thread becomes the mutex
					// owner, and the Resume branch below releases the mutex from that same thread.
					this.runningState = RunningState.Pause;
					this.simpleButtonPauseResume.Text = lit.GetLiteral("RESUME");
					this.Cursor = Cursors.Default;
					// Takes the mutex. Recipe updating is halted at next check.
					this.batchUpdaterController.BatchRecipeUpdater.SuspendMutex.WaitOne();
				}
				else
				{
					this.runningState = RunningState.Run;
					this.simpleButtonPauseResume.Text = lit.GetLiteral("PAUSE");
					// Releases the mutex. Recipe updating resumed
					this.batchUpdaterController.BatchRecipeUpdater.SuspendMutex.ReleaseMutex();
					this.Cursor = Cursors.WaitCursor;
					this.simpleButtonCancel.Cursor = Cursors.Default;
				}
			}
		}

		/// <summary>
		/// Formats a count of seconds as H:MM:SS, with hours neither padded nor wrapped at 24. For
		/// example, 3725 gives 1 hour, 62 % 60 = 2 minutes and 5 seconds, which is "1:02:05". 90000
		/// gives "25:00:00".
		/// </summary>
		internal static string MakeRunningTime(int totalSeconds)
		{
			var runningTime = new System.Text.StringBuilder();
			var hours = totalSeconds / 60 / 60;
			var minutes = totalSeconds / 60 % 60;
			var seconds = totalSeconds % 60;
			runningTime.Append(hours);
			runningTime.Append(':');
			runningTime.Append(minutes < 10 ? "0" : "").Append(minutes);
			runningTime.Append(':');
			runningTime.Append(seconds < 10 ? "0" : "").Append(seconds);
			return runningTime.ToString();
		}

		/// <summary>
		/// The controller that runs the batch update whose progress this form shows.
		/// Setting it starts listening to the updater's events.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public BatchUpdaterController BatchUpdaterController
		{
			get
			{
				return batchUpdaterController;
			}
			set
			{
				// Assigning the same controller again does nothing. Only a different instance runs
				// Init, which resets the counters, the grid and the timer.
				if (batchUpdaterController != value)
				{
					batchUpdaterController = value;
					this.Init();
				}
			}
		}

		/// <summary>
		/// Can be called more than once, because the handler fields are nulled and later calls skip
		/// them. The error-report handler is removed with a newly created delegate, which works
		/// because delegates with the same target and method compare equal.
		/// </summary>
		private void RemoveHandlers()
		{
			if (this.batchUpdaterController != null)
			{
				if (this.onRecipeUpdatedHandler != null)
				{
					batchUpdaterController.BatchRecipeUpdater.RecipeUpdated -= this.onRecipeUpdatedHandler;
					this.onRecipeUpdatedHandler = null;
				}
				if (this.onRecipeUpdateFinishedHandler != null)
				{
					batchUpdaterController.BatchRecipeUpdater.RecipeUpdateFinished -= this.onRecipeUpdateFinishedHandler;
					this.onRecipeUpdateFinishedHandler = null;
				}

				batchUpdaterController.BatchRecipeUpdater.OnErrorReportChanged -= new System.EventHandler(this.OnErrorReportChangedHandler);
			}
		}

		private void Init()
		{
			// Removes this form's handlers from the current controller's updater before
			// subscribing, so repeated Init calls don't subscribe twice.
			this.RemoveHandlers();

			this.onRecipeUpdatedHandler = new Selratia.BusinessLayer.BatchRecipeUpdater.RecipeUpdatedEventHandler(this.OnRecipeCalculatedWrongThread);
			this.onRecipeUpdateFinishedHandler = new EventHandler(this.OnRecipeCalculationFinishedWrongThread);

			this.batchUpdaterController.BatchRecipeUpdater.RecipeUpdated += this.onRecipeUpdatedHandler;
			this.batchUpdaterController.BatchRecipeUpdater.RecipeUpdateFinished += this.onRecipeUpdateFinishedHandler;

			this.batchUpdaterController.BatchRecipeUpdater.OnErrorReportChanged += new System.EventHandler(this.OnErrorReportChangedHandler);

			this.noRecipesProcessed = 0;
			this.noRecipesUpdated = 0;
			this.noRecipesUnchanged = 0;
			this.noRecipesObsolete = 0;
			this.labelRecipesUpdated.Text = "0";
			this.labelRecipesUnchanged.Text = "0";
			this.labelRecipesObsolete.Text = "0";
			// Shows "?" until the first recipe is processed, because the remaining count is only
			// computed per recipe.
			this.labelRecipesRemaining.Text = "?";

			this.batchProgressDs = new Selratia.Biz.Datasets.BatchProgressDS();
			this.gridControlBatchProgress.DataSource = this.batchProgressDs;
			this.gridControlBatchProgress.DataMember = "BatchProgress";

			this.runningState = RunningState.Run;
			this.labelTimeElapsed.Text = "0:00:00";
			this.labelTimeRemaning.Text = "?";
			this.Cursor = Cursors.WaitCursor;
			this.simpleButtonCancel.Cursor = Cursors.Default;

			// The clock starts only after the grid and labels are reset, so the elapsed time
			// covers the update loop alone.
			this.timeAtLoopStart = System.DateTime.Now.Ticks;
		}

		private void OnErrorReportChangedHandler(object sender, EventArgs e)
		{
			// Each change replaces the memo text with the updater's whole error report instead of
			// appending to it.
			this.memoEditErrorReport.Text = this.batchUpdaterController.BatchRecipeUpdater.ErrorReport;
		}

		/// <summary>
		/// Method that handles "recipe calculation finished calls from the second thread. 
		/// Relays the call to the GUI thread.
		/// </summary>
		private void OnRecipeCalculationFinishedWrongThread (object sender, EventArgs e)
		{
			// BeginInvoke queues the call without waiting, so the worker is not blocked. The
			// finished handler reads neither of its arguments, so passing null arguments is enough
			// here.
			if (this.InvokeRequired)
			{
				this.BeginInvoke(
					new EventHandler (this.OnRecipeCalculationFinished),
					null);
			}
			else
			{ 
				this.OnRecipeCalculationFinished (sender, e);
			} // if this.InvokeRequired
		}

		/// <summary>
		/// Handles the event when the recipe update process has finished.
		/// </summary>
		private void OnRecipeCalculationFinished (
			object sender,
			System.EventArgs e)
		{
			this.runningState = RunningState.Stop;
			this.Cursor = Cursors.Default;
			this.simpleButtonCancel.Text = Selratia.Localization.Abstractions.Literals.Instance.GetLiteral("CLOSE");
			this.simpleButtonPauseResume.Enabled = false;

			// A positive difference means the run ended before every recipe was reported. For
			// example, a total of 50 with 48 processed gives 2 and shows the message.
			if (this.batchUpdaterController.BatchRecipeUpdater.TotalRecipeCount - this.noRecipesProcessed > 0)
			{
				Selratia.Ui.Message.Windows.MessageBoxHelper.Instance.Information("SOMETHING_HAPPENED");
			}
		}

		/// <summary>
		/// Method that handles recipe calculation calls from the second thread (from 
		/// batchUpdater). Relays the call to the GUI thread (updates the grid).
		/// </summary>
		private void OnRecipeCalculatedWrongThread (
			object sender, 
			Selratia.BusinessLayer.BatchRecipeUpdater.RecipeUpdatedEventArgs recipeUpdatedEventArgs)
		{
			// BeginInvoke queues each result on the UI thread in arrival order, so the worker goes
			// on without waiting for the grid to redraw.
			if (this.InvokeRequired)
			{
				this.BeginInvoke(
					new Selratia.BusinessLayer.BatchRecipeUpdater.RecipeUpdatedEventHandler(this.OnOneRecipeUpdated),
					new object[] { sender, recipeUpdatedEventArgs });
			}
			else 
			{ 
				this.OnOneRecipeUpdated (sender, recipeUpdatedEventArgs);
			} // if this.InvokeRequired
		}

		/// <summary>
		/// Updates the batch calculation progress form with information about recipe
		/// type and color difference after one recipe has been updated.
		/// </summary>
		private void OnOneRecipeUpdated (object sender, Selratia.BusinessLayer.BatchRecipeUpdater.RecipeUpdatedEventArgs recipeUpdatedEventArgs)
		{
			// The handler runs on the UI thread after marshalling, and the lock keeps the counter
			// and row updates together.
			lock (this)
			{
				this.noRecipesProcessed++;
				// For example, with a total of 20, the fifth event shows 15.
				var noRemaining = this.batchUpdaterController.BatchRecipeUpdater.TotalRecipeCount - this.noRecipesProcessed;
				this.labelRecipesRemaining.Text = noRemaining.ToString(System.Globalization.CultureInfo.InvariantCulture);
				Selratia.BusinessLayer.BatchRecipeUpdater.UpdateResult updateResult = recipeUpdatedEventArgs.UpdateResult;
				// An update type other than these three changes no counter, but the recipe still
				// counts as processed and still gets a row.
				switch (updateResult.UpdateType)
				{
					case Selratia.BusinessLayer.BatchRecipeUpdater.UPDATE_TYPE.UNCHANGED:
						this.noRecipesUnchanged++;
						this.labelRecipesUnchanged.Text = this.noRecipesUnchanged.ToString();					
						break;
						
					case Selratia.BusinessLayer.BatchRecipeUpdater.UPDATE_TYPE.UPDATED:

						this.noRecipesUpdated++;
						this.labelRecipesUpdated.Text = this.noRecipesUpdated.ToString();
						break;
						
					case Selratia.BusinessLayer.BatchRecipeUpdater.UPDATE_TYPE.OBSOLETE:
						this.noRecipesObsolete++;
						this.labelRecipesObsolete.Text = this.noRecipesObsolete.ToString();
						break;
				}
					
				var newRecipe = updateResult.NewRecipe;
				var oldRecipe = updateResult.OldRecipe;
				// Takes the first Sample row of the new recipe, or null when there is no new
				// recipe or it has no rows. A null row gives zeros and an empty preview in the
				// columns below.
				var newRecipeRow = newRecipe == null ? null : ((Selratia.Biz.Datasets.SampleDS)newRecipe).Sample.Count == 0 ? null : ((Selratia.Biz.Datasets.SampleDS)newRecipe).Sample[0];
				// The arguments are positional and must follow the dataset's column order. The
				// status is stored as the int value of the update type, which colStatus formats.
				this.batchProgressDs.BatchProgress.AddBatchProgressRow(
					this.noRecipesProcessed,
					updateResult.RecipePathAndName,
					System.DateTime.Now,
					updateResult.DeltaE,
					(newRecipeRow == null || newRecipeRow.IsPriceNull()) ? 0 : newRecipeRow.Price,
					"", "",
					newRecipeRow == null || newRecipeRow.IsColorPreviewNull() ? "": newRecipeRow.ColorPreview,
					newRecipeRow == null ? 0 : newRecipeRow.L,
					newRecipeRow == null ? 0 : newRecipeRow.a,
					newRecipeRow == null ? 0 : newRecipeRow.b,
					newRecipeRow == null ? 0 : newRecipeRow.C,
					newRecipeRow == null ? 0 : newRecipeRow.h,
					((Selratia.Biz.Datasets.SampleDS)updateResult.Target).Sample[0].ColorPreview,
					oldRecipe == null ? "": ((Selratia.Biz.Datasets.SampleDS)oldRecipe).Sample[0].ColorPreview,
					updateResult.DeltaEBefore,
					(int)updateResult.UpdateType,
					oldRecipe == null ? 0 : ((Selratia.Biz.Datasets.SampleDS)oldRecipe).Sample[0].IsPriceNull() ? 0 : ((Selratia.Biz.Datasets.SampleDS)oldRecipe).Sample[0].Price,
					double.NaN, double.NaN, double.NaN);
				// Clear color difference and cost information of unchanged recipes
				if (updateResult.UpdateType == Selratia.BusinessLayer.BatchRecipeUpdater.UPDATE_TYPE.UNCHANGED)
				{
					// The row just added is the last one in the table. The grid's sort by Number
					// only affects how rows are shown.
					Selratia.Biz.Datasets.BatchProgressDS.BatchProgressRow row = this.batchProgressDs.BatchProgress[this.batchProgressDs.BatchProgress.Count - 1];
					row.SetDeltaENull();
					row.SetDeltaEBeforeNull();
					row.SetCostNull();
					row.SetCostBeforeNull();
				}

				// Ticks divided by 10000 give milliseconds, and divided by 1000 again give
				// seconds. For example, 1,250,000,000 ticks become 125 s, shown as "0:02:05".
				var totalSeconds = (int)((System.DateTime.Now.Ticks - this.timeAtLoopStart) / 10000 / 1000);
				this.labelTimeElapsed.Text = MakeRunningTime (totalSeconds);
				if (this.noRecipesProcessed > 3)
				{
					// Wait a while before estimating the remaining time
					var totalRecipes = this.batchUpdaterController.BatchRecipeUpdater.TotalRecipeCount;
					// Scales the average time per processed recipe by the remaining count,
					// multiplying before dividing so the integer result stays precise. For
					// example, 60 s after 4 of 24 recipes gives 60 * 20 / 4 = 300, shown as
					// "0:05:00".
					var estimatedRemainingSeconds =
						totalSeconds * (totalRecipes - this.noRecipesProcessed) / this.noRecipesProcessed;
					this.labelTimeRemaning.Text = MakeRunningTime(estimatedRemainingSeconds);
				}
			}
		}

		/// <summary>
		/// A grid control draw method. Makes color preview images appear in the right columns
		/// </summary>
		private void CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
		{
			// Only the three color preview columns are drawn by the helper. All other cells use
			// default drawing.
			if (e.Column == colColorPreview || e.Column == colColorPreviewBefore || e.Column == colColorPreviewTarget)
			{
				C5.Windows.Utils.DevExpressHelperWin.DrawColorPreview(e);
			}
		}

		/// <summary>
		/// Prohibits the color preview columns from being made too wide (to make scrollbars appear.
		/// </summary>
		private void gridControlBatchProgress_ColumnWidthChanged(object sender, DevExpress.XtraGrid.Views.Base.ColumnEventArgs columnEventArgs)
		{
			// Sets maximum width for ColorPreviews and Number columns in the grid
			if (columnEventArgs.Column == colColorPreview || columnEventArgs.Column == colColorPreviewBefore || columnEventArgs.Column == colColorPreviewTarget)
			{
				// Any width over the cap, 70 for previews and 45 for the number column, is set
				// back to the cap.
				if (columnEventArgs.Column.Width > 70)
				{
					columnEventArgs.Column.Width = 70;
				}
			}
			else if (columnEventArgs.Column == colNumber)
			{
				if (columnEventArgs.Column.Width > 45)
				{
					columnEventArgs.Column.Width = 45;
				}
			}
		}

		private void BatchProgressForm_FormClosed(object sender, System.Windows.Forms.FormClosedEventArgs e)
		{
			// This is the second unsubscribe after FormClosing. By now the delegate fields are
			// null, so only the error-report handler removal is repeated.
			RemoveHandlers();
		}

		/// <summary>
		/// Disposes only the designer container. Event handlers are removed in the close paths, not
		/// here.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Designer layout. Cancel is the form's CancelButton, so Esc triggers it, and Pause/Resume
		/// is the AcceptButton, so Enter toggles pausing.
		/// </summary>
		private void InitializeComponent()
		{
			DevExpress.XtraEditors.LabelControl label12;
			DevExpress.XtraEditors.LabelControl label3;
			DevExpress.XtraEditors.LabelControl label2;
			DevExpress.XtraEditors.LabelControl label5;
			DevExpress.XtraEditors.LabelControl label1;
			DevExpress.XtraEditors.LabelControl label4;
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UpdateProgressForm));
			this.simpleButtonCancel = new DevExpress.XtraEditors.SimpleButton();
			this.simpleButtonPauseResume = new DevExpress.XtraEditors.SimpleButton();
			this.gridControlBatchProgress = new DevExpress.XtraGrid.GridControl();
			this.gridViewBatchProgress = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.colNumber = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colStatus = new DevExpress.XtraGrid.Columns.GridColumn();
			this.coRecipelPath = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colColorPreviewTarget = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colColorPreviewBefore = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colColorPreview = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colDeltaEBefore = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colDeltaE = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colCostBefore = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colCost = new DevExpress.XtraGrid.Columns.GridColumn();
			this.colTime = new DevExpress.XtraGrid.Columns.GridColumn();
			this.labelTimeElapsed = new DevExpress.XtraEditors.LabelControl();
			this.labelTimeRemaning = new DevExpress.XtraEditors.LabelControl();
			this.labelRecipesRemaining = new DevExpress.XtraEditors.LabelControl();
			this.labelRecipesUpdated = new DevExpress.XtraEditors.LabelControl();
			this.panelControl1 = new DevExpress.XtraEditors.PanelControl();
			this.labelRecipesObsolete = new DevExpress.XtraEditors.LabelControl();
			this.labelRecipesUnchanged = new DevExpress.XtraEditors.LabelControl();
			this.colibriGroupControlErrorReport = new DevExpress.XtraEditors.GroupControl();
			this.memoEditErrorReport = new DevExpress.XtraEditors.MemoEdit();
			label12 = new DevExpress.XtraEditors.LabelControl();
			label3 = new DevExpress.XtraEditors.LabelControl();
			label2 = new DevExpress.XtraEditors.LabelControl();
			label5 = new DevExpress.XtraEditors.LabelControl();
			label1 = new DevExpress.XtraEditors.LabelControl();
			label4 = new DevExpress.XtraEditors.LabelControl();
			((System.ComponentModel.ISupportInitialize)(this.gridControlBatchProgress)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridViewBatchProgress)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.panelControl1)).BeginInit();
			this.panelControl1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.colibriGroupControlErrorReport)).BeginInit();
			this.colibriGroupControlErrorReport.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.memoEditErrorReport.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// label12
			// 
			label12.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("label12.Appearance.Font")));
			resources.ApplyResources(label12, "label12");
			label12.Name = "label12";
			// 
			// label3
			// 
			label3.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("label3.Appearance.Font")));
			resources.ApplyResources(label3, "label3");
			label3.Name = "label3";
			// 
			// label2
			// 
			label2.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("label2.Appearance.Font")));
			resources.ApplyResources(label2, "label2");
			label2.Name = "label2";
			// 
			// label5
			// 
			label5.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("label5.Appearance.Font")));
			resources.ApplyResources(label5, "label5");
			label5.Name = "label5";
			// 
			// label1
			// 
			label1.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("label1.Appearance.Font")));
			resources.ApplyResources(label1, "label1");
			label1.Name = "label1";
			// 
			// label4
			// 
			label4.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("label4.Appearance.Font")));
			resources.ApplyResources(label4, "label4");
			label4.Name = "label4";
			// 
			// simpleButtonCancel
			// 
			resources.ApplyResources(this.simpleButtonCancel, "simpleButtonCancel");
			this.simpleButtonCancel.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("simpleButtonCancel.Appearance.Font")));
			this.simpleButtonCancel.Appearance.Options.UseFont = true;
			this.simpleButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.simpleButtonCancel.Name = "simpleButtonCancel";
			this.simpleButtonCancel.Click += new System.EventHandler(this.simpleButtonCancel_Click);
			// 
			// simpleButtonPauseResume
			// 
			resources.ApplyResources(this.simpleButtonPauseResume, "simpleButtonPauseResume");
			this.simpleButtonPauseResume.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("simpleButtonPauseResume.Appearance.Font")));
			this.simpleButtonPauseResume.Appearance.Options.UseFont = true;
			this.simpleButtonPauseResume.Name = "simpleButtonPauseResume";
			this.simpleButtonPauseResume.Click += new System.EventHandler(this.simpleButtonPauseResume_Click);
			// 
			// gridControlBatchProgress
			// 
			resources.ApplyResources(this.gridControlBatchProgress, "gridControlBatchProgress");
			this.gridControlBatchProgress.MainView = this.gridViewBatchProgress;
			this.gridControlBatchProgress.Name = "gridControlBatchProgress";
			this.gridControlBatchProgress.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
				this.gridViewBatchProgress});
			// 
			// gridViewBatchProgress
			// 
			this.gridViewBatchProgress.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Flat;
			this.gridViewBatchProgress.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
				this.colNumber,
				this.colStatus,
				this.coRecipelPath,
				this.colColorPreviewTarget,
				this.colColorPreviewBefore,
				this.colColorPreview,
				this.colDeltaEBefore,
				this.colDeltaE,
				this.colCostBefore,
				this.colCost,
				this.colTime});
			this.gridViewBatchProgress.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
			this.gridViewBatchProgress.GridControl = this.gridControlBatchProgress;
			this.gridViewBatchProgress.Name = "gridViewBatchProgress";
			this.gridViewBatchProgress.OptionsBehavior.Editable = false;
			this.gridViewBatchProgress.OptionsMenu.EnableFooterMenu = false;
			this.gridViewBatchProgress.OptionsNavigation.AutoFocusNewRow = true;
			this.gridViewBatchProgress.OptionsView.ShowGroupedColumns = true;
			this.gridViewBatchProgress.OptionsView.ShowGroupPanel = false;
			this.gridViewBatchProgress.OptionsView.ShowIndicator = false;
			this.gridViewBatchProgress.SortInfo.AddRange(new DevExpress.XtraGrid.Columns.GridColumnSortInfo[] {
				new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.colNumber, DevExpress.Data.ColumnSortOrder.Ascending)});
			this.gridViewBatchProgress.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.CustomDrawCell);
			this.gridViewBatchProgress.ColumnWidthChanged += new DevExpress.XtraGrid.Views.Base.ColumnEventHandler(this.gridControlBatchProgress_ColumnWidthChanged);
			// 
			// colNumber
			// 
			resources.ApplyResources(this.colNumber, "colNumber");
			this.colNumber.FieldName = "Number";
			this.colNumber.Name = "colNumber";
			this.colNumber.OptionsColumn.AllowFocus = false;
			this.colNumber.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
			this.colNumber.OptionsColumn.ReadOnly = true;
			this.colNumber.Tag = "RestoreVisibility";
			// 
			// colStatus
			// 
			resources.ApplyResources(this.colStatus, "colStatus");
			this.colStatus.FieldName = "Status";
			this.colStatus.Name = "colStatus";
			this.colStatus.OptionsColumn.AllowFocus = false;
			this.colStatus.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
			this.colStatus.OptionsColumn.ReadOnly = true;
			this.colStatus.Tag = "RestoreVisibility";
			// 
			// coRecipelPath
			// 
			resources.ApplyResources(this.coRecipelPath, "coRecipelPath");
			this.coRecipelPath.FieldName = "RecipeName";
			this.coRecipelPath.Name = "coRecipelPath";
			this.coRecipelPath.OptionsColumn.AllowFocus = false;
			this.coRecipelPath.OptionsColumn.ReadOnly = true;
			this.coRecipelPath.Tag = "RestoreVisibility";
			// 
			// colColorPreviewTarget
			// 
			resources.ApplyResources(this.colColorPreviewTarget, "colColorPreviewTarget");
			this.colColorPreviewTarget.FieldName = "ColorPreviewTarget";
			this.colColorPreviewTarget.Name = "colColorPreviewTarget";
			this.colColorPreviewTarget.OptionsColumn.AllowFocus = false;
			this.colColorPreviewTarget.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
			this.colColorPreviewTarget.OptionsColumn.ReadOnly = true;
			this.colColorPreviewTarget.Tag = "RestoreVisibility";
			// 
			// colColorPreviewBefore
			// 
			resources.ApplyResources(this.colColorPreviewBefore, "colColorPreviewBefore");
			this.colColorPreviewBefore.FieldName = "ColorPreviewBefore";
			this.colColorPreviewBefore.Name = "colColorPreviewBefore";
			this.colColorPreviewBefore.OptionsColumn.AllowFocus = false;
			this.colColorPreviewBefore.OptionsColumn.ReadOnly = true;
			this.colColorPreviewBefore.Tag = "RestoreVisibility";
			// 
			// colColorPreview
			// 
			resources.ApplyResources(this.colColorPreview, "colColorPreview");
			this.colColorPreview.FieldName = "ColorPreview";
			this.colColorPreview.Name = "colColorPreview";
			this.colColorPreview.OptionsColumn.AllowFocus = false;
			this.colColorPreview.OptionsColumn.ReadOnly = true;
			this.colColorPreview.Tag = "RestoreVisibility";
			// 
			// colDeltaEBefore
			// 
			resources.ApplyResources(this.colDeltaEBefore, "colDeltaEBefore");
			this.colDeltaEBefore.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			this.colDeltaEBefore.FieldName = "DeltaEBefore";
			this.colDeltaEBefore.Name = "colDeltaEBefore";
			this.colDeltaEBefore.OptionsColumn.AllowFocus = false;
			this.colDeltaEBefore.OptionsColumn.ReadOnly = true;
			this.colDeltaEBefore.Tag = "RestoreVisibility";
			// 
			// colDeltaE
			// 
			resources.ApplyResources(this.colDeltaE, "colDeltaE");
			this.colDeltaE.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			this.colDeltaE.FieldName = "DeltaE";
			this.colDeltaE.MinWidth = 40;
			this.colDeltaE.Name = "colDeltaE";
			this.colDeltaE.OptionsColumn.AllowFocus = false;
			this.colDeltaE.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
			this.colDeltaE.OptionsColumn.ReadOnly = true;
			this.colDeltaE.Tag = "RestoreVisibility";
			// 
			// colCostBefore
			// 
			resources.ApplyResources(this.colCostBefore, "colCostBefore");
			this.colCostBefore.DisplayFormat.FormatString = "n2";
			this.colCostBefore.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			this.colCostBefore.FieldName = "CostBefore";
			this.colCostBefore.Name = "colCostBefore";
			// 
			// colCost
			// 
			resources.ApplyResources(this.colCost, "colCost");
			this.colCost.DisplayFormat.FormatString = "n2";
			this.colCost.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			this.colCost.FieldName = "Cost";
			this.colCost.Name = "colCost";
			this.colCost.OptionsColumn.AllowFocus = false;
			this.colCost.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
			this.colCost.OptionsColumn.ReadOnly = true;
			// 
			// colTime
			// 
			resources.ApplyResources(this.colTime, "colTime");
			this.colTime.DisplayFormat.FormatString = "T";
			this.colTime.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
			this.colTime.FieldName = "StatusChangeTime";
			this.colTime.Name = "colTime";
			this.colTime.OptionsColumn.AllowFocus = false;
			this.colTime.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
			this.colTime.OptionsColumn.ReadOnly = true;
			this.colTime.Tag = "RestoreVisibility";
			// 
			// labelTimeElapsed
			// 
			this.labelTimeElapsed.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("labelTimeElapsed.Appearance.Font")));
			resources.ApplyResources(this.labelTimeElapsed, "labelTimeElapsed");
			this.labelTimeElapsed.Name = "labelTimeElapsed";
			// 
			// labelTimeRemaning
			// 
			this.labelTimeRemaning.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("labelTimeRemaning.Appearance.Font")));
			resources.ApplyResources(this.labelTimeRemaning, "labelTimeRemaning");
			this.labelTimeRemaning.Name = "labelTimeRemaning";
			// 
			// labelRecipesRemaining
			// 
			this.labelRecipesRemaining.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("labelRecipesRemaining.Appearance.Font")));
			resources.ApplyResources(this.labelRecipesRemaining, "labelRecipesRemaining");
			this.labelRecipesRemaining.Name = "labelRecipesRemaining";
			// 
			// labelRecipesUpdated
			// 
			this.labelRecipesUpdated.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("labelRecipesUpdated.Appearance.Font")));
			resources.ApplyResources(this.labelRecipesUpdated, "labelRecipesUpdated");
			this.labelRecipesUpdated.Name = "labelRecipesUpdated";
			// 
			// panelControl1
			// 
			resources.ApplyResources(this.panelControl1, "panelControl1");
			this.panelControl1.Controls.Add(label4);
			this.panelControl1.Controls.Add(this.labelRecipesObsolete);
			this.panelControl1.Controls.Add(label1);
			this.panelControl1.Controls.Add(this.labelRecipesUnchanged);
			this.panelControl1.Controls.Add(label5);
			this.panelControl1.Controls.Add(this.labelRecipesRemaining);
			this.panelControl1.Controls.Add(label12);
			this.panelControl1.Controls.Add(label2);
			this.panelControl1.Controls.Add(this.labelTimeElapsed);
			this.panelControl1.Controls.Add(this.labelRecipesUpdated);
			this.panelControl1.Controls.Add(label3);
			this.panelControl1.Controls.Add(this.labelTimeRemaning);
			this.panelControl1.Name = "panelControl1";
			// 
			// labelRecipesObsolete
			// 
			this.labelRecipesObsolete.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("labelRecipesObsolete.Appearance.Font")));
			resources.ApplyResources(this.labelRecipesObsolete, "labelRecipesObsolete");
			this.labelRecipesObsolete.Name = "labelRecipesObsolete";
			// 
			// labelRecipesUnchanged
			// 
			this.labelRecipesUnchanged.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("labelRecipesUnchanged.Appearance.Font")));
			resources.ApplyResources(this.labelRecipesUnchanged, "labelRecipesUnchanged");
			this.labelRecipesUnchanged.Name = "labelRecipesUnchanged";
			// 
			// colibriGroupControlErrorReport
			// 
			resources.ApplyResources(this.colibriGroupControlErrorReport, "colibriGroupControlErrorReport");
			this.colibriGroupControlErrorReport.Controls.Add(this.memoEditErrorReport);
			this.colibriGroupControlErrorReport.Name = "colibriGroupControlErrorReport";
			// 
			// memoEditErrorReport
			// 
			resources.ApplyResources(this.memoEditErrorReport, "memoEditErrorReport");
			this.memoEditErrorReport.Name = "memoEditErrorReport";
			this.memoEditErrorReport.Properties.ReadOnly = true;
			// 
			// UpdateProgressForm
			// 
			this.AcceptButton = this.simpleButtonPauseResume;
			resources.ApplyResources(this, "$this");
			this.CancelButton = this.simpleButtonCancel;
			this.Controls.Add(this.colibriGroupControlErrorReport);
			this.Controls.Add(this.panelControl1);
			this.Controls.Add(this.gridControlBatchProgress);
			this.Controls.Add(this.simpleButtonPauseResume);
			this.Controls.Add(this.simpleButtonCancel);
			this.Name = "UpdateProgressForm";
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.UpdateProgressForm_Closing);
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.BatchProgressForm_FormClosed);
			((System.ComponentModel.ISupportInitialize)(this.gridControlBatchProgress)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridViewBatchProgress)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.panelControl1)).EndInit();
			this.panelControl1.ResumeLayout(false);
			this.panelControl1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.colibriGroupControlErrorReport)).EndInit();
			this.colibriGroupControlErrorReport.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.memoEditErrorReport.Properties)).EndInit();
			this.ResumeLayout(false);
		}

		private System.ComponentModel.Container components;
		/// <summary>
		/// Turns the integer update type stored in the grid into a localized word. GetFormat
		/// returns this formatter for any requested type. Values outside the three known types give
		/// an empty string, and an ArgumentException from Enum.ToObject, which includes a null
		/// argument, is also caught and gives an empty string.
		/// </summary>
		public class UpdateTypeFormatter : System.IFormatProvider, System.ICustomFormatter
		{
			private static readonly Localization.Abstractions.Literals lit = Localization.Abstractions.Literals.Instance;
			private static readonly UpdateTypeFormatter staticUpdateTypeFormatter = new UpdateTypeFormatter();

			public object GetFormat(Type type)
			{
				return this;
			}

			public string Format(string formatString, object arg, System.IFormatProvider formatProvider)
			{
				var updateTypeString = "";
				try
				{
					// Enum.ToObject turns the boxed int from the Status column back into the enum
					// before it is compared.
					switch ((Selratia.BusinessLayer.BatchRecipeUpdater.UPDATE_TYPE)Enum.ToObject(typeof(Selratia.BusinessLayer.BatchRecipeUpdater.UPDATE_TYPE), arg))
					{
						case Selratia.BusinessLayer.BatchRecipeUpdater.UPDATE_TYPE.UNCHANGED:
							updateTypeString = lit.GetLiteral("UNCHANGED");
							break;

						case Selratia.BusinessLayer.BatchRecipeUpdater.UPDATE_TYPE.OBSOLETE:
							updateTypeString = lit.GetLiteral("OBSOLETE");
							break;

						case Selratia.BusinessLayer.BatchRecipeUpdater.UPDATE_TYPE.UPDATED:
							updateTypeString = lit.GetLiteral("UPDATED");
							break;
					}
				}
				catch (ArgumentException)
				{
				}

				return updateTypeString;
			}

			public string Format(object arg)
			{
				// The format string and provider are ignored, and the call goes to the shared
				// static instance.
				return staticUpdateTypeFormatter.Format(null, arg, null);
			}
		}

		private DevExpress.XtraEditors.GroupControl colibriGroupControlErrorReport;
		private DevExpress.XtraEditors.MemoEdit memoEditErrorReport;
	}
}
