/*
 * Edits the standard criteria of an extended recipe search: which recipe types to include, recipe
 * ID and name, colorant set and ingredient, a modified-after and modified-before date range, and
 * three exclusion flags. PropagateData copies the single StandardProperties row of the search
 * controller into the editors and runs whenever the controller changes. CollectData writes the
 * editors back into that row, setting a column to null when its check box or date picker is off.
 * IsValid checks that at least one recipe type is ticked and that the date range is not inverted,
 * and reports problems through SetErrorProvider. Optional criteria are switched on by check boxes
 * linked to their editors through Tag, and the chosen colorant set filters the ingredient lookup.
 */
#region Using Directives

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Selratia.Biz.Sample;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using Selratia.Biz.Datasets;
using Selratia.BusinessObject;
using Selratia.Images;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Message.DevExpressTranslation;

#endregion

namespace Selratia.Search.ExtendedSearch {
    public class RecipeSearchStandardPropsControl : RootControl {
        private TextEdit textEditRecipeID;
        private TextEdit textEditName;
        private GroupControl groupBoxRecipeType;
        private GroupControl groupBoxID;
        private GroupControl groupBoxProduct;
        private GroupControl groupDate;
        /// <summary>
        /// Each of these four check boxes is linked to its editor through Tag in both directions:
        /// the check box's Tag holds the editor, and the editor's Tag holds the check box.
        /// checkEdit_CheckedChanged and groupBox_MouseClick depend on this link.
        /// </summary>
        private CheckEdit checkEditRecipeID;
        private CheckEdit checkEditName;
        private CheckEdit checkEditColorantSet;
        private CheckEdit checkEditIngredient;
        /// <summary>
        /// The date pickers have no separate check box; their Selected flag is what PropagateData,
        /// IsValid and CollectData read.
        /// </summary>
        private Selratia.Controls.UI.CheckedDatePicker checkedDatePickerBefore;
        private Selratia.Controls.UI.CheckedDatePicker checkedDatePickerAfter;

        /// <summary>
        /// Shared source of the localized label and error texts used below.
        /// </summary>
        private static readonly Literals literals = Literals.Instance;

        // Required designer variable.
        private readonly System.ComponentModel.Container components = null;
        /// <summary>
        /// The three exclusion flags have no on/off check box of their own; CollectData always
        /// writes all three to the row.
        /// </summary>
        private GroupControl groupControlExclusion;
        private CheckEdit checkEditExcludeNotApproved;
        private CheckEdit checkEditDevelopmentRecipes;
        private CheckEdit checkEditMasterRecipe;
        internal CheckEdit checkEditProducedRecipes;
        private CheckEdit checkEditExcludeLeftovers;
        /// <summary>
        /// The image panels next to the recipe type check boxes act as extra click targets; each
        /// one toggles its matching check box.
        /// </summary>
        private PanelControl panelImageDevelopment;
        private PanelControl panelImageProduced;
        private PanelControl panelImageMaster;
        private CheckEdit checkEditExcludeCorrectionHistory;
        private PanelControl panelImageInProduction;
        internal CheckEdit checkEditInProductionRecipes;
        private ColorantSetLookup lookupColorantSet;
        private IngredientLookup lookupIngredient;

        public RecipeSearchStandardPropsControl() {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
            // Set max length
            textEditRecipeID.Properties.MaxLength = 50;
            LiteralsService.UntranslateLookUpEdits(this, lookupIngredient);
            LiteralsService.UntranslateLookUpEdits(this, lookupColorantSet);

            checkedDatePickerAfter.LabelText = literals.GetLiteral("DATE_PICKER_AFTER");
            checkedDatePickerBefore.LabelText = literals.GetLiteral("DATE_PICKER_BEFORE");

            // Default range: After starts one year and twelve hours before now, and Before is now.
            // These values only show when a picker is selected, because PropagateData replaces
            // them with stored dates.
            checkedDatePickerAfter.Value = DateTime.Now.Subtract(new TimeSpan(365, 12, 0, 0));
            checkedDatePickerBefore.Value = DateTime.Now;
            // Localizer.Active is static, so this changes the localizer for all DevExpress editors
            // in the process, not only for this control.
            Localizer.Active = new Translator();
            ImageLoader i = ImageLoader.Instance;
            panelImageDevelopment.ContentImage = i.GetRecipeTypeDevelopment();
            panelImageMaster.ContentImage = i.GetRecipeTypeMaster();
            panelImageProduced.ContentImage = i.GetRecipeTypeProduced();
            panelImageInProduction.ContentImage = i.GetRecipeTypeInProduction();
            checkedDatePickerBefore.Image = i.GetClockBefore();
            checkedDatePickerAfter.Image = i.GetClockAfter();
        }

        /// <summary>
        /// Wired to the ID, product and date groups. A left click that the group receives over a
        /// child whose Tag is a CheckEdit ticks that check box. Through checkEdit_CheckedChanged,
        /// this then enables and focuses the paired editor.
        /// </summary>
        private void groupBox_MouseClick(object sender, MouseEventArgs e) {
            // look to see if they clicked the left button
            if (e.Button == MouseButtons.Left) {
                Control c = ((GroupControl) sender).GetChildAtPoint(new Point(e.X, e.Y));
                if (c != null && c.Tag != null && (c.Tag is CheckEdit)) {
                    ((CheckEdit) c.Tag).Checked = true;
                }
            }
        }

