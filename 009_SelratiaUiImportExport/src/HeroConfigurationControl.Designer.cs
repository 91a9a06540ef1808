namespace Selratia.Ui.ImportExport
{
    partial class HeroConfigurationControl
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

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HeroConfigurationControl));
            this.canSelectionControl = new Selratia.Ui.ImportExport.CanSelectionControl();
            this.overwriteCollectionsControl = new Selratia.Ui.ImportExport.OverwriteProductsControl();
            this.checkEditOverwriteCollections = new DevExpress.XtraEditors.CheckEdit();
            this.checkEditOverwriteProducts = new DevExpress.XtraEditors.CheckEdit();
            this.overwriteProductsControl = new Selratia.Ui.ImportExport.OverwriteProductsControl();
            this.checkEditMilliLiter = new DevExpress.XtraEditors.CheckEdit();
            this.checkEditGram = new DevExpress.XtraEditors.CheckEdit();
            this.labelControlUnit = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditOverwriteCollections.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditOverwriteProducts.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditMilliLiter.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditGram.Properties)).BeginInit();
            this.SuspendLayout();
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
            // overwriteCollectionsControl
            // 
            resources.ApplyResources(this.overwriteCollectionsControl, "overwriteCollectionsControl");
            this.overwriteCollectionsControl.Name = "overwriteCollectionsControl";
            // 
            // checkEditOverwriteCollections
            // 
            resources.ApplyResources(this.checkEditOverwriteCollections, "checkEditOverwriteCollections");
            this.checkEditOverwriteCollections.Name = "checkEditOverwriteCollections";
            this.checkEditOverwriteCollections.Properties.Caption = resources.GetString("checkEditOverwriteCollections.Properties.Caption");
            this.checkEditOverwriteCollections.CheckedChanged += CheckEditOverwriteCollectionsCheckedChanged;
            // 
            // checkEditOverwriteProducts
            // 
            resources.ApplyResources(this.checkEditOverwriteProducts, "checkEditOverwriteProducts");
            this.checkEditOverwriteProducts.Name = "checkEditOverwriteProducts";
            this.checkEditOverwriteProducts.Properties.Caption = resources.GetString("checkEditOverwriteProducts.Properties.Caption");
            this.checkEditOverwriteProducts.CheckedChanged += CheckEditOverwriteProductsCheckedChanged;
            // 
            // overwriteProductsControl
            // 
            resources.ApplyResources(this.overwriteProductsControl, "overwriteProductsControl");
            this.overwriteProductsControl.Name = "overwriteProductsControl";
            // 
            // checkEditMilliLiter
            // 
            resources.ApplyResources(this.checkEditMilliLiter, "checkEditMilliLiter");
            this.checkEditMilliLiter.Name = "checkEditMilliLiter";
            this.checkEditMilliLiter.Properties.Caption = resources.GetString("checkEditMilliLiter.Properties.Caption");
            this.checkEditMilliLiter.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Default;
            this.checkEditMilliLiter.Properties.RadioGroupIndex = 1;
            this.checkEditMilliLiter.CheckedChanged += new System.EventHandler(this.checkEditMilliLiter_CheckedChanged);
            // 
            // checkEditGram
            // 
            resources.ApplyResources(this.checkEditGram, "checkEditGram");
            this.checkEditGram.Name = "checkEditGram";
            this.checkEditGram.Properties.Caption = resources.GetString("checkEditGram.Properties.Caption");
            this.checkEditGram.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Default;
            this.checkEditGram.Properties.RadioGroupIndex = 1;
            this.checkEditGram.TabStop = false;
            this.checkEditGram.CheckedChanged += new System.EventHandler(this.checkEditGram_CheckedChanged);
            // 
            // labelControlUnit
            // 
            resources.ApplyResources(this.labelControlUnit, "labelControlUnit");
            this.labelControlUnit.Name = "labelControlUnit";
            // 
            // HeroConfigurationControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.labelControlUnit);
            this.Controls.Add(this.checkEditGram);
            this.Controls.Add(this.checkEditMilliLiter);
            this.Controls.Add(this.overwriteCollectionsControl);
            this.Controls.Add(this.checkEditOverwriteCollections);
            this.Controls.Add(this.checkEditOverwriteProducts);
            this.Controls.Add(this.overwriteProductsControl);
            this.Controls.Add(this.canSelectionControl);
            this.Name = "HeroConfigurationControl";
            ((System.ComponentModel.ISupportInitialize)(this.checkEditOverwriteCollections.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditOverwriteProducts.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditMilliLiter.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditGram.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private CanSelectionControl canSelectionControl;
        private OverwriteProductsControl overwriteCollectionsControl;
        private DevExpress.XtraEditors.CheckEdit checkEditOverwriteCollections;
        private DevExpress.XtraEditors.CheckEdit checkEditOverwriteProducts;
        private OverwriteProductsControl overwriteProductsControl;
        private DevExpress.XtraEditors.CheckEdit checkEditMilliLiter;
        private DevExpress.XtraEditors.CheckEdit checkEditGram;
        private DevExpress.XtraEditors.LabelControl labelControlUnit;

        #endregion
    }
}
