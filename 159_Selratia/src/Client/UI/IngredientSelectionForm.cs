/*
 * A dialog that lets the user pick ingredients from a colorant set through an
 * IngredientSelectionControl. It can be built from business objects, which is skipped when the set
 * is empty, or from an existing colorant set and selection model. Callers read SelectedIngredients
 * after the dialog closes. OK first commits any open cell editor so the last edit is kept. On
 * load, the title becomes the colorant set's name when one is present.
 */
using System;
using Selratia.BusinessObject;
using Selratia.Biz.Interfaces;
using Selratia.Controls.UI;
using Selratia.Images;

namespace Selratia.Client.UI
{
    public class IngredientSelectionForm : RootForm2
    {
        /// <summary>
        /// Stays null when the business-object constructor gets an empty set, and OnLoad then keeps
        /// the title from the resources.
        /// </summary>
        private readonly IColorantSet colorantSet;
        private System.ComponentModel.IContainer components;
        private IngredientSelectionControl ingredientSelectionControl;
        private DevExpress.XtraEditors.SimpleButton simpleButtonCancel;
        private DevExpress.XtraEditors.SimpleButton simpleButtonOk;

        /// <summary>
        /// Chains to the business-object constructor with newly constructed objects.
        /// </summary>
        public IngredientSelectionForm()
            : this(new ColorantSetBO(), new SampleBO())
        {

        }
        public IngredientSelectionForm(ColorantSetBO colorantSetBO, SampleBO sampleBO)
        {
            InitializeComponent();

            // When the set is empty, the control gets no data and no selection model.
            if (colorantSetBO.ColorantSet.Count > 0)
            {
                colorantSet = new ColorantSetImpl(colorantSetBO);

                IngredientSelectionModel selectedIngredients = new IngredientSelectionModel(sampleBO);

                ingredientSelectionControl.SetData(colorantSet, selectedIngredients);

                // The same model instance is both passed to SetData and assigned as the selection.
                ingredientSelectionControl.SelectedIngredients = selectedIngredients;
            }

            Icon = ImageLoader.Instance.GetColorantSetIcon();
        }

        public IngredientSelectionForm(IColorantSet colorantSet, IngredientSelectionModel selectedIngredients)
        {
            InitializeComponent();

            this.colorantSet = colorantSet;
            this.ingredientSelectionControl.SetData(this.colorantSet, selectedIngredients);

            ingredientSelectionControl.SelectedIngredients = selectedIngredients;

            Icon = ImageLoader.Instance.GetColorantSetIcon();
        }

        /// <summary>
        /// Returns whatever the control holds, so it shows the edits the user made.
        /// </summary>
        public IngredientSelectionModel SelectedIngredients
        {
            get
            {
                return ingredientSelectionControl.SelectedIngredients;
            }
        }

        /// <summary>
        /// Write-only; the value is forwarded straight to the control.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibility(
            System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateBlob.ColormatchTemplateDS.ColorantsControlStateRow ColorantsControlState
        {
            set
            {
                this.ingredientSelectionControl.ColorantsControlState = value;
            }
        }

        /// <summary>
        /// The title is set before base.OnLoad raises Load, so Load handlers already see it.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            if (colorantSet != null)
            {
                Text = colorantSet.Name;
            }
            base.OnLoad(e);
        }

        // Close form.
        private void simpleButtonOk_Click(Object sender, EventArgs e)
        {
            // Commits an in-progress edit before closing, so a value still being typed ends up in
            // SelectedIngredients.
            ingredientSelectionControl.FinishPendingEditor();
            Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(IngredientSelectionForm));
            this.ingredientSelectionControl = new IngredientSelectionControl();
            this.simpleButtonCancel = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButtonOk = new DevExpress.XtraEditors.SimpleButton();
            this.SuspendLayout();
            // 
            // ingredientSelectionControl
            // 
            resources.ApplyResources(this.ingredientSelectionControl, "ingredientSelectionControl");
            this.ingredientSelectionControl.Name = "ingredientSelectionControl";
            // 
            // simpleButtonCancel
            // 
            resources.ApplyResources(this.simpleButtonCancel, "simpleButtonCancel");
            this.simpleButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.simpleButtonCancel.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Skin;
            this.simpleButtonCancel.LookAndFeel.UseDefaultLookAndFeel = true;
            this.simpleButtonCancel.Name = "simpleButtonCancel";
            // 
            // simpleButtonOk
            // 
            resources.ApplyResources(this.simpleButtonOk, "simpleButtonOk");
            this.simpleButtonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.simpleButtonOk.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Skin;
            this.simpleButtonOk.LookAndFeel.UseDefaultLookAndFeel = true;
            this.simpleButtonOk.Name = "simpleButtonOk";
            this.simpleButtonOk.Click += new System.EventHandler(this.simpleButtonOk_Click);
            // 
            // IngredientSelectionForm
            // 
            this.AcceptButton = this.simpleButtonOk;
            this.Appearance.Options.UseBackColor = true;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.simpleButtonCancel;
            this.Controls.Add(this.simpleButtonOk);
            this.Controls.Add(this.simpleButtonCancel);
            this.Controls.Add(this.ingredientSelectionControl);
            this.MinimizeBox = false;
            this.Name = "IngredientSelectionForm";
            this.ResumeLayout(false);
        }
    }
}