        /// <summary>
        /// Enables the paired editor only while the box is checked, and moves focus to it when it
        /// is checked. A disabled colorant set lookup also resets the ingredient filter through
        /// lookupColorantSet_EnabledChanged.
        /// </summary>
        private void checkEdit_CheckedChanged(object sender, EventArgs e) {
            CheckEdit ce = (CheckEdit) sender;
            if (ce.Tag != null && ce.Tag is Control)
            {
                ((Control) ce.Tag).Enabled = ce.Checked;
                if(ce.Checked) ((Control)ce.Tag).Focus();
            }
        }

        private void OnControllerChanged(object sender, EventArgs e)
        {
            // Reloads every editor from the controller's current criteria row.
            PropagateData();
        }

        internal override void PropagateData() {
            ExtendedSearchBo controller = SearchController.ExtendedSearchBO;
            ExtendedSearchDS.StandardPropertiesDataTable dt = controller.StandardPropertiesSet.DataTable;
            // The editors map to exactly one criteria row, so a missing table or any other row
            // count disables the optional check boxes and returns without loading anything.
            if(dt == null || dt.Count != 1) {
                checkEditRecipeID.Enabled = false;
                checkEditName.Enabled = false;
                checkedDatePickerAfter.Selected = false;
                checkedDatePickerBefore.Selected = false;
                checkEditColorantSet.Enabled = false;
                checkEditIngredient.Enabled = false;
                return;
            }

            StandardProperties standardList = controller.StandardPropertiesSet.StandardProperties;
            checkEditMasterRecipe.Checked = standardList.IncludeMasterRecipes;
            checkEditProducedRecipes.Checked = standardList.IncludeProducedRecipes;
            checkEditDevelopmentRecipes.Checked = standardList.IncludeDevelopmentRecipes;
            checkEditInProductionRecipes.Checked = standardList.IncludeInProductionRecipes;
            // Each optional criterion below follows the same rule: a stored value ticks its check
            // box and fills the editor, and a null column unticks it.
            ExtendedSearchDS.StandardPropertiesRow r = standardList.DataRow;
            if(r.ResultCode != null) {
                checkEditRecipeID.Checked = true;
                textEditRecipeID.EditValue = r.ResultCode;
            }
            else {
                checkEditRecipeID.Checked = false;
            }

            if(!r.IsNameNull()) {
                checkEditName.Checked = true;
                textEditName.EditValue = r.Name;
            }
            else {
                checkEditName.Checked = false;
            }

            if(!r.IsIngredient_OIDNull()) {
                checkEditIngredient.Checked = true;
                lookupIngredient.EditValue = r.Ingredient_OID;
            }
            else {
                checkEditIngredient.Checked = false;
            }
            if(!r.IsColorantSet_OIDNull()) {
                checkEditColorantSet.Checked = true;
                lookupColorantSet.EditValue = r.ColorantSet_OID;
            }
            else {
                checkEditColorantSet.Checked = false;
            }

            if(!r.IsModified_AfterNull()) {
                checkedDatePickerAfter.Selected = true;
                checkedDatePickerAfter.Value = r.Modified_After;
            }
            else {
                checkedDatePickerAfter.Selected = false;
            }
            if(!r.IsModified_BeforeNull()) {
                checkedDatePickerBefore.Selected = true;
                checkedDatePickerBefore.Value = r.Modified_Before;
            }
            else {
                checkedDatePickerBefore.Selected = false;
            }
            // A null in the two columns leaves their boxes unchecked. A null
            // ExcludeCorrectionHistory checks its box, so exclusion is the default for that flag.
            checkEditExcludeLeftovers.Checked = !r.IsExcludeLeftoverRecipesNull() && r.ExcludeLeftoverRecipes;
            checkEditExcludeNotApproved.Checked = !r.IsExcludeNonApprovedIngredientsNull() && r.ExcludeNonApprovedIngredients;
            checkEditExcludeCorrectionHistory.Checked = r.IsExcludeCorrectionHistoryNull() || r.ExcludeCorrectionHistory;
        }

        internal override bool IsValid() {
            // Both checks always run, so both error icons can appear at once; the result is false
            // if either check fails.
            bool result = true;

            if(CountNumberOfIncludes() == 0) {
                SetErrorProvider(checkEditMasterRecipe, literals["MUST_INCLUDE_RECIPE_TYPE"], ErrorIconAlignment.MiddleLeft);
                result = false;
            }

            if(checkedDatePickerAfter.Selected && checkedDatePickerBefore.Selected) {
                // This compares the After picker's BeginOfDayValue with the Before picker's
                // EndOfDayValue, the same values CollectData stores, so the range checked is the
                // range saved.
                if(checkedDatePickerBefore.EndOfDayValue.CompareTo(checkedDatePickerAfter.BeginOfDayValue) < 0) {
                    SetErrorProvider(checkedDatePickerAfter, literals["AFTER_BEFORE_BEFORE"], ErrorIconAlignment.MiddleRight);
                    result = false;
                }
            }

            return result;
        }

