/*
 * Hosts a quality-control view as one step of the recipe wizard and feeds it the task controller's
 * current result and samples. The view is created by a factory only at load time and driven purely
 * through reflection: a QcData object gets the result business object, is assigned to the view and
 * has its change event raised. Four task-state keys, and the step becoming selected, mark the data
 * stale. UpdateData applies pending changes only once the form has been shown and the control is
 * visible, so changes that arrive while hidden wait until it appears.
 */
using Selratia.BusinessObject;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateBlob;
using Selratia.Factory;
using Selratia.Framework;
using Selratia.QC.Model;
using Selratia.Biz.Datasets;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;

namespace Selratia.RecipeCalculation.RecipeWizardSteps
{
	/// <summary>
	/// Summary description for QualityControlControl.
	/// </summary>
	public class QualityControlControl : BaseControl, IRecipeWizardStep, System.ComponentModel.ISupportInitialize
	{
		/// <summary>
		/// Created in the Load handler, not by the designer. Its QCData property and
		/// UpdateVisibilityColormatch method are reached only by reflection.
		/// </summary>
		private System.Windows.Forms.UserControl qcControl;
		/// <summary>
		/// Each change handler sets this, and only a completed UpdateData clears it. A change that
		/// arrives while the control is hidden is therefore applied on the next visible update.
		/// </summary>
		private bool needsUpdate=false;
		/// <summary>
		/// Stays false until the owning form's Shown event, so every UpdateData call before then
		/// returns at once.
		/// </summary>
		private bool isOnScreen=false;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public QualityControlControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary>
		/// The DesignMode guard keeps the designer from touching TaskController or the factory.
		/// Hooking the form's Shown event is what later allows updates to run.
		/// </summary>
		private void QualityControlControl_Load(object sender, System.EventArgs e)
		{
			if (DesignMode == false)
			{
				// events are set here and not InitWithDefaults
				// because local instance is created only at this moment.
				// Other properties are set in InitWithDefaults.
				TaskController.State.StateChanged += new Microsoft.ApplicationBlocks.UIProcess.State.StateChangedEventHandler(State_StateChanged);

				qcControl = SelratiaInstanceFactory.CreateInstanceQCControl();
				qcControl.Dock = DockStyle.Fill;
				Controls.Add(qcControl);

				FindForm().Shown += new EventHandler(QualityControlControl_Shown);
			}
		}

		#region ISupportInitialize Members

		public void BeginInit()
		{
		}

		public void EndInit()
		{
		}

		#endregion

		#region IRecipeWizardStep Members

		public void InitWithPermissions()
		{
		}

		public void InitVisibilityWithTemplate()
		{
		}

		public void InitWithDefaults()
		{
			TaskController.State.StateChanged += new Microsoft.ApplicationBlocks.UIProcess.State.StateChangedEventHandler(State_StateChanged);
		}

        /// <summary>
        /// Each wizard mode case breaks without action, so the mode does not change this step's
        /// setup.
        /// </summary>
        public void InitWithWizardMode()
        {
             switch (TaskController.RecipeWizardMode)
            {
                case RECIPE_WIZARD_MODE.CREATE:
                    {
                        break;
                    }
                case RECIPE_WIZARD_MODE.CREATE_COLORMATCH:
                    {
                        break;
                    }
                case RECIPE_WIZARD_MODE.MODIFY:
                    {
                        break;
                    }
                case RECIPE_WIZARD_MODE.MODIFY_COLORMATCH:
                    {
                        break;
                    }
            }
        }

		/// <summary>
		/// OnSelectedViewChanged compares this key with TaskController.SelectedView to detect that
		/// this step is now selected.
		/// </summary>
		public string GetNavigationValue()
		{
			return "qualityControlControl";
		}

        /// <summary>
        /// Both colormatch modes always show the step. MODIFY follows the template's
        /// IsQualityControlEnabled flag, and CREATE or any other mode gives false.
        /// IsCheatVisibility returning true forces visibility in every mode, so MODIFY with the
        /// flag off still shows the step.
        /// </summary>
        public bool IsVisible()
        {
            bool isVisible = false;

            switch (TaskController.RecipeWizardMode)
            {
                case RECIPE_WIZARD_MODE.CREATE_COLORMATCH:
                case RECIPE_WIZARD_MODE.MODIFY_COLORMATCH:
                    {
                        isVisible = true;
                        break;
                    }
                case RECIPE_WIZARD_MODE.MODIFY:
                    {
                        isVisible = ((ColormatchTemplateDS)TaskController.ColormatchTemplate).IsQualityControlEnabled;
                        break;
                    }
                case RECIPE_WIZARD_MODE.CREATE:
                    {
                        break;
                    }
            }

            return isVisible || Selratia.Biz.Recipe.Visibility.IsCheatVisibility();
        }

		public bool IsValid()
		{
			return true;	
		}

        #endregion

