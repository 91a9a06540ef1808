using Selratia.Domain.ImportExport.PrismaPro;

namespace Selratia.Ui.ImportExport
{
    partial class PrismaProConfigurationControl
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
         System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PrismaProConfigurationControl));
         this.labelControlUnitName = new DevExpress.XtraEditors.LabelControl();
         this.labelControlUnitType = new DevExpress.XtraEditors.LabelControl();
         this.labelControlRatio = new DevExpress.XtraEditors.LabelControl();
         this.comboBoxEditUnitName = new DevExpress.XtraEditors.ComboBoxEdit();
         this.comboBoxEditUnitType = new DevExpress.XtraEditors.ComboBoxEdit();
         this.textEditRatio = new DevExpress.XtraEditors.TextEdit();
         this.checkEditOverwriteProducts = new DevExpress.XtraEditors.CheckEdit();
         this.overwriteProductsControl = new OverwriteProductsControl();
         this.canSelectionControl = new CanSelectionControl();
         this.checkEditOverwriteCollections = new DevExpress.XtraEditors.CheckEdit();
         this.overwriteCollectionControl = new OverwriteProductsControl();
         ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditUnitName.Properties)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditUnitType.Properties)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.textEditRatio.Properties)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.checkEditOverwriteProducts.Properties)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.checkEditOverwriteCollections.Properties)).BeginInit();
         this.SuspendLayout();
         // 
         // labelControlUnitName
         // 
         resources.ApplyResources(this.labelControlUnitName, "labelControlUnitName");
         this.labelControlUnitName.Name = "labelControlUnitName";
         // 
         // labelControlUnitType
         // 
         resources.ApplyResources(this.labelControlUnitType, "labelControlUnitType");
         this.labelControlUnitType.Name = "labelControlUnitType";
         // 
         // labelControlRatio
         // 
         resources.ApplyResources(this.labelControlRatio, "labelControlRatio");
         this.labelControlRatio.Name = "labelControlRatio";
         // 
         // comboBoxEditUnitName
         // 
         resources.ApplyResources(this.comboBoxEditUnitName, "comboBoxEditUnitName");
         this.comboBoxEditUnitName.Name = "comboBoxEditUnitName";
         this.comboBoxEditUnitName.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxEditUnitName.Properties.Buttons"))))});
         this.comboBoxEditUnitName.Properties.Items.AddRange(new object[] {
            resources.GetString("comboBoxEditUnitName.Properties.Items"),
            resources.GetString("comboBoxEditUnitName.Properties.Items1"),
            resources.GetString("comboBoxEditUnitName.Properties.Items2"),
            resources.GetString("comboBoxEditUnitName.Properties.Items3"),
            resources.GetString("comboBoxEditUnitName.Properties.Items4")});
         this.comboBoxEditUnitName.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
         this.comboBoxEditUnitName.SelectedIndexChanged += new System.EventHandler(this.ComboBoxEditUnitNameSelectedIndexChanged);
         // 
         // comboBoxEditUnitType
         // 
         resources.ApplyResources(this.comboBoxEditUnitType, "comboBoxEditUnitType");
         this.comboBoxEditUnitType.Name = "comboBoxEditUnitType";
         this.comboBoxEditUnitType.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxEditUnitType.Properties.Buttons"))))});
         this.comboBoxEditUnitType.Properties.Items.AddRange(new object[] {
            resources.GetString("comboBoxEditUnitType.Properties.Items"),
            resources.GetString("comboBoxEditUnitType.Properties.Items1")});
         this.comboBoxEditUnitType.Properties.ReadOnly = true;
         this.comboBoxEditUnitType.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
         // 
         // textEditRatio
         // 
         resources.ApplyResources(this.textEditRatio, "textEditRatio");
         this.textEditRatio.Name = "textEditRatio";
         this.textEditRatio.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("textEditRatio.Properties.Mask.MaskType")));
         // 
         // checkEditOverwriteProducts
         // 
         resources.ApplyResources(this.checkEditOverwriteProducts, "checkEditOverwriteProducts");
         this.checkEditOverwriteProducts.Name = "checkEditOverwriteProducts";
         this.checkEditOverwriteProducts.Properties.Caption = resources.GetString("checkEditOverwriteProducts.Properties.Caption");
         this.checkEditOverwriteProducts.CheckedChanged += new System.EventHandler(this.CheckEditOverwriteProductCheckedChanged);
         // 
         // overwriteProductsControl
         // 
         resources.ApplyResources(this.overwriteProductsControl, "overwriteProductsControl");
         this.overwriteProductsControl.Name = "overwriteProductsControl";
         // 
         // canSelectionControl
         // 
         this.canSelectionControl.AddAllCansAutomatically = false;
         resources.ApplyResources(this.canSelectionControl, "canSelectionControl");
         this.canSelectionControl.DefaultCanVisible = true;
         this.canSelectionControl.FixedAmountOfCans = -1;
         this.canSelectionControl.MaxAmountOfCans = -1;
         this.canSelectionControl.Name = "canSelectionControl";
         // 
         // checkEditOverwriteCollections
         // 
         resources.ApplyResources(this.checkEditOverwriteCollections, "checkEditOverwriteCollections");
         this.checkEditOverwriteCollections.Name = "checkEditOverwriteCollections";
         this.checkEditOverwriteCollections.Properties.Caption = resources.GetString("checkEditOverwriteCollections.Properties.Caption");
         this.checkEditOverwriteCollections.CheckedChanged += new System.EventHandler(this.CheckEditOverwriteCollectionsCheckedChanged);
         // 
         // overwriteCollectionControl
         // 
         resources.ApplyResources(this.overwriteCollectionControl, "overwriteCollectionControl");
         this.overwriteCollectionControl.Name = "overwriteCollectionControl";
         // 
         // PrismaProConfigurationControl
         // 
         resources.ApplyResources(this, "$this");
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.Controls.Add(this.overwriteCollectionControl);
         this.Controls.Add(this.checkEditOverwriteCollections);
         this.Controls.Add(this.canSelectionControl);
         this.Controls.Add(this.checkEditOverwriteProducts);
         this.Controls.Add(this.overwriteProductsControl);
         this.Controls.Add(this.textEditRatio);
         this.Controls.Add(this.comboBoxEditUnitType);
         this.Controls.Add(this.comboBoxEditUnitName);
         this.Controls.Add(this.labelControlRatio);
         this.Controls.Add(this.labelControlUnitType);
         this.Controls.Add(this.labelControlUnitName);
         this.Name = "PrismaProConfigurationControl";
         ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditUnitName.Properties)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditUnitType.Properties)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.textEditRatio.Properties)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.checkEditOverwriteProducts.Properties)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.checkEditOverwriteCollections.Properties)).EndInit();
         this.ResumeLayout(false);
         this.PerformLayout();

        }

        #endregion
        private DevExpress.XtraEditors.LabelControl labelControlUnitName;
        private DevExpress.XtraEditors.LabelControl labelControlUnitType;
        private DevExpress.XtraEditors.LabelControl labelControlRatio;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEditUnitName;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEditUnitType;
        private DevExpress.XtraEditors.TextEdit textEditRatio;
        private OverwriteProductsControl overwriteProductsControl;
        private DevExpress.XtraEditors.CheckEdit checkEditOverwriteProducts;
        private CanSelectionControl canSelectionControl;
        private DevExpress.XtraEditors.CheckEdit checkEditOverwriteCollections;
        private OverwriteProductsControl overwriteCollectionControl;
    }
}
