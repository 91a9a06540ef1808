namespace Selratia.Report
{
    partial class RecipeReportPrintOptionsControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private DevExpress.XtraEditors.GroupControl groupControlRecipeUser1;
        private ReportPrintOptionsControl recipePrinterSettingsControlUser1;
        private DevExpress.XtraEditors.GroupControl groupControlRecipeUser2;
        private ReportPrintOptionsControl recipePrinterSettingsControlUser2;
        private DevExpress.XtraEditors.GroupControl groupControlRecipe;
        private ReportPrintOptionsControl recipePrinterSettingsControl;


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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RecipeReportPrintOptionsControl));
            this.groupControlRecipeUser1 = new DevExpress.XtraEditors.GroupControl();
            this.recipePrinterSettingsControlUser1 = new Selratia.Report.ReportPrintOptionsControl();
            this.groupControlRecipeUser2 = new DevExpress.XtraEditors.GroupControl();
            this.recipePrinterSettingsControlUser2 = new Selratia.Report.ReportPrintOptionsControl();
            this.groupControlRecipe = new DevExpress.XtraEditors.GroupControl();
            this.recipePrinterSettingsControl = new Selratia.Report.ReportPrintOptionsControl();
            ((System.ComponentModel.ISupportInitialize)(this.scrollableArea)).BeginInit();
            this.scrollableArea.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlRecipeUser1)).BeginInit();
            this.groupControlRecipeUser1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlRecipeUser2)).BeginInit();
            this.groupControlRecipeUser2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlRecipe)).BeginInit();
            this.groupControlRecipe.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // scrollableArea
            // 
            this.scrollableArea.Controls.Add(this.groupControlRecipe);
            this.scrollableArea.Controls.Add(this.groupControlRecipeUser2);
            this.scrollableArea.Controls.Add(this.groupControlRecipeUser1);
            resources.ApplyResources(this.scrollableArea, "scrollableArea");
            // 
            // groupControlRecipeUser1
            // 
            resources.ApplyResources(this.groupControlRecipeUser1, "groupControlRecipeUser1");
            this.groupControlRecipeUser1.Controls.Add(this.recipePrinterSettingsControlUser1);
            this.groupControlRecipeUser1.Name = "groupControlRecipeUser1";
            // 
            // recipePrinterSettingsControlUser1
            // 
            resources.ApplyResources(this.recipePrinterSettingsControlUser1, "recipePrinterSettingsControlUser1");
            this.recipePrinterSettingsControlUser1.DefaultPrintSettingsType = Selratia.Biz.LocalSettings.PrintSettingsType.PrintSettingsRecipe;
            this.recipePrinterSettingsControlUser1.Name = "recipePrinterSettingsControlUser1";
            this.recipePrinterSettingsControlUser1.PrintSettingsType = Selratia.Biz.LocalSettings.PrintSettingsType.PrintSettingsRecipeReportOption1;
            // 
            // groupControlRecipeUser2
            // 
            resources.ApplyResources(this.groupControlRecipeUser2, "groupControlRecipeUser2");
            this.groupControlRecipeUser2.Controls.Add(this.recipePrinterSettingsControlUser2);
            this.groupControlRecipeUser2.Name = "groupControlRecipeUser2";
            // 
            // recipePrinterSettingsControlUser2
            // 
            resources.ApplyResources(this.recipePrinterSettingsControlUser2, "recipePrinterSettingsControlUser2");
            this.recipePrinterSettingsControlUser2.DefaultPrintSettingsType = Selratia.Biz.LocalSettings.PrintSettingsType.PrintSettingsRecipe;
            this.recipePrinterSettingsControlUser2.Name = "recipePrinterSettingsControlUser2";
            this.recipePrinterSettingsControlUser2.PrintSettingsType = Selratia.Biz.LocalSettings.PrintSettingsType.PrintSettingsRecipeReportOption2;
            // 
            // groupControlRecipe
            // 
            resources.ApplyResources(this.groupControlRecipe, "groupControlRecipe");
            this.groupControlRecipe.Controls.Add(this.recipePrinterSettingsControl);
            this.groupControlRecipe.Name = "groupControlRecipe";
            // 
            // recipePrinterSettingsControl
            // 
            resources.ApplyResources(this.recipePrinterSettingsControl, "recipePrinterSettingsControl");
            this.recipePrinterSettingsControl.DefaultPrintSettingsType = Selratia.Biz.LocalSettings.PrintSettingsType.PrintSettingsRecipe;
            this.recipePrinterSettingsControl.Name = "recipePrinterSettingsControl";
            this.recipePrinterSettingsControl.PrintSettingsType = Selratia.Biz.LocalSettings.PrintSettingsType.PrintSettingsRecipe;
            // 
            // RecipeReportPrintOptionsControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.MinimumScrollSize = new System.Drawing.Size(324, 491);
            this.Name = "RecipeReportPrintOptionsControl";
            ((System.ComponentModel.ISupportInitialize)(this.scrollableArea)).EndInit();
            this.scrollableArea.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.groupControlRecipeUser1)).EndInit();
            this.groupControlRecipeUser1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.groupControlRecipeUser2)).EndInit();
            this.groupControlRecipeUser2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.groupControlRecipe)).EndInit();
            this.groupControlRecipe.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
