/*
 * Presents the expert-system step of the recipe wizard. It holds an on/off switch, a grid of
 * expert applications, one combo box per expert group of the current colorant set, a
 * keep-bad-ingredients check box, and two exposed colorant-set lookups with aliases. Task-state
 * notifications reach State_StateChanged and are moved to the UI thread. A colorant-set change
 * rebuilds the combo boxes from ExpertSystem.GetExpertSystem, and a parameters change reloads the
 * stored selections of the current application. CollectExpertSystemParameters writes the UI back
 * into TaskController.ExpertSystemParameters and has to run before applicationId changes, as the
 * grid focus handler and the new-application button do. InitWithDefaults subscribes to the state
 * notifications.
 */
namespace Selratia.RecipeCalculation.RecipeWizardSteps
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Drawing;
	using System.IO;
	using System.Linq;
	using System.Windows.Forms;

	using DevExpress.XtraGrid.Views.Base;

	using Selratia.Biz.Datasets;
	using Selratia.Biz.Recipe;
	using Selratia.Data.Recipe;

	using Selratia.Domain.DbEntities.ColorantSetAggregate;
	using Selratia.Domain.DbEntities.JobAggregate.ExpertSystemParametersBlob;

	using Selratia.Framework.Interfaces;
	using Selratia.Framework.SequentialGuids;
	using DevExpress.XtraEditors;

	using Microsoft.ApplicationBlocks.UIProcess;
	using Selratia.Localization.Abstractions;
	using Selratia.Domain.Abstractions.Factory;
    using DevExpress.XtraGrid.Views.Grid;
    using Selratia.Biz.Temporary;

	/// <summary>
	/// Summary description for ExpertSystemControl.
	/// </summary>
	public class ExpertSystemControl :
		BaseControl
		, IRecipeWizardStep
	{
		/// <summary>
		/// Catalogue of expert groups, options and keys for the current colorant set, fetched on
		/// each colorant-set change. It is null until then, and CleanupExpertSystemParameters does
		/// nothing while it is null.
		/// </summary>
		private ExpertSystemDS expertSystemDS = null;

		/// <summary>
		/// Application whose options the combo boxes show and whose rows
		/// CollectExpertSystemParameters rewrites. Guid.Empty means none yet, and
		/// OnExpertSystemParametersChanged then takes the default application's id.
		/// </summary>
		private Guid applicationId;

		/// <summary>
		/// One editor per expert group, in ExpertGroup row order. It starts empty, so
		/// ResetExpertOptions and SetExpertOption do nothing before a colorant set has loaded.
		/// </summary>
		private ExpertSystemEditor[] expertSystemEditors = new ExpertSystemEditor[0];

		/// <summary>
		/// While true, switching the radio on does not re-enable the lower part.
		/// </summary>
		private bool controlsDisabled;

		private DevExpress.Utils.AppearanceObject appearance;

		/// <summary>
		/// The step's appearance as the DevExpress user control kept it (the designer sets its back
		/// colour); a used back colour is put on the control.
		/// </summary>
		public DevExpress.Utils.AppearanceObject Appearance
		{
			get
			{
				// Created on first access, which the designer code triggers through
				// Appearance.BackColor. The Changed handler is attached once, together with the
				// object.
				if (this.appearance == null)
				{
					this.appearance = new DevExpress.Utils.AppearanceObject();
					this.appearance.Changed += (s, e) =>
					{
						if (this.appearance.Options.UseBackColor && !this.appearance.BackColor.IsEmpty)
						{
							this.BackColor = this.appearance.BackColor;
						}
					};
				}

				return this.appearance;
			}
		}

		/// <summary>
		/// Null when ServiceLocator has no object factory; every use goes through ?., so logging is
		/// then skipped.
		/// </summary>
		private static readonly IColibriLogger log = ServiceLocator.ObjectFactory?.Create<IColibriLogger>();


		private DevExpress.XtraEditors.RadioGroup radioIsExpertSystemOn;
		private DevExpress.XtraEditors.XtraScrollableControl panelExpertSystemParameters;
		private DevExpress.XtraEditors.GroupControl groupBoxExpertSystemState;
		private DevExpress.XtraEditors.GroupControl groupControlApplication;
		private DevExpress.XtraEditors.SimpleButton simpleButtonNewApplication;
		private DevExpress.XtraGrid.GridControl gridControlApplications;
		private DevExpress.XtraGrid.Views.Grid.GridView gridViewApplications;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumnName;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumnRemove;
		private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit repositoryItemButtonEditRemove;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumnDefaultApplication;
		private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEditDefault;
		private DevExpress.XtraEditors.SplitContainerControl splitContainerControlExpertSystem;
		private DevExpress.XtraEditors.GroupControl groupControlParameters;
		private DevExpress.XtraEditors.PanelControl panelPanelBottom;
		private DevExpress.XtraEditors.PanelControl panelUpper;
        private CheckEdit checkEditKeepBadIngredinets;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components;

        private GroupControl groupControlExposed;
        private LookUpEdit lookUpEditColorantSet1;
        private DevExpress.XtraEditors.LabelControl labelControlColorantSet2;
        private LabelControl labelControlColorantSet1;
        private LookUpEdit lookUpEditColorantSet2;
        private LabelControl labelControlExposed2Alias;
        private LabelControl labelControlExposed1Alias;
        private TextEdit textEditExposedAlias2;
        private TextEdit textEditExposedAlias1;

		public ExpertSystemControl()
		{
			InitializeComponent();

			// Set after InitializeComponent so the localized REMOVE literal replaces the caption
			// loaded from resources.
			this.repositoryItemButtonEditRemove.Buttons[0].Caption = Literals.Instance.GetLiteral("REMOVE");
		}

		private void State_StateChanged(object sender, StateChangedEventArgs e)
		{
			object[] args = new object[] { sender, e };

			// Only two keys are handled and any other key is ignored. The first rebuilds the group
			// editors for a new colorant set; the second reloads the stored selections. When
			// raised off the UI thread, the handler is queued with BeginInvoke so the controls are
			// touched only on their own thread.
			switch ((string)e.Key)
			{
				case "{1983B2C3-2871-4fd1-8004-F425E5BF2CC5}":
					if (this.InvokeRequired)
					{
						this.BeginInvoke(new EventHandler(OnColorantSetChanged), args);
					}
					else
					{
						OnColorantSetChanged(sender, e);
					}
					break;

				case "{217E3D1A-D052-44c6-ACA2-A2483DA862D7}":
					if (this.InvokeRequired)
					{
						this.BeginInvoke(new EventHandler(OnExpertSystemParametersChanged), args);
					}
					else
					{
						OnExpertSystemParametersChanged(sender, e);
					}
					break;
			}
		}

		/// <summary>
		/// Reloads the UI from the shared parameters. It drops rows whose keys left the catalogue,
		/// binds the application grid, and resets every combo to its off item. It then selects the
		/// stored option of each group for the current application, so a group with no stored row
		/// stays off.
		/// </summary>
		private void OnExpertSystemParametersChanged(object sender, EventArgs e)
		{
			CleanupExpertSystemParameters();

            var expertSystemParametersBO = TaskController.ExpertSystemParameters;
			expertSystemParametersBO.SetDefaultApplication();

			this.gridControlApplications.DataSource = TaskController.ExpertSystemParameters.ExpertApplication;

			// A chosen application survives reloads; only when none is chosen does it fall back to
			// the default application.
			if (this.applicationId == Guid.Empty)
			{
				this.applicationId = expertSystemParametersBO.GetDefaultApplicationOid();
			}

			this.ResetExpertOptions();

			var table = expertSystemParametersBO.ExpertSystemParameter;
			for (int i = 0; i < table.Count; i++)
			{
				if (table[i].Application_OID == this.applicationId)
				{
					this.SetExpertOption(table[i].ExpertGroup_OID, table[i].ExpertOption_OID);
				}
			}


			var expApp = expertSystemParametersBO.ExpertApplication.FindByApplication_OID(this.applicationId);
			// A missing application row leaves the box unchecked.
			this.checkEditKeepBadIngredinets.Checked = expApp != null && expApp.KeepBadIngredientsOrDefault;




			// Focuses the grid row of the current application. GetRowHandle maps the table index
			// to a grid row handle, and the first match ends the search.
			for (int i = 0; i < expertSystemParametersBO.ExpertApplication.Count; i++)
			{
				if (expertSystemParametersBO.ExpertApplication[i].Application_OID == this.applicationId)
				{
					int handle = this.gridViewApplications.GetRowHandle(i);
					this.gridViewApplications.FocusedRowHandle = handle;
					break;
				}
			}


			// Only the first Exposed row is used. Without one, both lookups get Guid.Empty and the
			// aliases fall back to the localized default names.
			ExpertSystemParametersDS.ExposedRow exposed = expertSystemParametersBO.Exposed.FirstOrDefault();
			this.lookUpEditColorantSet1.EditValue = exposed?.GetColorantSetOid1() ?? Guid.Empty;
			this.textEditExposedAlias1.EditValue = exposed?.GetColorantSetAlias1() ?? LiteralsResx.ExposedColorantSet1;
			this.lookUpEditColorantSet2.EditValue = exposed?.GetColorantSetOid2() ?? Guid.Empty;
			this.textEditExposedAlias2.EditValue = exposed?.GetColorantSetAlias2() ?? LiteralsResx.ExposedColorantSet2;
        }

		/// <summary>
		/// Deletes stored parameter rows and ingredient expert-key rows whose ExpertKey is not in
		/// the catalogue. Both tables are walked from the end, so removing a row never shifts an
		/// index still to visit. AcceptChanges then makes the deletions final. Example: catalogue
		/// keys {A, B} and stored rows A and C leave only A.
		/// </summary>
		private void CleanupExpertSystemParameters()
		{
            ExpertSystemParametersDS.ExpertSystemParameterDataTable expSysParam = TaskController.ExpertSystemParameters.ExpertSystemParameter;
            // Returns without change when there is no catalogue, no colorant set or no stored
            // parameter row. In that case the ingredient rows are also left untouched.
            if (TaskController.ExpertSystemParameters == null || expertSystemDS == null || TaskController.ColorantSet == null || expSysParam.Count == 0)
            {
                return;
            }

            ISet<string> expertKeys = new HashSet<string>();
            foreach (var key  in expertSystemDS.ExpertKey)
            {
                expertKeys.Add(key.ExpertKey);
            }

            // Remove any expert params from the ExpertSystemDS that no longer exist in the colorant set
            for (int i = expSysParam.Count - 1; i >= 0; i--)
            {
                string expertKey = expSysParam[i].ExpertKey;
                if (!expertKeys.Contains(expertKey))
                {
                    expSysParam[i].Delete();
                }
            }
            expSysParam.AcceptChanges();

            // Clean up Expert Parameters in ingredients themselves
            for (int i = TaskController.ColorantSet.Ingredient_ExpertKey.Count - 1; i >= 0; i--)
            {
                ColorantSetDS.Ingredient_ExpertKeyRow ingredientRow = TaskController.ColorantSet.Ingredient_ExpertKey[i];
                // Skipped because reading a column of a deleted DataRow throws.
                if (ingredientRow.RowState == System.Data.DataRowState.Deleted)
                {
                    continue;
                }
                string expertKey = ingredientRow.ExpertKey;
                if (!expertKeys.Contains(expertKey))
                {
                    ingredientRow.Delete();
                }
            }
            TaskController.ColorantSet.Ingredient_ExpertKey.AcceptChanges();

        }

		/// <summary>
		/// Rebuilds the parameter panel for the current colorant set. Old editors are disposed, the
		/// catalogue is fetched, and a label plus pick-only combo box is created for each expert
		/// group. The method ends by rebinding the application grid and filling both
		/// exposed-colorant-set lookups.
		/// </summary>
		private void OnColorantSetChanged(object sender, EventArgs e)
		{
			// remove all expert system browsers
			foreach (Control control in this.panelExpertSystemParameters.Controls.Cast<Control>().ToList())
			{
				control.Dispose();
			}
			this.panelExpertSystemParameters.Controls.Clear();

            // With no colorant set rows, the panel stays empty and nothing else is rebuilt.
            if (TaskController.ColorantSet?.ColorantSet == null || TaskController.ColorantSet.ColorantSet.Count == 0)
            {
				return;
			}

			this.expertSystemDS = ExpertSystem.GetExpertSystem(
				TaskController.ColorantSet.ColorantSet_OID,
				SequentialGuidCreator.NewGuid());

			// The whole catalogue is written as XML only when debug logging is on. ASCII decoding
			// turns any non-ASCII character into '?'.
			if(log?.IsDebugEnabled == true)
			{
				MemoryStream memoryStream = new MemoryStream();
				this.expertSystemDS.WriteXml(memoryStream);
				log?.Debug(System.Text.Encoding.ASCII.GetString(memoryStream.ToArray()));
			}

			this.expertSystemEditors = new ExpertSystemEditor[this.expertSystemDS.ExpertGroup.Count];

			const int VERTICAL_OFFSET = 26;
			// Rows are packed tighter for more than four groups: 26 pixels apart for up to four,
			// 22 for five or more. Example: with six groups, the third (i = 2) sits at y = 6 + 2 ×
			// 22 = 50, with its label at x 16 and its combo at x 240.
			int verticalOffset = this.expertSystemEditors.Length > 4 ? VERTICAL_OFFSET - 4 : VERTICAL_OFFSET;

			for (int i = 0; i < this.expertSystemEditors.Length; i++)
			{
				this.expertSystemEditors[i] = new ExpertSystemEditor();

				this.expertSystemEditors[i].ExpertGroup_OID = this.expertSystemDS.ExpertGroup[i].ExpertGroup_OID;

				this.expertSystemEditors[i].label = new DevExpress.XtraEditors.LabelControl();
				this.expertSystemEditors[i].label.Text = this.expertSystemDS.ExpertGroup[i].Name;
				this.expertSystemEditors[i].label.Size = new System.Drawing.Size(208, 19);
				this.expertSystemEditors[i].label.ImeMode = System.Windows.Forms.ImeMode.NoControl;
				this.expertSystemEditors[i].label.Location = new System.Drawing.Point(16, 6 + (i * verticalOffset));
				this.expertSystemEditors[i].label.Name = "label" + (this.expertSystemDS.ExpertGroup[i].Name);
				this.expertSystemEditors[i].label.TabIndex = 0;

				this.expertSystemEditors[i].comboBox = new DevExpress.XtraEditors.ComboBoxEdit();
				this.expertSystemEditors[i].comboBox.EditValue = "";
				this.expertSystemEditors[i].comboBox.Location = new System.Drawing.Point(240, 6 + (i * verticalOffset));
				this.expertSystemEditors[i].comboBox.Name = "comboBox" + (this.expertSystemDS.ExpertGroup[i].Name);
				this.expertSystemEditors[i].comboBox.Size = new System.Drawing.Size(264, 19);
				// Tab order follows group order, while every label keeps TabIndex 0.
				this.expertSystemEditors[i].comboBox.TabIndex = i + 1;
				this.expertSystemEditors[i].comboBox.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Default;
				// DisableTextEditor blocks typing, so the selection is always one of the items
				// added below.
				this.expertSystemEditors[i].comboBox.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
				this.expertSystemEditors[i].comboBox.Properties.DropDownRows = 10;

				ExpertSystemDS.ExpertOptionRow[] expertOptionRows = this.expertSystemDS.ExpertGroup[i].GetExpertOptionRows();

				// Item 0 is always the off entry, with no keys and an empty option id;
				// ResetExpertOptions relies on this by selecting index 0.
				expertSystemEditors[i].comboBox.Properties.Items.Add(new ItemObject(RecipeCalculationHelper.EXPERT_PARAMETER_OFF));
				
				foreach (ExpertSystemDS.ExpertOptionRow expertOptionRow in expertOptionRows)
				{
					// Each option item holds its own set of parameter rows built from the option's
					// keys. CollectExpertSystemParameters later copies these rows under the
					// current application.
					this.expertSystemEditors[i].comboBox.Properties.Items.Add(new ItemObject(expertOptionRow.Name, expertOptionRow.GetExpertKeyRows(), expertOptionRow.ExpertOption_OID));
				}

				this.expertSystemEditors[i].comboBox.SelectedIndex = 0;

				this.panelExpertSystemParameters.Controls.Add(this.expertSystemEditors[i].comboBox);
				this.panelExpertSystemParameters.Controls.Add(this.expertSystemEditors[i].label);
			}
			this.gridControlApplications.DataSource = TaskController.ExpertSystemParameters.ExpertApplication;

            // fill colorantsets in two lookups for exposed parameters
            ColorantSetList list = new ColorantSetList();
            // The '-' entry maps to Guid.Empty, the value this class uses for no exposed colorant
            // set.
            list.Add(new ColorantSetEntry("-", Guid.Empty));
            // Both lookups share this one list, sorted by name.
            foreach (IColorantSetPreview colorantSet in TaskController.ColorantSetPreviews.OrderBy(i => i.Name)) //fill in alphabetical order
            {
                list.Add(new ColorantSetEntry(colorantSet.Name, colorantSet.Oid));
            }
            lookUpEditColorantSet1.Properties.DataSource = list;
            lookUpEditColorantSet1.Properties.DisplayMember = "Name";
            lookUpEditColorantSet1.Properties.ValueMember = "Oid";
            lookUpEditColorantSet2.Properties.DataSource = list;
            lookUpEditColorantSet2.Properties.DisplayMember = "Name";
            lookUpEditColorantSet2.Properties.ValueMember = "Oid";
		}

		private void ResetExpertOptions()
		{
			foreach(ExpertSystemEditor controlGroup in this.expertSystemEditors)
			{
				controlGroup.comboBox.SelectedIndex = 0;
			}
		}

		/// <summary>
		/// Looks in the editor of the given group and selects the first item whose option id
		/// matches. An unknown group or option leaves the selection unchanged. An empty option id
		/// would pick the off item.
		/// </summary>
		private void SetExpertOption(Guid expertGroupOID, Guid expertOptionOID)
		{
			foreach(ExpertSystemEditor controlGroup in this.expertSystemEditors)
			{
				if (expertGroupOID == controlGroup.ExpertGroup_OID)
				{
					for (int i = 0; i < controlGroup.comboBox.Properties.Items.Count; i++)
					{
						if (controlGroup.comboBox.Properties.Items[i] is ItemObject item)
						{
							if (expertOptionOID == item.expertOption_OID)
							{
								controlGroup.comboBox.SelectedIndex = i;
								return;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Replaces the designer's radio items with localized ON and OFF items whose values are
		/// true and false. radioIsExpertSystemOn_SelectedIndexChanged casts EditValue to bool, so
		/// these values must stay booleans.
		/// </summary>
		private void ExpertSystemControl_Load(object sender, System.EventArgs e)
		{
			Literals literals = Literals.Instance;
			this.radioIsExpertSystemOn.Properties.Items.Clear();
			this.radioIsExpertSystemOn.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
						new DevExpress.XtraEditors.Controls.RadioGroupItem(true, literals.GetLiteral("ON")),
						new DevExpress.XtraEditors.Controls.RadioGroupItem(false, literals.GetLiteral("OFF"))});
		}

		public void EnableControls(bool enabled)
		{
			// Recorded so that the on/off switch cannot re-enable the lower part while the step is
			// disabled.
			this.controlsDisabled = !enabled;
			this.panelUpper.Enabled = enabled;
			this.EnableLowerPart(enabled);
		}

		/// <summary>
		/// Covers the parameter editors, the application grid and its button, and the rest of the
		/// parameters group; the upper panel with the switch is left alone.
		/// </summary>
		private void EnableLowerPart(bool enabled)
		{
			this.EnablePanelExpertSystemParameters(enabled);
			this.simpleButtonNewApplication.Enabled = enabled;
			this.gridControlApplications.Enabled = enabled;
			this.groupControlApplication.Enabled = enabled;
			this.EnableGroupControlParameters(enabled);
		}

		/// <summary>
		/// Stores the switch in the shared parameters. Unless the step is disabled, it enables the
		/// lower part only while the switch is on. InitWithDefaults and InitWithWizardMode call it
		/// with null arguments, so it reads the radio and not its arguments.
		/// </summary>
		private void radioIsExpertSystemOn_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			var isExpertSystemOn = (bool)this.radioIsExpertSystemOn.EditValue;
			TaskController.ExpertSystemParameters.IsExpertSystemSwitchedOn = isExpertSystemOn;

			if (!this.controlsDisabled)
			{
				this.EnableLowerPart(isExpertSystemOn);
			}
		}

		private void EnableGroupControlParameters(bool enabled)
		{
			// The parameter panel itself is skipped by name; its child editors are handled by
			// EnablePanelExpertSystemParameters.
			foreach (Control control in this.groupControlParameters.Controls)
			{
				if (control.Name != this.panelExpertSystemParameters.Name)
				{
					control.Enabled = enabled;
				}
			}
		}

		private void EnablePanelExpertSystemParameters(bool enabled)
		{
			foreach (Control control in this.panelExpertSystemParameters.Controls)
			{
				control.Enabled = enabled;
			}
		}

		#region IRecipeWizardStep Members

		/// <summary>
		/// Subscribes to task-state changes. In concrete and wallcovering modes it hides adding and
		/// removing applications and makes the grid read-only. The switch is then loaded and
		/// applied, and both exposed lookups are cleared to Guid.Empty with empty aliases.
		/// </summary>
		public void InitWithDefaults()
		{
			TaskController.State.StateChanged += new Microsoft.ApplicationBlocks.UIProcess.State.StateChangedEventHandler(this.State_StateChanged);

			if (TaskController.RecipeWizardMode == Domain.Constants.RECIPE_WIZARD_MODE.CONCRETE ||
				TaskController.RecipeWizardMode == Domain.Constants.RECIPE_WIZARD_MODE.WALLCOVERING)
			{
                this.simpleButtonNewApplication.Visible = false;
                this.gridControlApplications.Width = this.groupControlApplication.Width - 12;
                this.repositoryItemButtonEditRemove.Enabled = false;
                this.gridColumnRemove.Visible = false;

                this.gridViewApplications.OptionsBehavior.Editable = false;
            }

			this.radioIsExpertSystemOn.EditValue = TaskController.ExpertSystemParameters.IsExpertSystemSwitchedOn;
			this.radioIsExpertSystemOn_SelectedIndexChanged(null, null);

            // init exposed parameters
            this.lookUpEditColorantSet1.EditValue = Guid.Empty; //set to none/blank;
            this.lookUpEditColorantSet2.EditValue = Guid.Empty; //set to none/blank;
            // Set after the lookups because their EditValueChanged handlers overwrite the aliases
            // with the lookup text.
            this.textEditExposedAlias1.EditValue = "";
            this.textEditExposedAlias2.EditValue = "";
        }

		public void InitWithWizardMode()
		{
			// Reapplies only the on/off switch, without subscribing to state changes again.
			this.radioIsExpertSystemOn.EditValue = TaskController.ExpertSystemParameters.IsExpertSystemSwitchedOn;
			this.radioIsExpertSystemOn_SelectedIndexChanged(null, null);
		}

		public void InitVisibilityWithTemplate()
		{
		}

		public void InitWithPermissions()
		{
		}

		public string GetNavigationValue()
		{
			return "expertSystemControl";
		}

		/// <summary>
		/// Visible in automotive and new-entry modes. In concrete and wallcovering modes it is
		/// visible only when the template's first control-state row holds a non-null true flag. In
		/// other modes it is hidden. IsCheatVisibility returning true shows it in any mode.
		/// </summary>
		public bool IsVisible()
		{
			bool retValue = false;
			switch (TaskController.RecipeWizardMode)
			{
				case Domain.Constants.RECIPE_WIZARD_MODE.AUTOMOTIVE:
				case Domain.Constants.RECIPE_WIZARD_MODE.NEW_ENTRY:
					retValue = true;
					break;
				case Domain.Constants.RECIPE_WIZARD_MODE.CONCRETE:
					// The null test comes first because reading a null typed DataSet column
					// throws.
					retValue =	!TaskController.ColormatchTemplate.ExpertSystemControlState[0].IsIsExpertSystemControlEnabledNull() &&
								TaskController.ColormatchTemplate.ExpertSystemControlState[0].IsExpertSystemControlEnabled;
					break;
				case Domain.Constants.RECIPE_WIZARD_MODE.WALLCOVERING:
					retValue =	!TaskController.ColormatchTemplate.ExpertSystemControlState[0].IsIsExpertSystemControlEnabledNull() &&
								TaskController.ColormatchTemplate.ExpertSystemControlState[0].IsExpertSystemControlEnabled;
					break;
			}

			retValue = retValue || Visibility.IsCheatVisibility();

			return retValue;
		}

		public bool IsValid()
		{
			// This step never blocks navigation.
			return true;
		}

		#endregion

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExpertSystemControl));
            DevExpress.XtraEditors.Controls.EditorButtonImageOptions editorButtonImageOptions1 = new DevExpress.XtraEditors.Controls.EditorButtonImageOptions();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject1 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject2 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject3 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject4 = new DevExpress.Utils.SerializableAppearanceObject();
            splitContainerControlExpertSystem = new DevExpress.XtraEditors.SplitContainerControl();
            panelUpper = new DevExpress.XtraEditors.PanelControl();
            groupControlApplication = new DevExpress.XtraEditors.GroupControl();
            gridControlApplications = new DevExpress.XtraGrid.GridControl();
            gridViewApplications = new DevExpress.XtraGrid.Views.Grid.GridView();
            gridColumnName = new DevExpress.XtraGrid.Columns.GridColumn();
            gridColumnDefaultApplication = new DevExpress.XtraGrid.Columns.GridColumn();
            repositoryItemCheckEditDefault = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            gridColumnRemove = new DevExpress.XtraGrid.Columns.GridColumn();
            repositoryItemButtonEditRemove = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            simpleButtonNewApplication = new DevExpress.XtraEditors.SimpleButton();
            groupBoxExpertSystemState = new DevExpress.XtraEditors.GroupControl();
            radioIsExpertSystemOn = new DevExpress.XtraEditors.RadioGroup();
            panelPanelBottom = new DevExpress.XtraEditors.PanelControl();
            groupControlExposed = new DevExpress.XtraEditors.GroupControl();
            textEditExposedAlias2 = new DevExpress.XtraEditors.TextEdit();
            textEditExposedAlias1 = new DevExpress.XtraEditors.TextEdit();
            labelControlExposed2Alias = new DevExpress.XtraEditors.LabelControl();
            labelControlExposed1Alias = new DevExpress.XtraEditors.LabelControl();
            labelControlColorantSet2 = new DevExpress.XtraEditors.LabelControl();
            labelControlColorantSet1 = new DevExpress.XtraEditors.LabelControl();
            lookUpEditColorantSet2 = new DevExpress.XtraEditors.LookUpEdit();
            lookUpEditColorantSet1 = new DevExpress.XtraEditors.LookUpEdit();
            groupControlParameters = new DevExpress.XtraEditors.GroupControl();
            checkEditKeepBadIngredinets = new DevExpress.XtraEditors.CheckEdit();
            panelExpertSystemParameters = new DevExpress.XtraEditors.XtraScrollableControl();
            ((System.ComponentModel.ISupportInitialize)splitContainerControlExpertSystem).BeginInit();
            ((System.ComponentModel.ISupportInitialize)splitContainerControlExpertSystem.Panel1).BeginInit();
            splitContainerControlExpertSystem.Panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)splitContainerControlExpertSystem.Panel2).BeginInit();
            splitContainerControlExpertSystem.Panel2.SuspendLayout();
            splitContainerControlExpertSystem.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)panelUpper).BeginInit();
            panelUpper.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)groupControlApplication).BeginInit();
            groupControlApplication.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)gridControlApplications).BeginInit();
            ((System.ComponentModel.ISupportInitialize)gridViewApplications).BeginInit();
            ((System.ComponentModel.ISupportInitialize)repositoryItemCheckEditDefault).BeginInit();
            ((System.ComponentModel.ISupportInitialize)repositoryItemButtonEditRemove).BeginInit();
            ((System.ComponentModel.ISupportInitialize)groupBoxExpertSystemState).BeginInit();
            groupBoxExpertSystemState.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)radioIsExpertSystemOn.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)panelPanelBottom).BeginInit();
            panelPanelBottom.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)groupControlExposed).BeginInit();
            groupControlExposed.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)textEditExposedAlias2.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)textEditExposedAlias1.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lookUpEditColorantSet2.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lookUpEditColorantSet1.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)groupControlParameters).BeginInit();
            groupControlParameters.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)checkEditKeepBadIngredinets.Properties).BeginInit();
            SuspendLayout();
            // 
            // splitContainerControlExpertSystem
            // 
            resources.ApplyResources(splitContainerControlExpertSystem, "splitContainerControlExpertSystem");
            splitContainerControlExpertSystem.Horizontal = false;
            splitContainerControlExpertSystem.Name = "splitContainerControlExpertSystem";
            // 
            // splitContainerControlExpertSystem.Panel1
            // 
            splitContainerControlExpertSystem.Panel1.Controls.Add(panelUpper);
            splitContainerControlExpertSystem.Panel1.MinSize = 100;
            resources.ApplyResources(splitContainerControlExpertSystem.Panel1, "splitContainerControlExpertSystem.Panel1");
            // 
            // splitContainerControlExpertSystem.Panel2
            // 
            splitContainerControlExpertSystem.Panel2.Controls.Add(panelPanelBottom);
            splitContainerControlExpertSystem.Panel2.MinSize = 100;
            splitContainerControlExpertSystem.SplitterPosition = 175;
            // 
            // panelUpper
            // 
            panelUpper.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            panelUpper.Controls.Add(groupControlApplication);
            panelUpper.Controls.Add(groupBoxExpertSystemState);
            resources.ApplyResources(panelUpper, "panelUpper");
            panelUpper.Name = "panelUpper";
            // 
            // groupControlApplication
            // 
            resources.ApplyResources(groupControlApplication, "groupControlApplication");
            groupControlApplication.Controls.Add(gridControlApplications);
            groupControlApplication.Controls.Add(simpleButtonNewApplication);
            groupControlApplication.Name = "groupControlApplication";
            // 
            // gridControlApplications
            // 
            resources.ApplyResources(gridControlApplications, "gridControlApplications");
            gridControlApplications.MainView = gridViewApplications;
            gridControlApplications.Name = "gridControlApplications";
            gridControlApplications.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] { repositoryItemButtonEditRemove, repositoryItemCheckEditDefault });
            gridControlApplications.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { gridViewApplications });
            // 
            // gridViewApplications
            // 
            gridViewApplications.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] { gridColumnName, gridColumnDefaultApplication, gridColumnRemove });
            gridViewApplications.GridControl = gridControlApplications;
            gridViewApplications.Name = "gridViewApplications";
            gridViewApplications.OptionsCustomization.AllowGroup = false;
            gridViewApplications.OptionsMenu.EnableGroupPanelMenu = false;
            gridViewApplications.OptionsView.ShowGroupPanel = false;
            gridViewApplications.FocusedRowChanged += gridViewApplications_FocusedRowChanged;
            // 
            // gridColumnName
            // 
            resources.ApplyResources(gridColumnName, "gridColumnName");
            gridColumnName.FieldName = "Name";
            gridColumnName.Name = "gridColumnName";
            gridColumnName.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            gridColumnName.OptionsColumn.AllowIncrementalSearch = false;
            gridColumnName.OptionsColumn.AllowMove = false;
            gridColumnName.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // gridColumnDefaultApplication
            // 
            resources.ApplyResources(gridColumnDefaultApplication, "gridColumnDefaultApplication");
            gridColumnDefaultApplication.ColumnEdit = repositoryItemCheckEditDefault;
            gridColumnDefaultApplication.FieldName = "DefaultApplication";
            gridColumnDefaultApplication.Name = "gridColumnDefaultApplication";
            gridColumnDefaultApplication.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            gridColumnDefaultApplication.OptionsColumn.AllowIncrementalSearch = false;
            gridColumnDefaultApplication.OptionsColumn.AllowMove = false;
            gridColumnDefaultApplication.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // repositoryItemCheckEditDefault
            // 
            resources.ApplyResources(repositoryItemCheckEditDefault, "repositoryItemCheckEditDefault");
            repositoryItemCheckEditDefault.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Default;
            repositoryItemCheckEditDefault.Name = "repositoryItemCheckEditDefault";
            repositoryItemCheckEditDefault.CheckedChanged += repositoryItemCheckEditDefault_CheckedChanged;
            // 
            // gridColumnRemove
            // 
            gridColumnRemove.ColumnEdit = repositoryItemButtonEditRemove;
            gridColumnRemove.MinWidth = 30;
            gridColumnRemove.Name = "gridColumnRemove";
            gridColumnRemove.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            gridColumnRemove.OptionsColumn.AllowIncrementalSearch = false;
            gridColumnRemove.OptionsColumn.AllowMove = false;
            gridColumnRemove.OptionsColumn.AllowSize = false;
            gridColumnRemove.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            gridColumnRemove.OptionsColumn.FixedWidth = true;
            gridColumnRemove.OptionsColumn.ShowInCustomizationForm = false;
            resources.ApplyResources(gridColumnRemove, "gridColumnRemove");
            // 
            // repositoryItemButtonEditRemove
            // 
            resources.ApplyResources(repositoryItemButtonEditRemove, "repositoryItemButtonEditRemove");
            editorButtonImageOptions1.EnableTransparency = false;
            serializableAppearanceObject1.ForeColor = Color.Red;
            serializableAppearanceObject1.Options.UseForeColor = true;
            serializableAppearanceObject2.ForeColor = Color.Red;
            serializableAppearanceObject2.Options.UseForeColor = true;
            serializableAppearanceObject3.ForeColor = Color.Red;
            serializableAppearanceObject3.Options.UseForeColor = true;
            serializableAppearanceObject4.ForeColor = Color.Red;
            serializableAppearanceObject4.Options.UseForeColor = true;
