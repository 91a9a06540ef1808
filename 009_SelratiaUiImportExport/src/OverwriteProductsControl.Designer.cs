namespace Selratia.Ui.ImportExport
{
    partial class OverwriteProductsControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OverwriteProductsControl));
            this.comboBoxEditProducts = new DevExpress.XtraEditors.ComboBoxEdit();
            this.textEditProduct = new DevExpress.XtraEditors.TextEdit();
            this.labelControlProduct = new DevExpress.XtraEditors.LabelControl();
            this.simpleButtonAddOverwriteLine = new DevExpress.XtraEditors.SimpleButton();
            this.selratiaGroupControlOverwriteProduct = new DevExpress.XtraEditors.GroupControl();
            this.simpleButtonRemoveOverwriteLine = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditProducts.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditProduct.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.selratiaGroupControlOverwriteProduct)).BeginInit();
            this.selratiaGroupControlOverwriteProduct.SuspendLayout();
            this.SuspendLayout();
            // 
            // comboBoxEditProducts
            // 
            resources.ApplyResources(this.comboBoxEditProducts, "comboBoxEditProducts");
            this.comboBoxEditProducts.Name = "comboBoxEditProducts";
            this.comboBoxEditProducts.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxEditProducts.Properties.Buttons"))))});
            this.comboBoxEditProducts.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            this.comboBoxEditProducts.SelectedIndexChanged += new System.EventHandler(this.ComboBoxEditProductsSelectedIndexChanged);
            // 
            // textEditProduct
            // 
            resources.ApplyResources(this.textEditProduct, "textEditProduct");
            this.textEditProduct.Name = "textEditProduct";
            // 
            // labelControlProduct
            // 
            resources.ApplyResources(this.labelControlProduct, "labelControlProduct");
            this.labelControlProduct.Name = "labelControlProduct";
            // 
            // simpleButtonAddOverwriteLine
            // 
            this.simpleButtonAddOverwriteLine.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.UltraFlat;
            this.simpleButtonAddOverwriteLine.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("simpleButtonAddOverwriteLine.ImageOptions.Image")));
            this.simpleButtonAddOverwriteLine.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleLeft;
            resources.ApplyResources(this.simpleButtonAddOverwriteLine, "simpleButtonAddOverwriteLine");
            this.simpleButtonAddOverwriteLine.Name = "simpleButtonAddOverwriteLine";
            this.simpleButtonAddOverwriteLine.Click += new System.EventHandler(this.SimpleButtonAddOverwriteLineClick);
            // 
            // selratiaGroupControlOverwriteProduct
            // 
            resources.ApplyResources(this.selratiaGroupControlOverwriteProduct, "selratiaGroupControlOverwriteProduct");
            this.selratiaGroupControlOverwriteProduct.Controls.Add(this.simpleButtonRemoveOverwriteLine);
            this.selratiaGroupControlOverwriteProduct.Controls.Add(this.labelControlProduct);
            this.selratiaGroupControlOverwriteProduct.Controls.Add(this.simpleButtonAddOverwriteLine);
            this.selratiaGroupControlOverwriteProduct.Controls.Add(this.comboBoxEditProducts);
            this.selratiaGroupControlOverwriteProduct.Controls.Add(this.textEditProduct);
            this.selratiaGroupControlOverwriteProduct.Name = "selratiaGroupControlOverwriteProduct";
            // 
            // simpleButtonRemoveOverwriteLine
            // 
            this.simpleButtonRemoveOverwriteLine.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.UltraFlat;
            this.simpleButtonRemoveOverwriteLine.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("simpleButtonRemoveOverwriteLine.ImageOptions.Image")));
            this.simpleButtonRemoveOverwriteLine.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleLeft;
            resources.ApplyResources(this.simpleButtonRemoveOverwriteLine, "simpleButtonRemoveOverwriteLine");
            this.simpleButtonRemoveOverwriteLine.Name = "simpleButtonRemoveOverwriteLine";
            this.simpleButtonRemoveOverwriteLine.Click += new System.EventHandler(this.SimpleButtonRemoveOverwriteLineClick);
            // 
            // OverwriteProductsControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.selratiaGroupControlOverwriteProduct);
            this.Name = "OverwriteProductsControl";
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditProducts.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditProduct.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.selratiaGroupControlOverwriteProduct)).EndInit();
            this.selratiaGroupControlOverwriteProduct.ResumeLayout(false);
            this.selratiaGroupControlOverwriteProduct.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEditProducts;
        private DevExpress.XtraEditors.TextEdit textEditProduct;
        private DevExpress.XtraEditors.LabelControl labelControlProduct;
        private DevExpress.XtraEditors.SimpleButton simpleButtonAddOverwriteLine;
        private DevExpress.XtraEditors.GroupControl selratiaGroupControlOverwriteProduct;
        private DevExpress.XtraEditors.SimpleButton simpleButtonRemoveOverwriteLine;
    }
}