        internal override void CollectData() {
            // Writes into the same row that PropagateData reads. Each optional column is assigned
            // only when its value differs and is set to null when its control is off.
            StandardProperties standardList = SearchController.ExtendedSearchBO.StandardPropertiesSet.StandardProperties;
            ExtendedSearchDS.StandardPropertiesRow r = standardList.DataRow;

            standardList.IncludeMasterRecipes = checkEditMasterRecipe.Checked;
            standardList.IncludeDevelopmentRecipes = checkEditDevelopmentRecipes.Checked;
            standardList.IncludeProducedRecipes = checkEditProducedRecipes.Checked;
            standardList.IncludeInProductionRecipes = checkEditInProductionRecipes.Checked;

            if(checkEditName.Checked) {
                string name = Convert.ToString(textEditName.EditValue);
                if(r.IsNameNull() || r.Name != name) {
                    r.Name = name;
                }
            }
            else if(!r.IsNameNull()) {
                r.SetNameNull();
            }

            if(checkEditRecipeID.Checked) {
                string resultCode = Convert.ToString(textEditRecipeID.EditValue);
                if(r.IsResultCodeNull() || r.ResultCode != resultCode) {
                    r.ResultCode = resultCode;
                }
            }
            else if(!r.IsResultCodeNull()) {
                r.SetResultCodeNull();
            }

            // A ticked box with nothing picked is treated like an unticked one and clears the
            // column. A picked value whose text is not a GUID makes the Guid constructor throw a
            // FormatException.
            if(checkEditColorantSet.Checked && lookupColorantSet.EditValue != null) {
                Guid colorantSetId = new Guid(lookupColorantSet.EditValue.ToString()); 
                if(r.IsColorantSet_OIDNull() || r.ColorantSet_OID != colorantSetId) {
                    r.ColorantSet_OID = colorantSetId;
                }
            }
            else if(!r.IsColorantSet_OIDNull()) {
                r.SetColorantSet_OIDNull();
            }

            if(checkEditIngredient.Checked && lookupIngredient.EditValue != null) {
                Guid colorantOid = new Guid(lookupIngredient.EditValue.ToString());
                if(r.IsIngredient_OIDNull() || r.Ingredient_OID != colorantOid) {
                    r.Ingredient_OID = colorantOid;
                }
            }
            else if(!r.IsIngredient_OIDNull()) {
                r.SetIngredient_OIDNull();
            }

            // The After bound is stored as the picker's BeginOfDayValue and the Before bound as
            // its EndOfDayValue, matching the comparison in IsValid.
            if(checkedDatePickerAfter.Selected) {
                if(r.IsModified_AfterNull() || r.Modified_After != checkedDatePickerAfter.BeginOfDayValue) {
                    r.Modified_After = checkedDatePickerAfter.BeginOfDayValue;
                }
            }
            else if(!r.IsModified_AfterNull()) {
                r.SetModified_AfterNull();
            }

            if(checkedDatePickerBefore.Selected) {
                if(r.IsModified_BeforeNull() || r.Modified_Before != checkedDatePickerBefore.EndOfDayValue) {
                    r.Modified_Before = checkedDatePickerBefore.EndOfDayValue;
                }
            }
            else if(!r.IsModified_BeforeNull()) {
                r.SetModified_BeforeNull();
            }

            // The exclusion flags are always written, so after CollectData these columns are never
            // null.
            r.ExcludeLeftoverRecipes = checkEditExcludeLeftovers.Checked;
            r.ExcludeNonApprovedIngredients = checkEditExcludeNotApproved.Checked;
            r.ExcludeCorrectionHistory = checkEditExcludeCorrectionHistory.Checked;
        }

        private void lookupColorantSet_EditValueChanged(object sender, EventArgs e) {
            // The ingredient lookup is narrowed to the chosen colorant set; with no selection it
            // receives Guid.Empty.
            lookupIngredient.Colorantset = lookupColorantSet.EditValue != null ? new Guid(lookupColorantSet.EditValue.ToString()) : Guid.Empty;
        }

        private void lookupColorantSet_EnabledChanged(object sender, EventArgs e) {
            // Unticking the colorant set disables this lookup, and that resets the ingredient
            // filter to Guid.Empty even though the lookup may still hold a value.
            if(!lookupColorantSet.Enabled) {
                lookupIngredient.Colorantset = Guid.Empty;
            }
        }

        /// <summary>
        /// Counts the ticked recipe types, from 0 to 4; IsValid rejects 0.
        /// </summary>
        private int CountNumberOfIncludes() {
            return  0 + 
                    (checkEditMasterRecipe.Checked?1:0) + 
                    (checkEditProducedRecipes.Checked?1:0) + 
                    (checkEditDevelopmentRecipes.Checked?1:0) + 
                    (checkEditInProductionRecipes.Checked?1:0);
        }

        private void panelImageMaster_Click(object sender, EventArgs e) {
            // Toggling the check box here raises no enabling logic, because the recipe type boxes
            // are not wired to checkEdit_CheckedChanged.
            checkEditMasterRecipe.Checked = !checkEditMasterRecipe.Checked;
        }	

        private void panelImageProduction_Click(object sender, EventArgs e) {
            checkEditProducedRecipes.Checked = !checkEditProducedRecipes.Checked;
        }

        private void panelImageDevelopment_Click(object sender, EventArgs e) {
            checkEditDevelopmentRecipes.Checked = !checkEditDevelopmentRecipes.Checked;
        }

        private void panelImageInProduction_Click(object sender, EventArgs e) {
            checkEditInProductionRecipes.Checked = !checkEditInProductionRecipes.Checked;
        }