#pragma warning disable BSF080 // Using ToolTipAnchor is not recommended.
            repositoryItemButtonEditRemove.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)resources.GetObject("repositoryItemButtonEditRemove.Buttons")), resources.GetString("repositoryItemButtonEditRemove.Buttons1"), (int)resources.GetObject("repositoryItemButtonEditRemove.Buttons2"), (bool)resources.GetObject("repositoryItemButtonEditRemove.Buttons3"), (bool)resources.GetObject("repositoryItemButtonEditRemove.Buttons4"), (bool)resources.GetObject("repositoryItemButtonEditRemove.Buttons5"), editorButtonImageOptions1, new DevExpress.Utils.KeyShortcut(Keys.None), serializableAppearanceObject1, serializableAppearanceObject2, serializableAppearanceObject3, serializableAppearanceObject4, resources.GetString("repositoryItemButtonEditRemove.Buttons6"), resources.GetObject("repositoryItemButtonEditRemove.Buttons7"), ((DevExpress.Utils.SuperToolTip)resources.GetObject("repositoryItemButtonEditRemove.Buttons8")), ((DevExpress.Utils.ToolTipAnchor)resources.GetObject("repositoryItemButtonEditRemove.Buttons9"))) });
#pragma warning restore BSF080 // Using ToolTipAnchor is not recommended.
            repositoryItemButtonEditRemove.Name = "repositoryItemButtonEditRemove";
            repositoryItemButtonEditRemove.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            repositoryItemButtonEditRemove.Click += repositoryItemButtonEditRemove_Click;
            // 
            // simpleButtonNewApplication
            // 
            resources.ApplyResources(simpleButtonNewApplication, "simpleButtonNewApplication");
            simpleButtonNewApplication.Name = "simpleButtonNewApplication";
            simpleButtonNewApplication.Click += simpleButtonNewApplication_Click;
            // 
            // groupBoxExpertSystemState
            // 
            resources.ApplyResources(groupBoxExpertSystemState, "groupBoxExpertSystemState");
            groupBoxExpertSystemState.Controls.Add(radioIsExpertSystemOn);
            groupBoxExpertSystemState.Name = "groupBoxExpertSystemState";
            // 
            // radioIsExpertSystemOn
            // 
            resources.ApplyResources(radioIsExpertSystemOn, "radioIsExpertSystemOn");
            radioIsExpertSystemOn.Name = "radioIsExpertSystemOn";
            radioIsExpertSystemOn.Properties.AccessibleName = resources.GetString("radioIsExpertSystemOn.Properties.AccessibleName");
            radioIsExpertSystemOn.Properties.Appearance.BackColor = Color.Transparent;
            radioIsExpertSystemOn.Properties.Appearance.Options.UseBackColor = true;
            radioIsExpertSystemOn.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            radioIsExpertSystemOn.Properties.Columns = 1;
            radioIsExpertSystemOn.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] { new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("radioIsExpertSystemOn.Properties.Items"), resources.GetString("radioIsExpertSystemOn.Properties.Items1")), new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("radioIsExpertSystemOn.Properties.Items2"), resources.GetString("radioIsExpertSystemOn.Properties.Items3")) });
            radioIsExpertSystemOn.SelectedIndexChanged += radioIsExpertSystemOn_SelectedIndexChanged;
            // 
            // panelPanelBottom
            // 
            panelPanelBottom.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            panelPanelBottom.Controls.Add(groupControlExposed);
            panelPanelBottom.Controls.Add(groupControlParameters);
            resources.ApplyResources(panelPanelBottom, "panelPanelBottom");
            panelPanelBottom.Name = "panelPanelBottom";
            // 
            // groupControlExposed
            // 
            resources.ApplyResources(groupControlExposed, "groupControlExposed");
            groupControlExposed.Controls.Add(textEditExposedAlias2);
            groupControlExposed.Controls.Add(textEditExposedAlias1);
            groupControlExposed.Controls.Add(labelControlExposed2Alias);
            groupControlExposed.Controls.Add(labelControlExposed1Alias);
            groupControlExposed.Controls.Add(labelControlColorantSet2);
            groupControlExposed.Controls.Add(labelControlColorantSet1);
            groupControlExposed.Controls.Add(lookUpEditColorantSet2);
            groupControlExposed.Controls.Add(lookUpEditColorantSet1);
            groupControlExposed.Name = "groupControlExposed";
            // 
            // textEditExposedAlias2
            // 
            resources.ApplyResources(textEditExposedAlias2, "textEditExposedAlias2");
            textEditExposedAlias2.Name = "textEditExposedAlias2";
            // 
            // textEditExposedAlias1
            // 
            resources.ApplyResources(textEditExposedAlias1, "textEditExposedAlias1");
            textEditExposedAlias1.Name = "textEditExposedAlias1";
            // 
            // labelControlExposed2Alias
            // 
            resources.ApplyResources(labelControlExposed2Alias, "labelControlExposed2Alias");
            labelControlExposed2Alias.Name = "labelControlExposed2Alias";
            // 
            // labelControlExposed1Alias
            // 
            resources.ApplyResources(labelControlExposed1Alias, "labelControlExposed1Alias");
            labelControlExposed1Alias.Name = "labelControlExposed1Alias";
            // 
            // labelControlColorantSet2
            // 
            resources.ApplyResources(labelControlColorantSet2, "labelControlColorantSet2");
            labelControlColorantSet2.Name = "labelControlColorantSet2";
            // 
            // labelControlColorantSet1
            // 
            resources.ApplyResources(labelControlColorantSet1, "labelControlColorantSet1");
            labelControlColorantSet1.Name = "labelControlColorantSet1";
            // 
            // lookUpEditColorantSet2
            // 
            resources.ApplyResources(lookUpEditColorantSet2, "lookUpEditColorantSet2");
            lookUpEditColorantSet2.Name = "lookUpEditColorantSet2";
            lookUpEditColorantSet2.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)resources.GetObject("lookUpEditColorantSet2.Properties.Buttons"))) });
            lookUpEditColorantSet2.BeforePopup += lookUpEditColorantSet2_BeforePopup;
            lookUpEditColorantSet2.EditValueChanged += lookUpEditColorantSet2_EditValueChanged;
            // 
            // lookUpEditColorantSet1
            // 
            resources.ApplyResources(lookUpEditColorantSet1, "lookUpEditColorantSet1");
            lookUpEditColorantSet1.Name = "lookUpEditColorantSet1";
            lookUpEditColorantSet1.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)resources.GetObject("lookUpEditColorantSet1.Properties.Buttons"))) });
            lookUpEditColorantSet1.BeforePopup += lookUpEditColorantSet1_BeforePopup;
            lookUpEditColorantSet1.EditValueChanged += lookUpEditColorantSet1_EditValueChanged;
            // 
            // groupControlParameters
            // 
            resources.ApplyResources(groupControlParameters, "groupControlParameters");
            groupControlParameters.Controls.Add(checkEditKeepBadIngredinets);
            groupControlParameters.Controls.Add(panelExpertSystemParameters);
            groupControlParameters.Name = "groupControlParameters";
            // 
            // checkEditKeepBadIngredinets
            // 
            resources.ApplyResources(checkEditKeepBadIngredinets, "checkEditKeepBadIngredinets");
            checkEditKeepBadIngredinets.Name = "checkEditKeepBadIngredinets";
            checkEditKeepBadIngredinets.Properties.Caption = resources.GetString("checkEditKeepBadIngredinets.Properties.Caption");
            // 
            // panelExpertSystemParameters
            // 
            resources.ApplyResources(panelExpertSystemParameters, "panelExpertSystemParameters");
            panelExpertSystemParameters.Name = "panelExpertSystemParameters";
            // 
            // ExpertSystemControl
            // 
            Appearance.BackColor = SystemColors.Control;
            Appearance.Options.UseBackColor = true;
            Controls.Add(splitContainerControlExpertSystem);
            resources.ApplyResources(this, "$this");
            Name = "ExpertSystemControl";
            Load += ExpertSystemControl_Load;
            ((System.ComponentModel.ISupportInitialize)splitContainerControlExpertSystem.Panel1).EndInit();
            splitContainerControlExpertSystem.Panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)splitContainerControlExpertSystem.Panel2).EndInit();
            splitContainerControlExpertSystem.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)splitContainerControlExpertSystem).EndInit();
            splitContainerControlExpertSystem.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)panelUpper).EndInit();
            panelUpper.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)groupControlApplication).EndInit();
            groupControlApplication.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)gridControlApplications).EndInit();
            ((System.ComponentModel.ISupportInitialize)gridViewApplications).EndInit();
            ((System.ComponentModel.ISupportInitialize)repositoryItemCheckEditDefault).EndInit();
            ((System.ComponentModel.ISupportInitialize)repositoryItemButtonEditRemove).EndInit();
            ((System.ComponentModel.ISupportInitialize)groupBoxExpertSystemState).EndInit();
            groupBoxExpertSystemState.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)radioIsExpertSystemOn.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)panelPanelBottom).EndInit();
            panelPanelBottom.ResumeLayout(false);
            panelPanelBottom.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)groupControlExposed).EndInit();
            groupControlExposed.ResumeLayout(false);
            groupControlExposed.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)textEditExposedAlias2.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)textEditExposedAlias1.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)lookUpEditColorantSet2.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)lookUpEditColorantSet1.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)groupControlParameters).EndInit();
            groupControlParameters.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)checkEditKeepBadIngredinets.Properties).EndInit();
            ResumeLayout(false);

		}
		#endregion

        private void repositoryItemButtonEditRemove_Click(
			object sender,
			EventArgs e)
		{
			// Int32.MinValue is the grid's invalid row handle, so nothing happens without a
			// focused row. Otherwise the handle is mapped to the data-source index before the row
			// is read, and the default application is reassigned after the removal.
			int focusedRowHandle = this.gridViewApplications.FocusedRowHandle;
			if(focusedRowHandle != Int32.MinValue)
			{
				int dataSourceRowIndex = this.gridViewApplications.GetDataSourceRowIndex(focusedRowHandle);
				Guid applicationOID = TaskController.ExpertSystemParameters.ExpertApplication[dataSourceRowIndex].Application_OID;
                TaskController.ExpertSystemParameters.RemoveApplication(applicationOID);
                TaskController.ExpertSystemParameters.SetDefaultApplication();
			}
		}

        private void simpleButtonNewApplication_Click(
			object sender,
			EventArgs e)
		{
			// Saves the current application's selections before applicationId is replaced;
			// otherwise they would be lost.
			CollectExpertSystemParameters();

			this.applicationId = SequentialGuidCreator.NewGuid();
			// The new row gets a fresh sequential id and the localized default name, with its
			// remaining values set to 0 and false.
			TaskController.ExpertSystemParameters.ExpertApplication.AddExpertApplicationRow(this.applicationId, Literals.Instance.GetLiteral("NEW_APPLICATION_NAME"), 0, false, false);
			// The new row is the last in the table; focusing it raises
			// gridViewApplications_FocusedRowChanged. That handler saves the selections still on
			// screen under the new id, so the new application starts with the previous one's
			// options.
			int row = this.gridViewApplications.GetRowHandle(TaskController.ExpertSystemParameters.ExpertApplication.Count - 1);
			this.gridViewApplications.FocusedRowHandle = row;
		}

		private void gridViewApplications_FocusedRowChanged(
			object sender,
			DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs focusedRowChangedEventArgs)
		{
			// Runs only when both the old and the new handle are valid. It saves the options of
			// the application being left before applicationId moves to the focused row.
			if (focusedRowChangedEventArgs.FocusedRowHandle != Int32.MinValue &&
				focusedRowChangedEventArgs.PrevFocusedRowHandle != Int32.MinValue)
			{
				this.CollectExpertSystemParameters();

                if (focusedRowChangedEventArgs.FocusedRowHandle != Int32.MinValue)
				{ 
					int dataSourceRowIndex = this.gridViewApplications.GetDataSourceRowIndex(focusedRowChangedEventArgs.FocusedRowHandle);
					this.applicationId = TaskController.ExpertSystemParameters.ExpertApplication[dataSourceRowIndex].Application_OID;

                    // In these modes, focusing a row also makes it the only default application.
                    if (TaskController.RecipeWizardMode == Domain.Constants.RECIPE_WIZARD_MODE.CONCRETE ||
				        TaskController.RecipeWizardMode == Domain.Constants.RECIPE_WIZARD_MODE.WALLCOVERING)
                    {
                        //Reset the DefaultApplication for rest of the rows of the grid as single-select row in Concrete
                        foreach (ExpertSystemParametersDS.ExpertApplicationRow row in TaskController.ExpertSystemParameters.ExpertApplication)
                        {
                            // Deleted rows are skipped because writing a field of a deleted
                            // DataRow throws.
                            if (row.RowState == System.Data.DataRowState.Deleted)
                                continue;
                            row.DefaultApplication = false;
                        }

                        TaskController.ExpertSystemParameters.ExpertApplication[dataSourceRowIndex].DefaultApplication = true;
                    }
                }

                // Reloads at once, so the editors show the newly focused application's stored
                // options.
                this.OnExpertSystemParametersChanged(this, new EventArgs());
			}
		}

		/// <summary>
		/// Writes the UI back into the shared parameters. The exposed colorant sets and aliases are
		/// written every time. For an existing current application, all its parameter rows are
		/// replaced by the keys of the options now selected, and TreatAs and KeepBadIngredients are
		/// set.
		/// </summary>
		internal void CollectExpertSystemParameters()
		{
			this.CleanupExpertSystemParameters();

            // Guarantees one Exposed row; only row 0 is ever read or written.
            if (TaskController.ExpertSystemParameters.Exposed.Count == 0)
                TaskController.ExpertSystemParameters.Exposed.AddExposedRow(Guid.Empty, Guid.Empty, "", "");

            ExpertSystemParametersDS.ExposedRow exposed = TaskController.ExpertSystemParameters.Exposed[0];
            // A lookup value that isn't a Guid, such as null, is stored as Guid.Empty.
            exposed.ColorantSetOid1  = this.lookUpEditColorantSet1.EditValue as Guid? ?? Guid.Empty;
            TaskController.ExpertSystemParameters.Exposed[0].ColorantSetAlias1 = this.textEditExposedAlias1.Text;

            ExpertSystemParametersDS.ExposedRow exposed2 = TaskController.ExpertSystemParameters.Exposed[0];
            exposed2.ColorantSetOid2 = this.lookUpEditColorantSet2.EditValue as Guid? ?? Guid.Empty;
            TaskController.ExpertSystemParameters.Exposed[0].ColorantSetAlias2 = this.textEditExposedAlias2.Text;

            // Without a current application, or when its row no longer exists, only the exposed
            // settings are saved.
            if (this.applicationId == Guid.Empty)
			{
				return;
			}

			ExpertSystemParametersDS.ExpertApplicationRow app = TaskController.ExpertSystemParameters.ExpertApplication.FindByApplication_OID(this.applicationId);
			if(app == null)
			{
				return;
			}

			ExpertSystemParametersDS.ExpertSystemParameterDataTable expertSystemParameter = TaskController.ExpertSystemParameters.ExpertSystemParameter;

			// Deletes only this application's old rows, walking backward so indices stay valid.
			// AcceptChanges removes them before the new rows are added.
			for (int i = expertSystemParameter.Count - 1; i >= 0; i--)
			{
				ExpertSystemParametersDS.ExpertSystemParameterRow row = expertSystemParameter[i];
				if (row.Application_OID == this.applicationId)
				{
					row.Delete();
				}
			}

			TaskController.ExpertSystemParameters.AcceptChanges();

			// Becomes true once any selected key differs from the off key, and off items add no
			// rows at all. Example: two groups, one at off and one on an option with keys K1 and
			// K2, add two rows for this application and give TreatAs 2. All groups at off add no
			// rows and give TreatAs 0.
			bool expertSystemIsOn = false;
			for (int i = 0; i < this.expertSystemEditors.Length; i++)
			{
				ItemObject item = this.expertSystemEditors[i].comboBox.SelectedItem as ItemObject;
				if (item != null)
				{
					ExpertSystemParametersDS exsysArray = item.expertKeys;
					if (exsysArray != null)
					{
						for (int j = 0; j < exsysArray.ExpertSystemParameter.Count; j++)
						{
							if (exsysArray.ExpertSystemParameter[j].ExpertKey != RecipeCalculationHelper.EXPERT_PARAMETER_OFF)
							{
								expertSystemIsOn = true;
							}
							expertSystemParameter.AddExpertSystemParameterRow(// only works when at least one is activated, makes the expert system to be switched on
								exsysArray.ExpertSystemParameter[j].ExpertKey_OID,
								exsysArray.ExpertSystemParameter[j].ExpertKey,
								exsysArray.ExpertSystemParameter[j].LimitKind,
								exsysArray.ExpertSystemParameter[j].DefaultValue,
								exsysArray.ExpertSystemParameter[j].Memo,
								exsysArray.ExpertSystemParameter[j].ExpertOption_OID,
								exsysArray.ExpertSystemParameter[j].ExpertGroup_OID,
								applicationId);
						}
					}
				}
			}
			app = TaskController.ExpertSystemParameters.ExpertApplication.FindByApplication_OID(this.applicationId);
			if(expertSystemIsOn)
			{
				app.TreatAs = 2;
			}
			else
			{
				app.TreatAs = 0;
			}
            app.KeepBadIngredients = this.checkEditKeepBadIngredinets.Checked;
        }

		/// <summary>
		/// Ties one group's label and combo box to that group's id, which SetExpertOption matches
		/// against.
		/// </summary>
		internal class ExpertSystemEditor
		{
			public DevExpress.XtraEditors.LabelControl label;
			public DevExpress.XtraEditors.ComboBoxEdit comboBox;
			public Guid ExpertGroup_OID;
		}

		/// <summary>
		/// Combo item for one option. ToString gives the shown text, and the item carries the
		/// option id and the option's keys as parameter rows.
		/// </summary>
		internal class ItemObject
		{
            public readonly string name;
			public readonly ExpertSystemParametersDS expertKeys;
			public readonly Guid expertOption_OID;

			/// <summary>
			/// Used for the off item: it has an empty option id and no keys, so collecting adds no
			/// rows for it.
			/// </summary>
			public ItemObject(
				string name)
			{
				this.name = name;
				this.expertOption_OID = Guid.Empty;
				this.expertKeys = null;
			}

			public ItemObject(
				string name,
				ExpertSystemDS.ExpertKeyRow[] expertKey,
				Guid expertOption_OID)
			{
				this.name = name;
				this.expertOption_OID = expertOption_OID;

				this.expertKeys = null;
				// An option without keys keeps expertKeys null, so collecting adds no rows for it,
				// as for the off item. Rows are built with Guid.Empty as their application; the
				// real id is given when CollectExpertSystemParameters copies them.
				if (expertKey.Length != 0)
				{
					this.expertKeys = new ExpertSystemParametersDS();
					for (int i = 0; i < expertKey.Length; i++)
					{
						this.expertKeys.ExpertSystemParameter.AddExpertSystemParameterRow(
							expertKey[i].ExpertKey_OID,
							expertKey[i].ExpertKey,
							expertKey[i].LimitKind,
							expertKey[i].DefaultValue,
							expertKey[i].Memo,
							expertKey[i].ExpertOption_OID,
							expertKey[i].ExpertGroup_OID,
							Guid.Empty);
					}
				}
			}

			public override string ToString()
			{
				return this.name;
			}
		}

        /// <summary>
        /// Makes the edited row the only default. Every non-deleted row is cleared, the editor is
        /// checked again, and PostEditor writes that value into the focused row. Unchecking a
        /// default therefore checks it again and never leaves every row cleared.
        /// </summary>
        private void repositoryItemCheckEditDefault_CheckedChanged(object sender, EventArgs e)
        {
            // Clear current selections
            foreach (ExpertSystemParametersDS.ExpertApplicationRow row in TaskController.ExpertSystemParameters.ExpertApplication)
            {
                if (row.RowState == System.Data.DataRowState.Deleted)
                    continue;
                row.DefaultApplication = false;
            }

            // Set new selection
            ((CheckEdit)sender).Checked = true;
            gridViewApplications.PostEditor();
        }

        /// <summary>
        /// Typed list used as the data source of both exposed lookups. Their DisplayMember Name and
        /// ValueMember Oid refer to ColorantSetEntry's properties.
        /// </summary>
        public class ColorantSetList : System.Collections.CollectionBase
        {
            public ColorantSetEntry this[int index]
            {
                get { return (ColorantSetEntry)List[index]; }
                set { List[index] = value; }
            }

            public int Add(ColorantSetEntry value)
            {
                return List.Add(value);
            }
        }

        /// <summary>
        /// One lookup entry; Guid.Empty marks the '-' choice.
        /// </summary>
        public class ColorantSetEntry
        {
            public ColorantSetEntry(string name, Guid oid)
            {
                this.Name = name;
                this.Oid = oid;
            }

            public string Name { get; set; }
            public Guid Oid { get; set; }

            public override string ToString()
            {
                return Name;
            }
        }

        /// <summary>
        /// Regenerates the lookup's columns from its data source before each popup and hides the
        /// second one. The data source must already be bound, or Columns[1] does not exist.
        /// </summary>
        private void lookUpEditColorantSet1_BeforePopup(object sender, EventArgs e)
        {
            if (sender is not LookUpEdit edit)
            {
                return;
            }
            
            // must do that to work around a bug, see also
            // https://www.devexpress.com/Support/Center/Question/Details/RP2891/how-to-prevent-the-lookupedit-behavior-if-no-value-chosen/67a47d52a0b045c3836872bc514b11d0
            edit.Properties.PopulateColumns();
            edit.Properties.Columns[1].Visible = false;
        }

        /// <summary>
        /// Same column rebuild as for the first lookup.
        /// </summary>
        private void lookUpEditColorantSet2_BeforePopup(object sender, EventArgs e)
        {
            if (sender is not LookUpEdit edit)
            {
                return;
            }

            // must do that to work around a bug
            edit.Properties.PopulateColumns();
            edit.Properties.Columns[1].Visible = false;
        }

        /// <summary>
        /// Choosing a colorant set overwrites the alias with the set's display text.
        /// OnExpertSystemParametersChanged sets the stored alias right after the lookup, so a
        /// stored alias still wins on reload.
        /// </summary>
        private void lookUpEditColorantSet1_EditValueChanged(object sender, EventArgs e)
        {
            this.textEditExposedAlias1.Text = this.lookUpEditColorantSet1.Text;
        }

        /// <summary>
        /// Same alias update for the second lookup.
        /// </summary>
        private void lookUpEditColorantSet2_EditValueChanged(object sender, EventArgs e)
        {
            this.textEditExposedAlias2.Text = this.lookUpEditColorantSet2.Text;
        }
    }
}
