/*
 * Dialog that attaches one ingredient to a parent ingredient, with a percentage for each. On load
 * it finds the parent in the controller's ingredient table and shows its name. It then fills the
 * lookup from a filtered copy of that table. OK validates both percentages and rejects a
 * parent/ingredient pair that already exists; otherwise it adds an AttachedIngredient row and
 * closes with OK. Cancel closes without changing any data.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Selratia.Domain.DbEntities.JobAggregate.CombinatoricsParametersBlob;
using Selratia.Images;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Message.Windows;
using Selratia.Ui.Validators;

using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Controls;

using Literals = Selratia.Localization.Abstractions.Literals;
using Selratia.Ui.Message.DevExpressTranslation;
using System.ComponentModel.DataAnnotations;

namespace Selratia.RecipeCalculation.PopupDialogs
{
    public partial class AttachIngredientForm : BaseForm
    {
        /// <summary>
        /// Set in the Load handler and read again by the OK handler, so OK relies on Load having
        /// run.
        /// </summary>
        private CombinatoricsParametersDS.IngredientRow parentRow;
        /// <summary>
        /// Configured in InitializeComponent: the attached percentage must be a double from 0.0 to
        /// 100.0, and the parent percentage from 1.0 to 100.0; both fields are also required.
        /// </summary>
        private RangeValidator rangeValidatorAttachedPercentage;
        private FormValidator formValidator;
        private RequiredFieldValidator requiredFieldAttachedPercentage;
        private RequiredFieldValidator requiredFieldParentPercentage;
        private RangeValidator rangeValidatorParentPercentage;
        private SimpleButton buttonOK;
        private SimpleButton buttonCancel;
        private LabelControl label2;
        private TextEdit textEditAttachedPercentage;
        private GroupControl groupBox1;
        private GroupControl groupBox2;
        private TextEdit textEditParentIngredient;
        private LookUpEdit lookUpEditAttachedIngredient;
        private LabelControl label1;
        private TextEdit textEditParentPercentage;
        private System.ComponentModel.Container components;

        public AttachIngredientForm()
        {
            InitializeComponent();
            LiteralsService.UntranslateLookUpEdits(this, this.lookUpEditAttachedIngredient);

            ImageLoader imageLoader = ImageLoader.Instance;
            this.Icon = imageLoader.GetColormatchIcon();
        }

        private void DependentSelectionForm_Load(object sender, EventArgs e)
        {
            lookUpEditAttachedIngredient.Properties.Columns[0].Caption =
                Literals.Instance.GetLiteral("ATTACHINGREDIENTFORM_DEPENDENT_INGREDIENT");
            CombinatoricsParametersDS.IngredientDataTable ingredient = this.TaskController.CombinatoricsParameters.Ingredient;
            // Looks up the parent by primary key; ParentIngredient must exist in the table,
            // because a missing key returns null and the next line dereferences it.
            this.parentRow = (CombinatoricsParametersDS.IngredientRow)ingredient.Rows.Find(TaskController.ParentIngredient);
            this.textEditParentIngredient.EditValue = this.parentRow.Name;
            // Works on a copy so that removing candidates never touches the controller's own
            // ingredient table.
            ingredient = (CombinatoricsParametersDS.IngredientDataTable)ingredient.Copy();
            // The parent cannot be offered as its own attachment.
            ingredient.RemoveIngredientRow((CombinatoricsParametersDS.IngredientRow)ingredient.Rows.Find(TaskController.ParentIngredient));
            // Drops every ingredient that an attached row names both as ingredient and as parent.
            foreach (CombinatoricsParametersDS.AttachedIngredientRow attachedIngredientRow1 in (TypedTableBase<CombinatoricsParametersDS.AttachedIngredientRow>)this.TaskController.CombinatoricsParameters.AttachedIngredient)
            {
                // Deleted rows are skipped because reading their fields throws.
                if (attachedIngredientRow1.RowState != DataRowState.Deleted)
                {
                    CombinatoricsParametersDS.IngredientRow ingredientRow = ingredient.FindByIngredient_OID(attachedIngredientRow1.Ingredient_OID);
                    if (ingredientRow != null && attachedIngredientRow1.ParentIngredient_OID == ingredientRow.Ingredient_OID)
                    {
                        ingredient.RemoveIngredientRow(ingredientRow);
                    }
                }
            }
            ingredient.AcceptChanges();
            // Drops ingredients already attached to a parent of IngredientType 1. The parent is
            // looked up in the filtered copy, so a parent removed by an earlier pass matches
            // nothing here.
            foreach (CombinatoricsParametersDS.AttachedIngredientRow attachedIngredientRow1 in (TypedTableBase<CombinatoricsParametersDS.AttachedIngredientRow>)this.TaskController.CombinatoricsParameters.AttachedIngredient)
            {
                if (attachedIngredientRow1.RowState != DataRowState.Deleted)
                {
                    CombinatoricsParametersDS.IngredientRow ingredientRow = ingredient.FindByIngredient_OID(attachedIngredientRow1.ParentIngredient_OID);
                    if (ingredientRow != null && ingredientRow.IngredientType == 1)
                    {
                        ingredientRow = ingredient.FindByIngredient_OID(attachedIngredientRow1.Ingredient_OID);
                        if (ingredientRow != null)
                        {
                            ingredient.RemoveIngredientRow(ingredientRow);
                        }
                    }
                }
            }
            ingredient.AcceptChanges();
            // When the current parent is of type 1, every ingredient that is attached anywhere is
            // excluded.
            if (this.parentRow.IngredientType == 1)
            {
                foreach (CombinatoricsParametersDS.AttachedIngredientRow attachedIngredientRow1 in (TypedTableBase<CombinatoricsParametersDS.AttachedIngredientRow>)this.TaskController.CombinatoricsParameters.AttachedIngredient)
                {
                    if (attachedIngredientRow1.RowState != DataRowState.Deleted)
                    {
                        CombinatoricsParametersDS.IngredientRow ingredientRow = ingredient.FindByIngredient_OID(attachedIngredientRow1.Ingredient_OID);
                        if (ingredientRow != null)
                        {
                            ingredient.RemoveIngredientRow(ingredientRow);
                        }
                    }
                }
            }
            ingredient.AcceptChanges();
            this.lookUpEditAttachedIngredient.Properties.BeginUpdate();
            this.lookUpEditAttachedIngredient.Properties.DataSource = (object)ingredient;
            this.lookUpEditAttachedIngredient.Properties.ValueMember = "Ingredient_OID";
            this.lookUpEditAttachedIngredient.Properties.DisplayMember = "Name";
            // Preselects the first candidate, so OK works without a choice; an empty list leaves
            // EditValue null.
            if (ingredient.Count > 0)
                this.lookUpEditAttachedIngredient.EditValue = (object)ingredient[0].Ingredient_OID;
            // The designer default is 8 rows, so a list of 9 to 11 entries shows in full (10 gives
            // 10 rows), while 15 entries still show 8.
            if (ingredient.Count > 8 && ingredient.Count < 12)
                this.lookUpEditAttachedIngredient.Properties.DropDownRows = ingredient.Count;
            this.lookUpEditAttachedIngredient.Properties.EndUpdate();
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            this.formValidator.Validate();
            // An empty lookup returns silently, with no message, and the dialog stays open.
            if (!this.formValidator.IsValid || this.lookUpEditAttachedIngredient.EditValue == null)
                return;
            // EditValue holds Ingredient_OID because ValueMember is set to that column in Load.
            Guid oid = new Guid(this.lookUpEditAttachedIngredient.EditValue.ToString());
            CombinatoricsParametersDS.AttachedIngredientDataTable attachedIngredient = this.TaskController.CombinatoricsParameters.AttachedIngredient;
            // Searches by the composite key (parent, ingredient); a duplicate pair shows a warning
            // and keeps the dialog open.
            if (attachedIngredient.FindByParentIngredient_OIDIngredient_OID(this.parentRow.Ingredient_OID, oid) != null)
            {
                string literal = Literals.Instance.GetLiteral("ATTACHINGREDIENTFORM_DOUBLE_ERROR");
                MessageBoxHelper.Instance.Warning(literal);
            }
            else
            {
                // Reads from the controller's full table, not the filtered copy, to copy the
                // ingredient's type, name and color fields into the new row.
                CombinatoricsParametersDS.IngredientRow row = (CombinatoricsParametersDS.IngredientRow)this.TaskController.CombinatoricsParameters.Ingredient.Rows.Find((object)oid);
                // The new row links to parentRow, and the two percentages are parsed from the edit
                // values that the validators checked.
                attachedIngredient.AddAttachedIngredientRow(row.Ingredient_OID, this.parentRow, row.IngredientType, row.Name, row.ColorGroup, row.DisplayColorOverWhiteBlack, double.Parse(this.textEditAttachedPercentage.EditValue.ToString()), double.Parse(this.textEditParentPercentage.EditValue.ToString()));
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            // The designer also sets DialogResult on this button, and it is the form's
            // CancelButton, so Escape ends here as well.
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        protected override void Dispose(bool disposing)
        {
            // components is only disposed when it exists and disposal is explicit.
            if (disposing && components != null)
                this.components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new ComponentResourceManager(typeof(AttachIngredientForm));
            this.buttonOK = new DevExpress.XtraEditors.SimpleButton();
            this.buttonCancel = new DevExpress.XtraEditors.SimpleButton();
            this.textEditAttachedPercentage = new DevExpress.XtraEditors.TextEdit();
            this.label2 = new DevExpress.XtraEditors.LabelControl();
            this.textEditParentIngredient = new DevExpress.XtraEditors.TextEdit();
            this.groupBox1 = new DevExpress.XtraEditors.GroupControl();
            this.groupBox2 = new DevExpress.XtraEditors.GroupControl();
            this.label1 = new DevExpress.XtraEditors.LabelControl();
            this.textEditParentPercentage = new DevExpress.XtraEditors.TextEdit();
            this.lookUpEditAttachedIngredient = new DevExpress.XtraEditors.LookUpEdit();
            this.formValidator = new Selratia.Ui.Validators.FormValidator();
            this.rangeValidatorAttachedPercentage = new Selratia.Ui.Validators.RangeValidator();
            this.rangeValidatorParentPercentage = new Selratia.Ui.Validators.RangeValidator();
            this.requiredFieldAttachedPercentage = new Selratia.Ui.Validators.RequiredFieldValidator();
            this.requiredFieldParentPercentage = new Selratia.Ui.Validators.RequiredFieldValidator();
            ((System.ComponentModel.ISupportInitialize)(this.textEditAttachedPercentage.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditParentIngredient.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBox1)).BeginInit();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.groupBox2)).BeginInit();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textEditParentPercentage.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lookUpEditAttachedIngredient.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.formValidator)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rangeValidatorAttachedPercentage)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rangeValidatorParentPercentage)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.requiredFieldAttachedPercentage)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.requiredFieldParentPercentage)).BeginInit();
            this.SuspendLayout();
            //
            // buttonOK
            //
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            //
            // buttonCancel
            //
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            //
            // textEditAttachedPercentage
            //
            resources.ApplyResources(this.textEditAttachedPercentage, "textEditAttachedPercentage");
            this.textEditAttachedPercentage.Name = "textEditAttachedPercentage";
            this.textEditAttachedPercentage.Properties.DisplayFormat.FormatString = "f2";
            this.textEditAttachedPercentage.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.textEditAttachedPercentage.Properties.EditFormat.FormatString = "f4";
            this.textEditAttachedPercentage.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            //
            // label2
            //
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            //
            // textEditParentIngredient
            //
            resources.ApplyResources(this.textEditParentIngredient, "textEditParentIngredient");
            this.textEditParentIngredient.Name = "textEditParentIngredient";
            this.textEditParentIngredient.Properties.ReadOnly = true;
            this.textEditParentIngredient.TabStop = false;
            //
            // groupBox1
            //
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add((System.Windows.Forms.Control)this.textEditParentIngredient);
            this.groupBox1.Name = "groupBox1";
            //
            // groupBox2
            //
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Controls.Add((System.Windows.Forms.Control)this.label1);
            this.groupBox2.Controls.Add((System.Windows.Forms.Control)this.textEditParentPercentage);
            this.groupBox2.Controls.Add((System.Windows.Forms.Control)this.lookUpEditAttachedIngredient);
            this.groupBox2.Controls.Add((System.Windows.Forms.Control)this.label2);
            this.groupBox2.Controls.Add((System.Windows.Forms.Control)this.textEditAttachedPercentage);
            this.groupBox2.Name = "groupBox2";
            //
            // label1
            //
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            //
            // textEditParentPercentage
            //
            resources.ApplyResources(this.textEditParentPercentage, "textEditParentPercentage");
            this.textEditParentPercentage.Name = "textEditParentPercentage";
            this.textEditParentPercentage.Properties.DisplayFormat.FormatString = "f2";
            this.textEditParentPercentage.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.textEditParentPercentage.Properties.EditFormat.FormatString = "f4";
            this.textEditParentPercentage.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            //
            // lookUpEditAttachedIngredient
            //
            resources.ApplyResources(this.lookUpEditAttachedIngredient, "lookUpEditAttachedIngredient");
            this.lookUpEditAttachedIngredient.Name = "lookUpEditAttachedIngredient";
            this.lookUpEditAttachedIngredient.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("lookUpEditAttachedIngredient.Properties.Buttons")))),
            });
            this.lookUpEditAttachedIngredient.Properties.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo(resources.GetString("lookUpEditAttachedIngredient.Properties.Columns"), resources.GetString("lookUpEditAttachedIngredient.Properties.Columns1"))});
            this.lookUpEditAttachedIngredient.Properties.DropDownRows = 8;
            this.lookUpEditAttachedIngredient.Properties.ImmediatePopup = true;
            this.lookUpEditAttachedIngredient.Properties.NullText = resources.GetString("lookUpEditAttachedIngredient.Properties.NullText");
            //
            // formValidator
            //
            this.formValidator.HostingForm = (System.Windows.Forms.Form)this;
            //
            // rangeValidatorAttachedPercentage
            //
            this.rangeValidatorAttachedPercentage.ControlToValidate = (System.Windows.Forms.Control)this.textEditAttachedPercentage;
            resources.ApplyResources(this.rangeValidatorAttachedPercentage, "rangeValidatorAttachedPercentage");
            this.rangeValidatorAttachedPercentage.Icon = ((System.Drawing.Icon)(resources.GetObject("rangeValidatorAttachedPercentage.Icon")));
            this.rangeValidatorAttachedPercentage.MaximumValue = "100.0";
            this.rangeValidatorAttachedPercentage.MinimumValue = "0.0";
            this.rangeValidatorAttachedPercentage.Type = Selratia.Ui.Validators.ValidationDataType.Double;
            //
            // rangeValidatorParentPercentage
            //
            this.rangeValidatorParentPercentage.ControlToValidate = (System.Windows.Forms.Control)this.textEditParentPercentage;
            resources.ApplyResources(this.rangeValidatorParentPercentage, "rangeValidatorParentPercentage");
            this.rangeValidatorParentPercentage.Icon = ((System.Drawing.Icon)(resources.GetObject("rangeValidatorParentPercentage.Icon")));
            this.rangeValidatorParentPercentage.MaximumValue = "100.0";
            this.rangeValidatorParentPercentage.MinimumValue = "1.0";
            this.rangeValidatorParentPercentage.Type = Selratia.Ui.Validators.ValidationDataType.Double;
            //
            // requiredFieldAttachedPercentage
            //
            this.requiredFieldAttachedPercentage.ControlToValidate = (System.Windows.Forms.Control)this.textEditAttachedPercentage;
            resources.ApplyResources(this.requiredFieldAttachedPercentage, "requiredFieldAttachedPercentage");
            this.requiredFieldAttachedPercentage.Icon = ((System.Drawing.Icon)(resources.GetObject("requiredFieldAttachedPercentage.Icon")));
            //
            // requiredFieldParentPercentage
            //
            this.requiredFieldParentPercentage.ControlToValidate = (System.Windows.Forms.Control)this.textEditParentPercentage;
            resources.ApplyResources(this.requiredFieldParentPercentage, "requiredFieldParentPercentage");
            this.requiredFieldParentPercentage.Icon = ((System.Drawing.Icon)(resources.GetObject("requiredFieldParentPercentage.Icon")));
            //
            // AttachIngredientForm
            //
            this.AcceptButton = this.buttonOK;
            this.CancelButton = this.buttonCancel;
            resources.ApplyResources((object)this, "$this");
            this.Controls.Add((System.Windows.Forms.Control)this.groupBox2);
            this.Controls.Add((System.Windows.Forms.Control)this.groupBox1);
            this.Controls.Add((System.Windows.Forms.Control)this.buttonCancel);
            this.Controls.Add((System.Windows.Forms.Control)this.buttonOK);
            this.Name = "AttachIngredientForm";
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.DependentSelectionForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.textEditAttachedPercentage.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditParentIngredient.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBox1)).EndInit();
            this.groupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.groupBox2)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textEditParentPercentage.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lookUpEditAttachedIngredient.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.formValidator)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rangeValidatorAttachedPercentage)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rangeValidatorParentPercentage)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.requiredFieldAttachedPercentage)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.requiredFieldParentPercentage)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
