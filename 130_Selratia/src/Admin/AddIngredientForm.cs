/*
 * Lets the user add ingredients to, or remove them from, the slot array of calibration-sample
 * ingredients that TaskController exposes, choosing them through a lookup bound to the current
 * colorant set. A category list narrows the lookup, because its selected index is mapped to an
 * ingredient filter. Add and remove both read TaskController.IngredientsOfCalibrationSamples,
 * change slots of the returned array, and then pass the property's current value back to its
 * setter.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Selratia.Biz.Datasets;
using Selratia.Images;
using Selratia.Specify.Domain.Models.ColorantSetAggregate;
using Selratia.Ui.Message.Windows;
using DevExpress.XtraEditors;

namespace Selratia.Admin
{
    public class AddIngredientForm : PopupForm
    {
        private IngredientLookupControl ingredientLookup;
        private ListBoxControl listBoxShow;
        private SimpleButton btnAdd;
        private SimpleButton btnQuit;
        private LabelControl labelShow;
        private LabelControl labelIngredient;
        private SimpleButton buttonRemove;
        private IContainer components;
        private readonly Selratia.Localization.Abstractions.Literals _literals;
        public AddIngredientForm()
        {
            InitializeComponent();
            ImageLoader i = ImageLoader.Instance;
            Icon = i.GetColorantSetIcon();

            _literals = Selratia.Localization.Abstractions.Literals.Instance;
        }
        private void AddIngredientForm_Load(object sender, EventArgs e)
        {
            this.ingredientLookup.ColorantSet = TaskController.ColorantSet;
            // Entry order must match the case numbers in listBoxShow_SelectedIndexChanged: 0
            // binder, 1 white, 2 black, 3 colorant, 4 effect pigment, 5 leftover and 6 additive.
            // Reordering these entries without changing the switch gives the wrong filter.
            this.listBoxShow.Items.AddRange(new object[]
								{
									IngredientTypeSafe.Binder.DisplayName,
									this._literals.GetLiteral("WHITE"),
									this._literals.GetLiteral("BLACK"),
									IngredientTypeSafe.Colorant.DisplayName,
									IngredientTypeSafe.Effectpigment.DisplayName,
									IngredientTypeSafe.Leftover.DisplayName,
									IngredientTypeSafe.Additive.DisplayName
				});
            this.listBoxShow.SelectedIndex = 0;
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Layout and text come from the form's resources. Add is the accept button and Quit is the
        /// cancel button with DialogResult.Cancel, so Enter adds and Escape closes the dialog.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(AddIngredientForm));
            this.ingredientLookup = new IngredientLookupControl();
            this.listBoxShow = new ListBoxControl();
            this.btnAdd = new SimpleButton();
            this.btnQuit = new SimpleButton();
            this.labelShow = new LabelControl();
            this.labelIngredient = new LabelControl();
            this.buttonRemove = new SimpleButton();
            ((ISupportInitialize)this.listBoxShow).BeginInit();
            base.SuspendLayout();
            this.ingredientLookup.BackColor = System.Drawing.Color.Transparent;
            this.ingredientLookup.ColorantSet = null;
            this.ingredientLookup.IngredientFilter = INGREDIENT_FILTER.All;
            resources.ApplyResources(this.ingredientLookup, "ingredientLookup");
            this.ingredientLookup.Name = "ingredientLookup";
            this.listBoxShow.ItemHeight = 15;
            resources.ApplyResources(this.listBoxShow, "listBoxShow");
            this.listBoxShow.Name = "listBoxShow";
            this.listBoxShow.SelectedIndexChanged += new EventHandler(this.listBoxShow_SelectedIndexChanged);
            resources.ApplyResources(this.btnAdd, "btnAdd");
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Click += new EventHandler(this.btnAdd_Click);
            this.btnQuit.DialogResult = DialogResult.Cancel;
            resources.ApplyResources(this.btnQuit, "btnQuit");
            this.btnQuit.Name = "btnQuit";
            resources.ApplyResources(this.labelShow, "labelShow");
            this.labelShow.Name = "labelShow";
            resources.ApplyResources(this.labelIngredient, "labelIngredient");
            this.labelIngredient.Name = "labelIngredient";
            resources.ApplyResources(this.buttonRemove, "buttonRemove");
            this.buttonRemove.Name = "buttonRemove";
            this.buttonRemove.Click += new EventHandler(this.buttonRemove_Click);
            base.AcceptButton = this.btnAdd;
            base.Appearance.Options.UseBackColor = true;
            base.CancelButton = this.btnQuit;
            resources.ApplyResources(this, "$this");
            base.Controls.Add(this.buttonRemove);
            base.Controls.Add(this.listBoxShow);
            base.Controls.Add(this.ingredientLookup);
            base.Controls.Add(this.labelIngredient);
            base.Controls.Add(this.labelShow);
            base.Controls.Add(this.btnQuit);
            base.Controls.Add(this.btnAdd);
            base.FormBorderStyle = FormBorderStyle.FixedDialog;
            base.MaximizeBox = false;
            base.Name = "AddIngredientForm";
            base.Load += new EventHandler(this.AddIngredientForm_Load);
            ((ISupportInitialize)this.listBoxShow).EndInit();
            base.ResumeLayout(false);
            base.PerformLayout();
        }
        /// <summary>
        /// An index of -1 (nothing selected) or any value above 6 falls to default and leaves the
        /// current filter unchanged.
        /// </summary>
        private void listBoxShow_SelectedIndexChanged(object sender, EventArgs e)
        {
            switch (this.listBoxShow.SelectedIndex)
            {
                case 0:
                    {
                        this.ingredientLookup.IngredientFilter = INGREDIENT_FILTER.Binder;
                        break;
                    }
                case 1:
                    {
                        this.ingredientLookup.IngredientFilter = INGREDIENT_FILTER.White;
                        break;
                    }
                case 2:
                    {
                        this.ingredientLookup.IngredientFilter = INGREDIENT_FILTER.Black;
                        break;
                    }
                case 3:
                    {
                        this.ingredientLookup.IngredientFilter = INGREDIENT_FILTER.Colorant;
                        break;
                    }
                case 4:
                    {
                        this.ingredientLookup.IngredientFilter = INGREDIENT_FILTER.Effect;
                        break;
                    }
                case 5:
                    {
                        this.ingredientLookup.IngredientFilter = INGREDIENT_FILTER.LeftOver;
                        break;
                    }
                case 6:
                    {
                        this.ingredientLookup.IngredientFilter = INGREDIENT_FILTER.Additive;
                        return;
                    }
                default:
                    {
                        return;
                    }
            }
        }
        /// <summary>
        /// Does nothing when no ingredient is selected or when the ingredient already fills any
        /// slot. Otherwise the row is found by OID in the colorant set's Ingredient table and
        /// placed in one slot.
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            Guid ingredientOid = this.ingredientLookup.SelectedIngredient;
            if (ingredientOid == Guid.Empty)
            {
                return;
            }
            ColorantSetDS.IngredientRow[] row = TaskController.IngredientsOfCalibrationSamples;
            ColorantSetDS.IngredientRow[] array = row;
            for (int i = 0; i < array.Length; i++)
            {
                ColorantSetDS.IngredientRow item = array[i];
                if (item != null && item.Ingredient_OID == ingredientOid)
                {
                    return;
                }
            }
            ColorantSetDS.IngredientRow ingredient = ((ColorantSetDS)TaskController.ColorantSet).Ingredient.FindByIngredient_OID(ingredientOid);
            // Slot 4 is used if it is empty, else slot 5. A type-2 ingredient goes to slot 2 or 3
            // instead when that slot is free and its ColorGroup is 9 or 8. Example: slot 4 filled,
            // type 2, ColorGroup 8 and slot 3 empty gives index 3; with slot 3 filled the index
            // stays 5. Reading slot 5 needs an array of at least six entries.
            int index = row[4] == null ? 4 : 5;
            if (ingredient.IngredientType == 2)
            {
                if (row[2] == null && ingredient.ColorGroup == 9)
                {
                    index = 2;
                }
                if (row[3] == null && ingredient.ColorGroup == 8)
                {
                    index = 3;
                }
            }
            // The chosen slot can already be taken, for example slots 4 and 5 both full for an
            // ordinary ingredient. The dialog then only shows a message and changes nothing.
            if (row[index] != null)
            {
                MessageBoxHelper.Instance.Information("MORE_THAN_TWO_ADDITIONAL_INGREDIENTS");
                return;
            }
            row[index] = ingredient;
            // Passing the value back through the setter hands the changed array to TaskController;
            // writing to the array alone does not go through the setter.
            TaskController.IngredientsOfCalibrationSamples = TaskController.IngredientsOfCalibrationSamples;
        }
        /// <summary>
        /// Clears every slot that holds the selected ingredient, unless the calibration samples use
        /// it or it sits in slot 0 or 1. Either of those cases shows a message and returns before
        /// the setter is called, and the setter runs only when at least one slot was cleared.
        /// </summary>
        private void buttonRemove_Click(object sender, EventArgs e)
        {
            if (this.ingredientLookup.SelectedIngredient == Guid.Empty)
            {
                return;
            }
            ColorantSetDS.IngredientRow[] row = TaskController.IngredientsOfCalibrationSamples;
            Guid ingredientOid = this.ingredientLookup.SelectedIngredient;
            bool flag = false;
            for (int i = 0; i < row.Length; i++)
            {
                ColorantSetDS.IngredientRow item = row[i];
                if (item != null && item.Ingredient_OID == ingredientOid)
                {
                    if (TaskController.CalibrationSamples.IsIngredientUsed(ingredientOid))
                    {
                        MessageBoxHelper.Instance.Information("CANNOT_REMOVE_BECAUSE_IN_USE");
                        return;
                    }
                    if (i == 0 || i == 1)
                    {
                        MessageBoxHelper.Instance.Information("CANNOT_REMOVE_INGREDIENT");
                        return;
                    }
                    row[i] = null;
                    flag = true;
                }
            }
            if (flag)
            {
                TaskController.IngredientsOfCalibrationSamples = TaskController.IngredientsOfCalibrationSamples;
            }
        }
    }
}