        /// <summary>
        /// Routes four state keys to their handlers; any other key is ignored. When the event comes
        /// from a non-UI thread, BeginInvoke queues the handler on the control's thread with the
        /// same sender and arguments.
        /// </summary>
        public void State_StateChanged(object sender, Microsoft.ApplicationBlocks.UIProcess.StateChangedEventArgs e)
        {
            object[] parameters = new object[] { sender, e };
			switch (e.Key)
			{
				case "{855B565A-14E4-4e21-8728-404BEB1EDF4C}":
					if (InvokeRequired == true)
					{
						BeginInvoke(new EventHandler(OnSelectedViewChanged), parameters);
					}
					else
					{
						OnSelectedViewChanged(sender, e);
					}
					break;
				case "{ABCD4287-F090-430f-B3EF-B4F138FA59BF}":
					if (InvokeRequired == true)
					{
						BeginInvoke(new EventHandler(OnTargetChanged), parameters);
					}
					else
					{
						OnTargetChanged(sender, e);
					}
					break;
				case "{480C455E-B1D1-4228-8676-14A4C4659F9D}":
					if (InvokeRequired == true)
					{
						BeginInvoke(new EventHandler(OnPhysicalChanged), parameters);
					}
					else
					{
						OnPhysicalChanged(sender, e);
					}
					break;
				case "{57CCC70C-312F-483f-BFA1-25602DE2780D}":
					if (InvokeRequired == true)
					{
						BeginInvoke(new EventHandler(OnCalculationParametersChanged), parameters);
					}
					else
					{
						OnCalculationParametersChanged(sender, e);
					}
					break;
			}
        }

		/// <summary>
		/// Acts only when this step is the selected, visible view. Formulation and calculation
		/// parameters are collected before the update so the result reflects the current inputs.
		/// </summary>
		private void OnSelectedViewChanged(object sender, EventArgs e)
		{
			if (TaskController.SelectedView.Equals(GetNavigationValue()) && IsVisible())
			{
				TaskController.CollectFormulationParameters();
				TaskController.CollectCalculationParameters();

				needsUpdate = true;
				UpdateData();
			}
		}

		/// <summary>
		/// Marks the data stale and tries to update; when hidden, the update waits for
		/// VisibleChanged.
		/// </summary>
		internal void OnTargetChanged(object sender, EventArgs e)
		{
			needsUpdate = true;
			UpdateData();
		}

		internal void OnPhysicalChanged(object sender, EventArgs e)
		{
			needsUpdate = true;
			UpdateData();
		}

		internal void OnCalculationParametersChanged(object sender, EventArgs e)
		{
			needsUpdate = true;
			UpdateData();
		}

		private void UpdateData()
		{
			if ((needsUpdate == false) || (Visible==false) || (isOnScreen==false))
			{
				return;
			}

			// Wraps the controller's result keyed by the first Result row's OID, so the result
			// table must hold at least one row.
			Selratia.Biz.Interfaces.IRecipeResult boRes = new Selratia.BusinessObject.RecipeResultImpl(TaskController.Result, ((ResultDS)TaskController.Result).Result[0].Result_OID);

			foreach (SampleBO sampleBO in TaskController.SampleCache.Values)
			{
				// Samples whose first row has SampleType 4 or 6 are pooled as corrected copies
				// made by CopySampleToCorrected; all others are pooled unchanged.
				if ((sampleBO.Sample[0].SampleType == 4) || (sampleBO.Sample[0].SampleType == 6))
				{
					SampleBO correctedSampleBO = new SampleBO();
					TaskController.CopySampleToCorrected(sampleBO, correctedSampleBO);

					boRes.BOPool.PutSamples(correctedSampleBO);
				}
				else
				{
					boRes.BOPool.PutSamples(sampleBO);
				}
			}

			QcData qc = new QcData();

			// Bo is set before the QcData goes to the view and before FireValueChanged is raised
			// with a null argument.
			PropertyInfo prop = qc.GetType().GetProperty("Bo");
			prop.SetValue(qc, boRes, null);

			prop = qcControl.GetType().GetProperty("QCData");
			prop.SetValue(qcControl, qc, null);

			MethodInfo method = qc.GetType().GetMethod("FireValueChanged", new System.Type[]{typeof(object)});
			method.Invoke(qc, new object[] {null});

			// Only the colormatch modes ask the view to switch to its colormatch visibility.
			if (TaskController.RecipeWizardMode == RECIPE_WIZARD_MODE.CREATE_COLORMATCH || TaskController.RecipeWizardMode == RECIPE_WIZARD_MODE.MODIFY_COLORMATCH)
			{
				MethodInfo qcMethod = qcControl.GetType().GetMethod("UpdateVisibilityColormatch", new Type[] { typeof(bool) });
				qcMethod.Invoke(qcControl, new object[] {true});
			}

			// Cleared last, so if any step above throws, the flag stays set and the next trigger
			// retries.
			needsUpdate = false;
		}

		/// <summary>
		/// Unsubscribing makes this run once. VisibleChanged is hooked only here, so visibility
		/// changes before the first show cause no work. Setting isOnScreen and updating then
		/// applies anything gathered during loading.
		/// </summary>
		private void QualityControlControl_Shown(object sender, EventArgs e)
		{
			FindForm().Shown -= new EventHandler(QualityControlControl_Shown);

			VisibleChanged += new EventHandler(QualityControlControl_VisibleChanged);

			isOnScreen = true;
			UpdateData();
		}

		/// <summary>
		/// Becoming visible applies deferred changes; becoming hidden returns at the Visible guard.
		/// </summary>
		private void QualityControlControl_VisibleChanged(object sender, EventArgs e)
		{
			UpdateData();
		}

		#region Component Designer generated code
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// QualityControlControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Name = "QualityControlControl";
			this.Size = new System.Drawing.Size(554, 298);
			this.Load += new System.EventHandler(this.QualityControlControl_Load);
			this.ResumeLayout(false);

		}
		#endregion

		#endregion
	}
}
