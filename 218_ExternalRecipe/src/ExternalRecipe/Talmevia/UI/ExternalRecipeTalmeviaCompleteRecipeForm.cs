/*
 * Modal yes/no dialog that asks a question and offers one checkbox, whose state the caller reads
 * back through Top5 after the dialog closes. Only Yes copies the checkbox into Top5. No leaves it
 * at its previous value, which is false on a new form.
 */
using Selratia.Controls.UI;
using Selratia.Images;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace ExternalRecipe.Talmevia.UI
{
    public class ExternalRecipeTalmeviaCompleteRecipeForm : RootForm2
    {
        private bool top5;

        private IContainer components;
        private DevExpress.XtraEditors.SimpleButton simpleButtonNo;
        private DevExpress.XtraEditors.SimpleButton simpleButtonYes;
        private DevExpress.XtraEditors.LabelControl labelControlQuestion;
        private DevExpress.XtraEditors.CheckEdit checkEditTop5;

        public ExternalRecipeTalmeviaCompleteRecipeForm()
            : base()
        {
            InitializeComponent();

            do
            {
                ImageLoader imageLoader = ImageLoader.Instance;

                this.Icon = imageLoader.GetColibriMainWindowIcon();
                this.IconOptions.ShowIcon = false;
            }
            while (false);
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool Top5
        {
            get { return top5; }
            set { top5 = value; }
        }

        private void simpleButtonYes_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Yes;
            // The checkbox state is copied into the plain field so it can still be read after the
            // Dispose below has released the checkbox.
            Top5 = checkEditTop5.Checked;

            // Close and Dispose both run inside the click handler, so no code after this point may
            // touch the controls.
            this.Close();
            this.Dispose();

            return;
        }

        private void simpleButtonNo_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.No;

            this.Close();
            this.Dispose();

            return;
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExternalRecipeTalmeviaCompleteRecipeForm));
            this.simpleButtonNo = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButtonYes = new DevExpress.XtraEditors.SimpleButton();
            this.labelControlQuestion = new DevExpress.XtraEditors.LabelControl();
            this.checkEditTop5 = new DevExpress.XtraEditors.CheckEdit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditTop5.Properties)).BeginInit();
            this.SuspendLayout();
            // simpleButtonNo
            //simpleButtonNo
            resources.ApplyResources(this.simpleButtonNo, "simpleButtonNo");
            this.simpleButtonNo.Name = "simpleButtonNo";
            this.simpleButtonNo.Click += new System.EventHandler(this.simpleButtonNo_Click);
            // simpleButtonYes
            //simpleButtonYes
            resources.ApplyResources(this.simpleButtonYes, "simpleButtonYes");
            this.simpleButtonYes.Name = "simpleButtonYes";
            this.simpleButtonYes.Click += new System.EventHandler(this.simpleButtonYes_Click);
            // labelControlQuestion
            //labelControlQuestion
            resources.ApplyResources(this.labelControlQuestion, "labelControlQuestion");
            this.labelControlQuestion.Name = "labelControlQuestion";
            // checkEditTop5
            //checkEditTop5
            resources.ApplyResources(this.checkEditTop5, "checkEditTop5");
            this.checkEditTop5.Name = "checkEditTop5";
            this.checkEditTop5.Properties.Caption = resources.GetString("checkEditTop5.Properties.Caption");
            // ExternalRecipeTalmeviaCompleteRecipeForm
            //$this
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.checkEditTop5);
            this.Controls.Add(this.simpleButtonNo);
            this.Controls.Add(this.simpleButtonYes);
            this.Controls.Add(this.labelControlQuestion);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ExternalRecipeTalmeviaCompleteRecipeForm";
            ((System.ComponentModel.ISupportInitialize)(this.checkEditTop5.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
