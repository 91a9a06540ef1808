/*
 * Shows a wizard step that pairs a custom-properties editor with a recipe-type selector, and keeps
 * both in step with the task controller's state. InitWithDefaults subscribes to state changes, and
 * three specific keys trigger PropagateData, moved onto the UI thread when needed. PropagateData
 * writes the chosen recipe type back to the selected result row. It rebuilds the editor only when
 * the template's hidden or visible-mandatory property lists differ from the cached copies, then
 * sets and restricts the recipe-type selector from the selected or last result and the wizard
 * mode. CollectData and IsValid also store the recipe type and then hand off to the inner editor.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using DevExpress.XtraGrid;
using DevExpress.XtraEditors;

using Selratia.Ui.Validators;
using Selratia.Controls;
using Selratia.Domain;
using Selratia.Biz.Datasets;
using Selratia.Ui;
using Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateBlob;
using Constants = Selratia.Domain.Constants;

namespace Selratia.RecipeCalculation.RecipeWizardSteps
{
	/// <summary>
	/// Summary description for CustomPropsControl.
	/// </summary>
	public class CustomPropsControl : BaseControl, IRecipeWizardStep
	{
        #region Public Methods

        /// <summary>
        /// Last hidden-properties list applied to the editor; null forces a rebuild on the next
        /// PropagateData.
        /// </summary>
        string oldHiddenPropertiesList;
		string oldVisibleMandatoryPropsList;
		private Selratia.Controls.UI.CustomPropertiesControl customPropertiesControl;
		private readonly System.ComponentModel.Container components;
		internal Selratia.Controls.RecipeTypeSelectionControl recipeTypeSelectionControl;

        public CustomPropsControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// Null caches make the first PropagateData rebuild the editor whenever
			// CustomProperties is set.
			oldHiddenPropertiesList = null;
			oldVisibleMandatoryPropsList = null;
		}

	#region IRecipeWizardStep Members

		///<summary>
		/// Initialize GUI controls with defaults
		///</summary>
		public void InitWithDefaults()
		{
			// Once subscribed, the step refreshes itself whenever one of the watched state keys
			// changes.
			this.TaskController.State.StateChanged +=new Microsoft.ApplicationBlocks.UIProcess.State.StateChangedEventHandler(State_StateChanged);
		}

		/// <summary>
		/// InitWithWizardMode
		/// </summary>
		public void InitWithWizardMode()
		{}

		/// <summary>
		/// InitWithPermissions
		/// </summary>
		public void InitWithPermissions()
		{}

		/// <summary>
		/// State_StateChanged
		/// </summary>
		public void State_StateChanged(object sender, Microsoft.ApplicationBlocks.UIProcess.StateChangedEventArgs e)
		{
			// Packed for BeginInvoke so they match the PropagateData(object, EventArgs) overload.
			object [] args = {sender, e};
			switch (e.Key)
			{
				case "{4A2EAE01-F60A-49da-927C-A7882E52D6BA}":
				case "{445E0D6A-20B1-4515-B468-40B3EF7D0E86}":
				case "{DF97C40A-531D-4ddb-A31B-A98422D5C5B9}":
				// State changes may be raised off the UI thread; BeginInvoke queues the refresh
				// and returns without waiting for it.
				if (InvokeRequired) // execute on UI thread
				{
							BeginInvoke(new EventHandler(PropagateData), args);
						}
						else
						{
							PropagateData(sender, e);
						}
						break;
				// Any other state key leaves the step untouched.
				default:
					break;
				}
		}

		/// <summary>
		/// PropagateData
		/// </summary>
		private void PropagateData(object sender, EventArgs e)
		{
			PropagateData();
		}

		/// <summary>
		/// PropagateData
		/// </summary>
		public void PropagateData()
		{
			// To remember which recipetype is selected, set it here
			if(TaskController.SelectedResultRow != null)
				TaskController.SelectedResultRow.RecipeType = (int)this.recipeTypeSelectionControl.RecipeType;
			
			String newListOfHiddenProperties = TaskController.ColormatchTemplate.TheCustomPropertiesControlStateRow.ListOfHiddenProperties;
			String newListOfVisibleMandatoryProperties = TaskController.ColormatchTemplate.TheCustomPropertiesControlStateRow.ListOfVisibleMandatoryProperties;
			// Rebuild only if a cache is null or either list changed. For example, old hidden "A"
			// and new "A;B" rebuilds, while identical lists skip the rebuild and leave the editor
			// as it is.
			if(oldHiddenPropertiesList == null ||
				!oldHiddenPropertiesList.Equals(newListOfHiddenProperties) ||
				oldVisibleMandatoryPropsList == null ||
				!oldVisibleMandatoryPropsList.Equals(newListOfVisibleMandatoryProperties))
			{
				// With no custom properties the editor is just cleared and the caches stay
				// unchanged, so the next call checks again.
				if (TaskController.CustomProperties == null)
				{
					customPropertiesControl.Clear();
				}
				else
				{
					customPropertiesControl.PropertiesBO = TaskController.CustomProperties;
					// Private properties are validated only when not editing a template.
					customPropertiesControl.ValidatePrivateProperties = !TaskController.IsTemplate;
					customPropertiesControl.CustomPropertiesType = Constants.CustomPropertiesType.RESULT;
					// Current editor input is collected before visibility is recomputed from the
					// new lists.
					customPropertiesControl.CollectData();
					TaskController.CustomProperties.UpdateVisibility(newListOfHiddenProperties, newListOfVisibleMandatoryProperties);
					// AcceptChanges commits every pending row change, so the visibility update is
					// not left as an unsaved edit.
					customPropertiesControl.PropertiesBO.DataSet.AcceptChanges();

					// Clearing and repopulating reloads the editor from the updated properties
					// object.
					customPropertiesControl.Clear();
					customPropertiesControl.PropagateData();
					// Caches are updated only after a completed rebuild.
					oldHiddenPropertiesList = newListOfHiddenProperties;
					oldVisibleMandatoryPropsList = newListOfVisibleMandatoryProperties;
				}
			}
			ResultDS.ResultRow selectedResultRow = TaskController.SelectedResultRow;
			
			// In case the recipecalculation was done without visibility for the customproperties -> there is no SelectedResultRow
			// in this case take the last result
			if(selectedResultRow == null && TaskController.Result != null && TaskController.Result.Result.Count > 0)
			{
				// Falls back to the last result; with 3 results that is index 2.
				selectedResultRow = TaskController.Result.Result[TaskController.Result.Result.Count - 1];
			}
			if(selectedResultRow != null)
			{
				Constants.RECIPE_TYPE recipeType = (Constants.RECIPE_TYPE)selectedResultRow.RecipeType;

				this.recipeTypeSelectionControl.RecipeType = recipeType;
				// A non-production type locks out the production choice, and nothing here
				// re-enables it.
				if (recipeType != Constants.RECIPE_TYPE.PRODUCTION)
				{
					this.recipeTypeSelectionControl.EnabledProduction = false;
				}
			}
			// for all other recipewizardmodes
				// enable only product recipe (disable other selections of recipetype)
			if( TaskController.RecipeWizardMode != Constants.RECIPE_WIZARD_MODE.COLORMATCH)
			{
				// Outside COLORMATCH mode production and master are both disabled, even after the
				// choice above.
				this.recipeTypeSelectionControl.EnabledProduction = false;
				this.recipeTypeSelectionControl.EnabledMaster = false;
			}
		}

		/// <summary>
		/// CollectData
		/// </summary>
		public void CollectData()
		{
			// The inner result is discarded here; IsValid returns it instead.
			this.customPropertiesControl.CollectData();
			// To remember which recipetype is selected, set it here
			if(TaskController.SelectedResultRow != null)
				TaskController.SelectedResultRow.RecipeType = (int)this.recipeTypeSelectionControl.RecipeType;
		}

		/// <summary>
		/// GetNavigationValue
		/// </summary>
		public string GetNavigationValue()
		{
			// Fixed key this step reports for navigation.
			return "customPropertiesControl";		
		}

		/// <summary>
		/// IsVisible
		/// </summary>
		public bool IsVisible()
		{
			bool visible = false;
			// Modes not listed leave the step hidden unless cheat visibility applies.
			switch (TaskController.RecipeWizardMode)
			{
				case Constants.RECIPE_WIZARD_MODE.CUSTOM_MIX:
				case Constants.RECIPE_WIZARD_MODE.FULL_MODE:
					visible = true;
					break;
				case Constants.RECIPE_WIZARD_MODE.WORKFLOW:
				case Constants.RECIPE_WIZARD_MODE.COLORMATCH:
					visible = TaskController.ColormatchTemplate.IsCustomPropertiesControlEnabled;
					break;
			}
			// Cheat visibility shows the step regardless of mode or template.
			return (visible || Biz.Recipe.Visibility.IsCheatVisibility());
		}

		public void InitVisibilityWithTemplate()
		{}

		/// <summary>
		/// IsValid
		/// </summary>
		public bool IsValid()
		{
			// To remember which recipetype is selected, set it here
			if(TaskController.SelectedResultRow != null)
				TaskController.SelectedResultRow.RecipeType = (int)this.recipeTypeSelectionControl.RecipeType;
			// Validity is whatever the inner editor's CollectData returns, so validating also
			// collects its input.
			return this.customPropertiesControl.CollectData();
		}
	#endregion

	#endregion


	#region Component Designer generated code
	
	/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if(disposing && components != null)
			{
				components.Dispose();
			}
			// The base control is disposed after the owned components.
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CustomPropsControl));
			this.customPropertiesControl = new Selratia.Controls.UI.CustomPropertiesControl();
			this.recipeTypeSelectionControl = new Selratia.Controls.RecipeTypeSelectionControl();
			DevExpress.XtraEditors.GroupControl groupControlCustomProperties = new DevExpress.XtraEditors.GroupControl();
			((System.ComponentModel.ISupportInitialize)(groupControlCustomProperties)).BeginInit();
			groupControlCustomProperties.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupControlCustomProperties
			// 
			resources.ApplyResources(groupControlCustomProperties, "groupControlCustomProperties");
			groupControlCustomProperties.Controls.Add(this.customPropertiesControl);
			groupControlCustomProperties.Name = "groupControlCustomProperties";
			// 
			// customPropertiesControl
			// 
			resources.ApplyResources(this.customPropertiesControl, "customPropertiesControl");
			this.customPropertiesControl.LookAndFeel.UseDefaultLookAndFeel = false;
			this.customPropertiesControl.Name = "customPropertiesControl";
			// 
			// recipeTypeSelectionControl
			// 
			resources.ApplyResources(this.recipeTypeSelectionControl, "recipeTypeSelectionControl");
			this.recipeTypeSelectionControl.Name = "recipeTypeSelectionControl";
			// 
			// CustomPropsControl
			// 
			this.Controls.Add(this.recipeTypeSelectionControl);
			this.Controls.Add(groupControlCustomProperties);
			this.Name = "CustomPropsControl";
			resources.ApplyResources(this, "$this");
			((System.ComponentModel.ISupportInitialize)(groupControlCustomProperties)).EndInit();
			groupControlCustomProperties.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
		#endregion
	}
}
