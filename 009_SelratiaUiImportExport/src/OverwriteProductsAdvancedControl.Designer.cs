namespace Selratia.Ui.ImportExport {
	partial class OverwriteProductsAdvancedControl {
		/// <summary>
		/// Designer variable used to keep track of non-visual components.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		
		/// <summary>
		/// Disposes resources used by the control.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing) {
			if (disposing) {
				if (this.components != null) {
					this.components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		
		/// <summary>
		/// This method is required for Windows Forms designer support.
		/// Do not change the method contents inside the source code editor. The Forms designer might
		/// not be able to load this method if it was changed manually.
		/// </summary>
		private void InitializeComponent() {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OverwriteProductsAdvancedControl));
			this.selratiaGroupControlOverwriteProduct = new DevExpress.XtraEditors.GroupControl();
			this.textEditId = new DevExpress.XtraEditors.TextEdit();
			this.labelControlId = new DevExpress.XtraEditors.LabelControl();
			this.labelControlName = new DevExpress.XtraEditors.LabelControl();
			this.simpleButtonRemoveOverwriteLine = new DevExpress.XtraEditors.SimpleButton();
			this.labelControlProduct = new DevExpress.XtraEditors.LabelControl();
			this.simpleButtonAddOverwriteLine = new DevExpress.XtraEditors.SimpleButton();
			this.comboBoxEditProducts = new DevExpress.XtraEditors.ComboBoxEdit();
			this.textEditProduct = new DevExpress.XtraEditors.TextEdit();
			((System.ComponentModel.ISupportInitialize)(this.selratiaGroupControlOverwriteProduct)).BeginInit();
			this.selratiaGroupControlOverwriteProduct.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.textEditId.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.comboBoxEditProducts.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textEditProduct.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// selratiaGroupControlOverwriteProduct
			// 
			resources.ApplyResources(this.selratiaGroupControlOverwriteProduct, "selratiaGroupControlOverwriteProduct");
			this.selratiaGroupControlOverwriteProduct.Controls.Add(this.textEditId);
			this.selratiaGroupControlOverwriteProduct.Controls.Add(this.labelControlId);
			this.selratiaGroupControlOverwriteProduct.Controls.Add(this.labelControlName);
			this.selratiaGroupControlOverwriteProduct.Controls.Add(this.simpleButtonRemoveOverwriteLine);
			this.selratiaGroupControlOverwriteProduct.Controls.Add(this.labelControlProduct);
			this.selratiaGroupControlOverwriteProduct.Controls.Add(this.simpleButtonAddOverwriteLine);
			this.selratiaGroupControlOverwriteProduct.Controls.Add(this.comboBoxEditProducts);
			this.selratiaGroupControlOverwriteProduct.Controls.Add(this.textEditProduct);
			this.selratiaGroupControlOverwriteProduct.Name = "selratiaGroupControlOverwriteProduct";
			// 
			// textEditId
			// 
			resources.ApplyResources(this.textEditId, "textEditId");
			this.textEditId.Name = "textEditId";
			this.textEditId.Properties.Mask.EditMask = resources.GetString("textEditId.Properties.Mask.EditMask");
			this.textEditId.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("textEditId.Properties.Mask.MaskType")));
			// 
			// labelControlId
			// 
			resources.ApplyResources(this.labelControlId, "labelControlId");
			this.labelControlId.Name = "labelControlId";
			// 
			// labelControlName
			// 
			resources.ApplyResources(this.labelControlName, "labelControlName");
			this.labelControlName.Name = "labelControlName";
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
			// comboBoxEditProducts
			// 
			resources.ApplyResources(this.comboBoxEditProducts, "comboBoxEditProducts");
			this.comboBoxEditProducts.Name = "comboBoxEditProducts";
			this.comboBoxEditProducts.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxEditProducts.Properties.Buttons"))))});
			this.comboBoxEditProducts.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			this.comboBoxEditProducts.SelectedIndexChanged += new System.EventHandler(this.ComboBoxEditProductsSelectedIndexChanged);
			// 
			// textEditProduct
			// 
			resources.ApplyResources(this.textEditProduct, "textEditProduct");
			this.textEditProduct.Name = "textEditProduct";
			// 
			// OverwriteProductsAdvancedControl
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.selratiaGroupControlOverwriteProduct);
			this.Name = "OverwriteProductsAdvancedControl";
			((System.ComponentModel.ISupportInitialize)(this.selratiaGroupControlOverwriteProduct)).EndInit();
			this.selratiaGroupControlOverwriteProduct.ResumeLayout(false);
			this.selratiaGroupControlOverwriteProduct.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.textEditId.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.comboBoxEditProducts.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textEditProduct.Properties)).EndInit();
			this.ResumeLayout(false);
		}
		private DevExpress.XtraEditors.ComboBoxEdit comboBoxEditProducts;
		private DevExpress.XtraEditors.TextEdit textEditProduct;
		private DevExpress.XtraEditors.LabelControl labelControlProduct;
		private DevExpress.XtraEditors.SimpleButton simpleButtonAddOverwriteLine;
		private DevExpress.XtraEditors.GroupControl selratiaGroupControlOverwriteProduct;
		private DevExpress.XtraEditors.SimpleButton simpleButtonRemoveOverwriteLine;
		private DevExpress.XtraEditors.LabelControl labelControlId;
		private DevExpress.XtraEditors.LabelControl labelControlName;
		private DevExpress.XtraEditors.TextEdit textEditId;
	}
}