        /// <summary> Clean up any resources being used.
        /// 
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only the designer container is disposed here; the child controls are released by
            // base.Dispose.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Designer generated Code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
        	System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RecipeSearchStandardPropsControl));
        	this.groupDate = new DevExpress.XtraEditors.GroupControl();
        	this.checkedDatePickerBefore = new Selratia.Controls.UI.CheckedDatePicker();
        	this.checkedDatePickerAfter = new Selratia.Controls.UI.CheckedDatePicker();
        	this.groupBoxProduct = new DevExpress.XtraEditors.GroupControl();
        	this.lookupIngredient = new Selratia.IngredientLookup();
        	this.lookupColorantSet = new Selratia.ColorantSetLookup();
        	this.checkEditColorantSet = new DevExpress.XtraEditors.CheckEdit();
        	this.checkEditIngredient = new DevExpress.XtraEditors.CheckEdit();
        	this.groupBoxID = new DevExpress.XtraEditors.GroupControl();
        	this.checkEditName = new DevExpress.XtraEditors.CheckEdit();
        	this.textEditName = new DevExpress.XtraEditors.TextEdit();
        	this.checkEditRecipeID = new DevExpress.XtraEditors.CheckEdit();
        	this.textEditRecipeID = new DevExpress.XtraEditors.TextEdit();
        	this.groupBoxRecipeType = new DevExpress.XtraEditors.GroupControl();
        	this.panelImageInProduction = new DevExpress.XtraEditors.PanelControl();
        	this.checkEditInProductionRecipes = new DevExpress.XtraEditors.CheckEdit();
        	this.panelImageDevelopment = new DevExpress.XtraEditors.PanelControl();
        	this.panelImageProduced = new DevExpress.XtraEditors.PanelControl();
        	this.panelImageMaster = new DevExpress.XtraEditors.PanelControl();
        	this.checkEditDevelopmentRecipes = new DevExpress.XtraEditors.CheckEdit();
        	this.checkEditProducedRecipes = new DevExpress.XtraEditors.CheckEdit();
        	this.checkEditMasterRecipe = new DevExpress.XtraEditors.CheckEdit();
        	this.groupControlExclusion = new DevExpress.XtraEditors.GroupControl();
        	this.checkEditExcludeCorrectionHistory = new DevExpress.XtraEditors.CheckEdit();
        	this.checkEditExcludeLeftovers = new DevExpress.XtraEditors.CheckEdit();
        	this.checkEditExcludeNotApproved = new DevExpress.XtraEditors.CheckEdit();
        	((System.ComponentModel.ISupportInitialize)(this.groupDate)).BeginInit();
        	this.groupDate.SuspendLayout();
        	((System.ComponentModel.ISupportInitialize)(this.groupBoxProduct)).BeginInit();
        	this.groupBoxProduct.SuspendLayout();
        	((System.ComponentModel.ISupportInitialize)(this.lookupIngredient.Properties)).BeginInit();
        	((System.ComponentModel.ISupportInitialize)(this.lookupColorantSet.Properties)).BeginInit();
        	((System.ComponentModel.ISupportInitialize)(this.checkEditColorantSet.Properties)).BeginInit();
        	((System.ComponentModel.ISupportInitialize)(this.checkEditIngredient.Properties)).BeginInit();
        	((System.ComponentModel.ISupportInitialize)(this.groupBoxID)).BeginInit();
        	this.groupBoxID.SuspendLayout();
        	((System.ComponentModel.ISupportInitialize)(this.checkEditName.Properties)).BeginInit();
        	((System.ComponentModel.ISupportInitialize)(this.textEditName.Properties)).BeginInit();
        	((System.ComponentModel.ISupportInitialize)(this.checkEditRecipeID.Properties)).BeginInit();
        	((System.ComponentModel.ISupportInitialize)(this.textEditRecipeID.Properties)).BeginInit();
        	((System.ComponentModel.ISupportInitialize)(this.groupBoxRecipeType)).BeginInit();
        	this.groupBoxRecipeType.SuspendLayout();
        	((System.ComponentModel.ISupportInitialize)(this.panelImageInProduction)).BeginInit();
        	((System.ComponentModel.ISupportInitialize)(this.checkEditInProductionRecipes.Properties)).BeginInit();
        	((System.ComponentModel.ISupportInitialize)(this.panelImageDevelopment)).BeginInit();
        	((System.ComponentModel.ISupportInitialize)(this.panelImageProduced)).BeginInit();
        	((System.ComponentModel.ISupportInitialize)(this.panelImageMaster)).BeginInit();
        	((System.ComponentModel.ISupportInitialize)(this.checkEditDevelopmentRecipes.Properties)).BeginInit();
        	((System.ComponentModel.ISupportInitialize)(this.checkEditProducedRecipes.Properties)).BeginInit();
        	((System.ComponentModel.ISupportInitialize)(this.checkEditMasterRecipe.Properties)).BeginInit();
        	((System.ComponentModel.ISupportInitialize)(this.groupControlExclusion)).BeginInit();
        	this.groupControlExclusion.SuspendLayout();
        	((System.ComponentModel.ISupportInitialize)(this.checkEditExcludeCorrectionHistory.Properties)).BeginInit();
        	((System.ComponentModel.ISupportInitialize)(this.checkEditExcludeLeftovers.Properties)).BeginInit();
        	((System.ComponentModel.ISupportInitialize)(this.checkEditExcludeNotApproved.Properties)).BeginInit();
        	this.SuspendLayout();
        	// 
        	// toolTipController
        	// 
        	this.toolTipController.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("toolTipController.Appearance.Font")));
        	this.toolTipController.Appearance.Options.UseFont = true;
        	// 
        	// groupDate
        	// 
        	resources.ApplyResources(this.groupDate, "groupDate");
        	this.groupDate.Controls.Add(this.checkedDatePickerBefore);
        	this.groupDate.Controls.Add(this.checkedDatePickerAfter);
        	this.groupDate.Name = "groupDate";
        	this.groupDate.MouseClick += new System.Windows.Forms.MouseEventHandler(this.groupBox_MouseClick);
        	// 
        	// checkedDatePickerBefore
        	// 
        	resources.ApplyResources(this.checkedDatePickerBefore, "checkedDatePickerBefore");
        	this.checkedDatePickerBefore.LabelText = "Before";
        	this.checkedDatePickerBefore.Name = "checkedDatePickerBefore";
        	this.checkedDatePickerBefore.Selected = false;
        	this.checkedDatePickerBefore.Value = new System.DateTime(2009, 5, 31, 0, 0, 0, 0);
        	// 
        	// checkedDatePickerAfter
        	// 
        	resources.ApplyResources(this.checkedDatePickerAfter, "checkedDatePickerAfter");
        	this.checkedDatePickerAfter.LabelText = "After";
        	this.checkedDatePickerAfter.Name = "checkedDatePickerAfter";
        	this.checkedDatePickerAfter.Selected = false;
        	this.checkedDatePickerAfter.Value = new System.DateTime(2009, 5, 31, 0, 0, 0, 0);
        	// 
        	// groupBoxProduct
        	// 
        	resources.ApplyResources(this.groupBoxProduct, "groupBoxProduct");
        	this.groupBoxProduct.Controls.Add(this.lookupIngredient);
        	this.groupBoxProduct.Controls.Add(this.lookupColorantSet);
        	this.groupBoxProduct.Controls.Add(this.checkEditColorantSet);
        	this.groupBoxProduct.Controls.Add(this.checkEditIngredient);
        	this.groupBoxProduct.Name = "groupBoxProduct";
        	this.groupBoxProduct.MouseClick += new System.Windows.Forms.MouseEventHandler(this.groupBox_MouseClick);
        	// 
        	// lookupIngredient
        	// 
        	resources.ApplyResources(this.lookupIngredient, "lookupIngredient");
        	this.lookupIngredient.Colorantset = new System.Guid("00000000-0000-0000-0000-000000000000");
        	this.lookupIngredient.Name = "lookupIngredient";
        	this.lookupIngredient.Properties.AccessibleDescription = resources.GetString("lookupIngredient.Properties.AccessibleDescription");
        	this.lookupIngredient.Properties.AccessibleName = resources.GetString("lookupIngredient.Properties.AccessibleName");
        	this.lookupIngredient.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("lookupIngredient.Properties.Buttons"))))});
        	this.lookupIngredient.Properties.DropDownRows = 10;
        	this.lookupIngredient.Properties.NullText = resources.GetString("lookupIngredient.Properties.NullText");
        	this.lookupIngredient.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.Standard;
        	this.lookupIngredient.Tag = this.checkEditIngredient;
        	// 
        	// lookupColorantSet
        	// 
        	resources.ApplyResources(this.lookupColorantSet, "lookupColorantSet");
        	this.lookupColorantSet.AutoColorantsetId = new System.Guid("00000000-0000-0000-0000-000000000000");
        	this.lookupColorantSet.Name = "lookupColorantSet";
        	this.lookupColorantSet.Properties.AccessibleDescription = resources.GetString("lookupColorantSet.Properties.AccessibleDescription");
        	this.lookupColorantSet.Properties.AccessibleName = resources.GetString("lookupColorantSet.Properties.AccessibleName");
        	this.lookupColorantSet.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("lookupColorantSet.Properties.Buttons"))))});
        	this.lookupColorantSet.Properties.DisplayMember = "Name";
        	this.lookupColorantSet.Properties.NullText = resources.GetString("lookupColorantSet.Properties.NullText");
        	this.lookupColorantSet.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.Standard;
        	this.lookupColorantSet.Properties.ValueMember = "ColorantSet_OID";
        	this.lookupColorantSet.Tag = this.checkEditColorantSet;
        	this.lookupColorantSet.EditValueChanged += new System.EventHandler(this.lookupColorantSet_EditValueChanged);
        	this.lookupColorantSet.EnabledChanged += new System.EventHandler(this.lookupColorantSet_EnabledChanged);
        	// 
        	// checkEditColorantSet
        	// 
        	resources.ApplyResources(this.checkEditColorantSet, "checkEditColorantSet");
        	this.checkEditColorantSet.Name = "checkEditColorantSet";
        	this.checkEditColorantSet.Properties.AccessibleDescription = resources.GetString("checkEditColorantSet.Properties.AccessibleDescription");
        	this.checkEditColorantSet.Properties.AccessibleName = resources.GetString("checkEditColorantSet.Properties.AccessibleName");
        	this.checkEditColorantSet.Properties.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("checkEditColorantSet.Properties.Appearance.Font")));
        	this.checkEditColorantSet.Properties.Appearance.Options.UseFont = true;
        	this.checkEditColorantSet.Properties.Caption = resources.GetString("checkEditColorantSet.Properties.Caption");
        	this.checkEditColorantSet.Tag = this.lookupColorantSet;
        	this.checkEditColorantSet.CheckedChanged += new System.EventHandler(this.checkEdit_CheckedChanged);
        	// 
        	// checkEditIngredient
        	// 
        	resources.ApplyResources(this.checkEditIngredient, "checkEditIngredient");
        	this.checkEditIngredient.Name = "checkEditIngredient";
        	this.checkEditIngredient.Properties.AccessibleDescription = resources.GetString("checkEditIngredient.Properties.AccessibleDescription");
        	this.checkEditIngredient.Properties.AccessibleName = resources.GetString("checkEditIngredient.Properties.AccessibleName");
        	this.checkEditIngredient.Properties.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("checkEditIngredient.Properties.Appearance.Font")));
        	this.checkEditIngredient.Properties.Appearance.Options.UseFont = true;
        	this.checkEditIngredient.Properties.Caption = resources.GetString("checkEditIngredient.Properties.Caption");
        	this.checkEditIngredient.Tag = this.lookupIngredient;
        	this.checkEditIngredient.CheckedChanged += new System.EventHandler(this.checkEdit_CheckedChanged);
        	// 
        	// groupBoxID
        	// 
        	resources.ApplyResources(this.groupBoxID, "groupBoxID");
        	this.groupBoxID.Controls.Add(this.checkEditName);
        	this.groupBoxID.Controls.Add(this.checkEditRecipeID);
        	this.groupBoxID.Controls.Add(this.textEditName);
        	this.groupBoxID.Controls.Add(this.textEditRecipeID);
        	this.groupBoxID.Name = "groupBoxID";
        	this.groupBoxID.MouseClick += new System.Windows.Forms.MouseEventHandler(this.groupBox_MouseClick);
        	// 
        	// checkEditName
        	// 
        	resources.ApplyResources(this.checkEditName, "checkEditName");
        	this.checkEditName.Name = "checkEditName";
        	this.checkEditName.Properties.AccessibleDescription = resources.GetString("checkEditName.Properties.AccessibleDescription");
        	this.checkEditName.Properties.AccessibleName = resources.GetString("checkEditName.Properties.AccessibleName");
        	this.checkEditName.Properties.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("checkEditName.Properties.Appearance.Font")));
        	this.checkEditName.Properties.Appearance.Options.UseFont = true;
        	this.checkEditName.Properties.Caption = resources.GetString("checkEditName.Properties.Caption");
        	this.checkEditName.Tag = this.textEditName;
        	this.checkEditName.CheckedChanged += new System.EventHandler(this.checkEdit_CheckedChanged);
        	// 
        	// textEditName
        	// 
        	resources.ApplyResources(this.textEditName, "textEditName");
        	this.textEditName.Name = "textEditName";
        	this.textEditName.Properties.AccessibleDescription = resources.GetString("textEditName.Properties.AccessibleDescription");
        	this.textEditName.Properties.AccessibleName = resources.GetString("textEditName.Properties.AccessibleName");
        	this.textEditName.Properties.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("textEditName.Properties.Appearance.Font")));
        	this.textEditName.Properties.Appearance.Options.UseFont = true;
        	this.textEditName.Properties.MaxLength = 255;
        	this.textEditName.Tag = this.checkEditName;
        	// 
        	// checkEditRecipeID
        	// 
        	resources.ApplyResources(this.checkEditRecipeID, "checkEditRecipeID");
        	this.checkEditRecipeID.Name = "checkEditRecipeID";
        	this.checkEditRecipeID.Properties.AccessibleDescription = resources.GetString("checkEditRecipeID.Properties.AccessibleDescription");
        	this.checkEditRecipeID.Properties.AccessibleName = resources.GetString("checkEditRecipeID.Properties.AccessibleName");
        	this.checkEditRecipeID.Properties.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("checkEditRecipeID.Properties.Appearance.Font")));
        	this.checkEditRecipeID.Properties.Appearance.Options.UseFont = true;
        	this.checkEditRecipeID.Properties.Caption = resources.GetString("checkEditRecipeID.Properties.Caption");
        	this.checkEditRecipeID.Tag = this.textEditRecipeID;
        	this.checkEditRecipeID.CheckedChanged += new System.EventHandler(this.checkEdit_CheckedChanged);
        	// 
        	// textEditRecipeID
        	// 
        	resources.ApplyResources(this.textEditRecipeID, "textEditRecipeID");
        	this.textEditRecipeID.Name = "textEditRecipeID";
        	this.textEditRecipeID.Properties.AccessibleDescription = resources.GetString("textEditRecipeID.Properties.AccessibleDescription");
        	this.textEditRecipeID.Properties.AccessibleName = resources.GetString("textEditRecipeID.Properties.AccessibleName");
        	this.textEditRecipeID.Properties.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("textEditRecipeID.Properties.Appearance.Font")));
        	this.textEditRecipeID.Properties.Appearance.Options.UseFont = true;
        	this.textEditRecipeID.Tag = this.checkEditRecipeID;
        	// 
        	// groupBoxRecipeType
        	// 
        	this.groupBoxRecipeType.Controls.Add(this.panelImageInProduction);
        	this.groupBoxRecipeType.Controls.Add(this.checkEditInProductionRecipes);
        	this.groupBoxRecipeType.Controls.Add(this.panelImageDevelopment);
        	this.groupBoxRecipeType.Controls.Add(this.panelImageProduced);
        	this.groupBoxRecipeType.Controls.Add(this.panelImageMaster);
        	this.groupBoxRecipeType.Controls.Add(this.checkEditDevelopmentRecipes);
        	this.groupBoxRecipeType.Controls.Add(this.checkEditProducedRecipes);
        	this.groupBoxRecipeType.Controls.Add(this.checkEditMasterRecipe);
        	resources.ApplyResources(this.groupBoxRecipeType, "groupBoxRecipeType");
        	this.groupBoxRecipeType.Name = "groupBoxRecipeType";
        	// 
        	// panelImageInProduction
        	// 
        	this.panelImageInProduction.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
        	resources.ApplyResources(this.panelImageInProduction, "panelImageInProduction");
        	this.panelImageInProduction.Name = "panelImageInProduction";
        	this.panelImageInProduction.Click += new System.EventHandler(this.panelImageInProduction_Click);
        	// 
        	// checkEditInProductionRecipes
        	// 
        	resources.ApplyResources(this.checkEditInProductionRecipes, "checkEditInProductionRecipes");
        	this.checkEditInProductionRecipes.Name = "checkEditInProductionRecipes";
        	this.checkEditInProductionRecipes.Properties.AccessibleDescription = resources.GetString("checkEditInProductionRecipes.Properties.AccessibleDescription");
        	this.checkEditInProductionRecipes.Properties.AccessibleName = resources.GetString("checkEditInProductionRecipes.Properties.AccessibleName");
        	this.checkEditInProductionRecipes.Properties.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("checkEditInProductionRecipes.Properties.Appearance.Font")));
        	this.checkEditInProductionRecipes.Properties.Appearance.Options.UseFont = true;
        	this.checkEditInProductionRecipes.Properties.Caption = resources.GetString("checkEditInProductionRecipes.Properties.Caption");
        	this.checkEditInProductionRecipes.Tag = this.textEditName;
        	// 
        	// panelImageDevelopment
        	// 
        	this.panelImageDevelopment.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
        	resources.ApplyResources(this.panelImageDevelopment, "panelImageDevelopment");
        	this.panelImageDevelopment.Name = "panelImageDevelopment";
        	this.panelImageDevelopment.Click += new System.EventHandler(this.panelImageDevelopment_Click);
        	// 
        	// panelImageProduced
        	// 
        	this.panelImageProduced.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
        	resources.ApplyResources(this.panelImageProduced, "panelImageProduced");
        	this.panelImageProduced.Name = "panelImageProduced";
        	this.panelImageProduced.Click += new System.EventHandler(this.panelImageProduction_Click);
        	// 
        	// panelImageMaster
        	// 
        	this.panelImageMaster.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
        	resources.ApplyResources(this.panelImageMaster, "panelImageMaster");
        	this.panelImageMaster.Name = "panelImageMaster";
        	this.panelImageMaster.Click += new System.EventHandler(this.panelImageMaster_Click);
        	// 
        	// checkEditDevelopmentRecipes
        	// 
        	resources.ApplyResources(this.checkEditDevelopmentRecipes, "checkEditDevelopmentRecipes");
        	this.checkEditDevelopmentRecipes.Name = "checkEditDevelopmentRecipes";
        	this.checkEditDevelopmentRecipes.Properties.AccessibleDescription = resources.GetString("checkEditDevelopmentRecipes.Properties.AccessibleDescription");
        	this.checkEditDevelopmentRecipes.Properties.AccessibleName = resources.GetString("checkEditDevelopmentRecipes.Properties.AccessibleName");
        	this.checkEditDevelopmentRecipes.Properties.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("checkEditDevelopmentRecipes.Properties.Appearance.Font")));
        	this.checkEditDevelopmentRecipes.Properties.Appearance.Options.UseFont = true;
        	this.checkEditDevelopmentRecipes.Properties.Caption = resources.GetString("checkEditDevelopmentRecipes.Properties.Caption");
        	this.checkEditDevelopmentRecipes.Tag = this.textEditName;
        	// 
        	// checkEditProducedRecipes
        	// 
        	resources.ApplyResources(this.checkEditProducedRecipes, "checkEditProducedRecipes");
        	this.checkEditProducedRecipes.Name = "checkEditProducedRecipes";
        	this.checkEditProducedRecipes.Properties.AccessibleDescription = resources.GetString("checkEditProducedRecipes.Properties.AccessibleDescription");
        	this.checkEditProducedRecipes.Properties.AccessibleName = resources.GetString("checkEditProducedRecipes.Properties.AccessibleName");
        	this.checkEditProducedRecipes.Properties.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("checkEditProducedRecipes.Properties.Appearance.Font")));
        	this.checkEditProducedRecipes.Properties.Appearance.Options.UseFont = true;
        	this.checkEditProducedRecipes.Properties.Caption = resources.GetString("checkEditProducedRecipes.Properties.Caption");
        	this.checkEditProducedRecipes.Tag = this.textEditName;
        	// 
        	// checkEditMasterRecipe
        	// 
        	resources.ApplyResources(this.checkEditMasterRecipe, "checkEditMasterRecipe");
        	this.checkEditMasterRecipe.Name = "checkEditMasterRecipe";
        	this.checkEditMasterRecipe.Properties.AccessibleDescription = resources.GetString("checkEditMasterRecipe.Properties.AccessibleDescription");
        	this.checkEditMasterRecipe.Properties.AccessibleName = resources.GetString("checkEditMasterRecipe.Properties.AccessibleName");
        	this.checkEditMasterRecipe.Properties.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("checkEditMasterRecipe.Properties.Appearance.Font")));
        	this.checkEditMasterRecipe.Properties.Appearance.Options.UseFont = true;
        	this.checkEditMasterRecipe.Properties.Caption = resources.GetString("checkEditMasterRecipe.Properties.Caption");
        	this.checkEditMasterRecipe.Tag = this.textEditName;
        	// 
        	// groupControlExclusion
        	// 
        	resources.ApplyResources(this.groupControlExclusion, "groupControlExclusion");
        	this.groupControlExclusion.Controls.Add(this.checkEditExcludeCorrectionHistory);
        	this.groupControlExclusion.Controls.Add(this.checkEditExcludeLeftovers);
        	this.groupControlExclusion.Controls.Add(this.checkEditExcludeNotApproved);
        	this.groupControlExclusion.Name = "groupControlExclusion";
        	// 
        	// checkEditExcludeCorrectionHistory
        	// 
        	resources.ApplyResources(this.checkEditExcludeCorrectionHistory, "checkEditExcludeCorrectionHistory");
        	this.checkEditExcludeCorrectionHistory.Name = "checkEditExcludeCorrectionHistory";
        	this.checkEditExcludeCorrectionHistory.Properties.AccessibleDescription = resources.GetString("checkEditExcludeCorrectionHistory.Properties.AccessibleDescription");
        	this.checkEditExcludeCorrectionHistory.Properties.AccessibleName = resources.GetString("checkEditExcludeCorrectionHistory.Properties.AccessibleName");
        	this.checkEditExcludeCorrectionHistory.Properties.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("checkEditExcludeCorrectionHistory.Properties.Appearance.Font")));
        	this.checkEditExcludeCorrectionHistory.Properties.Appearance.Options.UseFont = true;
        	this.checkEditExcludeCorrectionHistory.Properties.Caption = resources.GetString("checkEditExcludeCorrectionHistory.Properties.Caption");
        	// 
        	// checkEditExcludeLeftovers
        	// 
        	resources.ApplyResources(this.checkEditExcludeLeftovers, "checkEditExcludeLeftovers");
        	this.checkEditExcludeLeftovers.Name = "checkEditExcludeLeftovers";
        	this.checkEditExcludeLeftovers.Properties.AccessibleDescription = resources.GetString("checkEditExcludeLeftovers.Properties.AccessibleDescription");
        	this.checkEditExcludeLeftovers.Properties.AccessibleName = resources.GetString("checkEditExcludeLeftovers.Properties.AccessibleName");
        	this.checkEditExcludeLeftovers.Properties.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("checkEditExcludeLeftovers.Properties.Appearance.Font")));
        	this.checkEditExcludeLeftovers.Properties.Appearance.Options.UseFont = true;
        	this.checkEditExcludeLeftovers.Properties.Caption = resources.GetString("checkEditExcludeLeftovers.Properties.Caption");
        	// 
        	// checkEditExcludeNotApproved
        	// 
        	resources.ApplyResources(this.checkEditExcludeNotApproved, "checkEditExcludeNotApproved");
        	this.checkEditExcludeNotApproved.Name = "checkEditExcludeNotApproved";
        	this.checkEditExcludeNotApproved.Properties.AccessibleDescription = resources.GetString("checkEditExcludeNotApproved.Properties.AccessibleDescription");
        	this.checkEditExcludeNotApproved.Properties.AccessibleName = resources.GetString("checkEditExcludeNotApproved.Properties.AccessibleName");
        	this.checkEditExcludeNotApproved.Properties.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("checkEditExcludeNotApproved.Properties.Appearance.Font")));
        	this.checkEditExcludeNotApproved.Properties.Appearance.Options.UseFont = true;
        	this.checkEditExcludeNotApproved.Properties.Caption = resources.GetString("checkEditExcludeNotApproved.Properties.Caption");
        	// 
        	// RecipeSearchStandardPropsControl
        	// 
        	resources.ApplyResources(this, "$this");
        	this.Controls.Add(this.groupControlExclusion);
        	this.Controls.Add(this.groupDate);
        	this.Controls.Add(this.groupBoxProduct);
        	this.Controls.Add(this.groupBoxID);
        	this.Controls.Add(this.groupBoxRecipeType);
        	this.Name = "RecipeSearchStandardPropsControl";
        	this.ControllerChanged += new System.EventHandler(this.OnControllerChanged);
        	((System.ComponentModel.ISupportInitialize)(this.groupDate)).EndInit();
        	this.groupDate.ResumeLayout(false);
        	((System.ComponentModel.ISupportInitialize)(this.groupBoxProduct)).EndInit();
        	this.groupBoxProduct.ResumeLayout(false);
        	((System.ComponentModel.ISupportInitialize)(this.lookupIngredient.Properties)).EndInit();
        	((System.ComponentModel.ISupportInitialize)(this.lookupColorantSet.Properties)).EndInit();
        	((System.ComponentModel.ISupportInitialize)(this.checkEditColorantSet.Properties)).EndInit();
        	((System.ComponentModel.ISupportInitialize)(this.checkEditIngredient.Properties)).EndInit();
        	((System.ComponentModel.ISupportInitialize)(this.groupBoxID)).EndInit();
        	this.groupBoxID.ResumeLayout(false);
        	((System.ComponentModel.ISupportInitialize)(this.checkEditName.Properties)).EndInit();
        	((System.ComponentModel.ISupportInitialize)(this.textEditName.Properties)).EndInit();
        	((System.ComponentModel.ISupportInitialize)(this.checkEditRecipeID.Properties)).EndInit();
        	((System.ComponentModel.ISupportInitialize)(this.textEditRecipeID.Properties)).EndInit();
        	((System.ComponentModel.ISupportInitialize)(this.groupBoxRecipeType)).EndInit();
        	this.groupBoxRecipeType.ResumeLayout(false);
        	((System.ComponentModel.ISupportInitialize)(this.panelImageInProduction)).EndInit();
        	((System.ComponentModel.ISupportInitialize)(this.checkEditInProductionRecipes.Properties)).EndInit();
        	((System.ComponentModel.ISupportInitialize)(this.panelImageDevelopment)).EndInit();
        	((System.ComponentModel.ISupportInitialize)(this.panelImageProduced)).EndInit();
        	((System.ComponentModel.ISupportInitialize)(this.panelImageMaster)).EndInit();
        	((System.ComponentModel.ISupportInitialize)(this.checkEditDevelopmentRecipes.Properties)).EndInit();
        	((System.ComponentModel.ISupportInitialize)(this.checkEditProducedRecipes.Properties)).EndInit();
        	((System.ComponentModel.ISupportInitialize)(this.checkEditMasterRecipe.Properties)).EndInit();
        	((System.ComponentModel.ISupportInitialize)(this.groupControlExclusion)).EndInit();
        	this.groupControlExclusion.ResumeLayout(false);
        	((System.ComponentModel.ISupportInitialize)(this.checkEditExcludeCorrectionHistory.Properties)).EndInit();
        	((System.ComponentModel.ISupportInitialize)(this.checkEditExcludeLeftovers.Properties)).EndInit();
        	((System.ComponentModel.ISupportInitialize)(this.checkEditExcludeNotApproved.Properties)).EndInit();
        	this.ResumeLayout(false);
        }

        #endregion

    }
}
