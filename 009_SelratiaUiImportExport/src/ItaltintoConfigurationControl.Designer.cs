namespace Selratia.Ui.ImportExport
{
    partial class ItaltintoConfigurationControl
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ItaltintoConfigurationControl));
            this.checkEditProFile = new DevExpress.XtraEditors.CheckEdit();
            this.checkEditExcelFile = new DevExpress.XtraEditors.CheckEdit();
            this.canSelectionControl = new Selratia.Ui.ImportExport.CanSelectionControl();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditProFile.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditExcelFile.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // checkEditProFile
            // 
            resources.ApplyResources(this.checkEditProFile, "checkEditProFile");
            this.checkEditProFile.Name = "checkEditProFile";
            this.checkEditProFile.Properties.Caption = resources.GetString("checkEditProFile.Properties.Caption");
            // 
            // checkEditExcelFile
            // 
            resources.ApplyResources(this.checkEditExcelFile, "checkEditExcelFile");
            this.checkEditExcelFile.Name = "checkEditExcelFile";
            this.checkEditExcelFile.Properties.Caption = resources.GetString("checkEditExcelFile.Properties.Caption");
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
            // ItaltintoConfigurationControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.canSelectionControl);
            this.Controls.Add(this.checkEditExcelFile);
            this.Controls.Add(this.checkEditProFile);
            this.Name = "ItaltintoConfigurationControl";
            ((System.ComponentModel.ISupportInitialize)(this.checkEditProFile.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditExcelFile.Properties)).EndInit();
            this.ResumeLayout(false);

        }

        private DevExpress.XtraEditors.CheckEdit checkEditProFile;
        private DevExpress.XtraEditors.CheckEdit checkEditExcelFile;
        private CanSelectionControl canSelectionControl;

        #endregion
    }
}
