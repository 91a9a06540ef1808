using System;
using System.Windows.Forms;
using System.Drawing;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace Selratia.Search.ExtendedSearch
{
    public partial class RecipeSearchConfigurationControl
    {
        private global::DevExpress.XtraEditors.ComboBoxEdit comboBoxEditMaxRecords;
        private global::DevExpress.XtraEditors.CheckEdit checkEditAutoCorrect;
        private global::DevExpress.XtraEditors.CheckEdit checkEditAutoFix;
        private global::DevExpress.XtraEditors.GroupControl groupControlAutoCorrection;
        private global::DevExpress.XtraEditors.RadioGroup radioGroupOptimization;
        private global::DevExpress.XtraEditors.GroupControl groupControlOptimization;
        private System.ComponentModel.Container components = null;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RecipeSearchConfigurationControl));
            this.groupControlAutoCorrection = new DevExpress.XtraEditors.GroupControl();
            this.groupControlOptimization = new DevExpress.XtraEditors.GroupControl();
            this.radioGroupOptimization = new DevExpress.XtraEditors.RadioGroup();
            this.checkEditAutoCorrect = new DevExpress.XtraEditors.CheckEdit();
            this.checkEditAutoFix = new DevExpress.XtraEditors.CheckEdit();
            this.comboBoxEditMaxRecords = new DevExpress.XtraEditors.ComboBoxEdit();
            DevExpress.XtraEditors.LabelControl labelMasterRecipe = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlAutoCorrection)).BeginInit();
            this.groupControlAutoCorrection.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlOptimization)).BeginInit();
            this.groupControlOptimization.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.radioGroupOptimization.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditAutoCorrect.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditAutoFix.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditMaxRecords.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // labelMasterRecipe
            // 
            resources.ApplyResources(labelMasterRecipe, "labelMasterRecipe");
            labelMasterRecipe.Name = "labelMasterRecipe";
            // 
            // groupControlAutoCorrection
            // 
            resources.ApplyResources(this.groupControlAutoCorrection, "groupControlAutoCorrection");
            this.groupControlAutoCorrection.Controls.Add(this.groupControlOptimization);
            this.groupControlAutoCorrection.Controls.Add(this.checkEditAutoCorrect);
            this.groupControlAutoCorrection.Controls.Add(this.checkEditAutoFix);
            this.groupControlAutoCorrection.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Skin;
            this.groupControlAutoCorrection.LookAndFeel.UseDefaultLookAndFeel = true;
            this.groupControlAutoCorrection.Name = "groupControlAutoCorrection";
            // 
            // groupControlOptimization
            // 
            resources.ApplyResources(this.groupControlOptimization, "groupControlOptimization");
            this.groupControlOptimization.Controls.Add(this.radioGroupOptimization);
            this.groupControlOptimization.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Skin;
            this.groupControlOptimization.LookAndFeel.UseDefaultLookAndFeel = true;
            this.groupControlOptimization.Name = "groupControlOptimization";
            // 
            // radioGroupOptimization
            // 
            resources.ApplyResources(this.radioGroupOptimization, "radioGroupOptimization");
            this.radioGroupOptimization.Name = "radioGroupOptimization";
            this.radioGroupOptimization.Properties.Appearance.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.radioGroupOptimization.Properties.Appearance.Options.UseFont = true;
            this.radioGroupOptimization.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.UltraFlat;
            this.radioGroupOptimization.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(9, "Use settings from recipe "),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(0, "ΔE && contrast"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(1, "ΔE only")});
            this.radioGroupOptimization.Properties.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Skin;
            this.radioGroupOptimization.Properties.LookAndFeel.UseDefaultLookAndFeel = true;
            // 
            // checkEditAutoCorrect
            // 
            resources.ApplyResources(this.checkEditAutoCorrect, "checkEditAutoCorrect");
            this.checkEditAutoCorrect.Name = "checkEditAutoCorrect";
            this.checkEditAutoCorrect.Properties.AccessibleDescription = resources.GetString("checkEditAutoCorrect.Properties.AccessibleDescription");
            this.checkEditAutoCorrect.Properties.AccessibleName = resources.GetString("checkEditAutoCorrect.Properties.AccessibleName");
            this.checkEditAutoCorrect.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.checkEditAutoCorrect.Properties.Appearance.Options.UseFont = true;
            this.checkEditAutoCorrect.Properties.Caption = resources.GetString("checkEditAutoCorrect.Properties.Caption");
            this.checkEditAutoCorrect.CheckedChanged += new System.EventHandler(this.checkEditAutoCorrect_CheckedChanged);
            // 
            // checkEditAutoFix
            // 
            resources.ApplyResources(this.checkEditAutoFix, "checkEditAutoFix");
            this.checkEditAutoFix.Name = "checkEditAutoFix";
            this.checkEditAutoFix.Properties.AccessibleDescription = resources.GetString("checkEditAutoFix.Properties.AccessibleDescription");
            this.checkEditAutoFix.Properties.AccessibleName = resources.GetString("checkEditAutoFix.Properties.AccessibleName");
            this.checkEditAutoFix.Properties.Caption = resources.GetString("checkEditAutoFix.Properties.Caption");
            // 
            // comboBoxEditMaxRecords
            // 
            resources.ApplyResources(this.comboBoxEditMaxRecords, "comboBoxEditMaxRecords");
            this.comboBoxEditMaxRecords.Name = "comboBoxEditMaxRecords";
            this.comboBoxEditMaxRecords.Properties.AccessibleDescription = resources.GetString("comboBoxEditMaxRecords.Properties.AccessibleDescription");
            this.comboBoxEditMaxRecords.Properties.AccessibleName = resources.GetString("comboBoxEditMaxRecords.Properties.AccessibleName");
            this.comboBoxEditMaxRecords.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.comboBoxEditMaxRecords.Properties.Items.AddRange(new object[] {
            resources.GetString("comboBoxEditMaxRecords.Properties.Items"),
            resources.GetString("comboBoxEditMaxRecords.Properties.Items1"),
            resources.GetString("comboBoxEditMaxRecords.Properties.Items2"),
            resources.GetString("comboBoxEditMaxRecords.Properties.Items3"),
            resources.GetString("comboBoxEditMaxRecords.Properties.Items4"),
            resources.GetString("comboBoxEditMaxRecords.Properties.Items5")});
            this.comboBoxEditMaxRecords.Properties.Mask.BeepOnError = ((bool)(resources.GetObject("comboBoxEditMaxRecords.Properties.Mask.BeepOnError")));
            this.comboBoxEditMaxRecords.Properties.Mask.EditMask = resources.GetString("comboBoxEditMaxRecords.Properties.Mask.EditMask");
            this.comboBoxEditMaxRecords.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("comboBoxEditMaxRecords.Properties.Mask.MaskType")));
            // 
            // RecipeSearchConfigurationControl
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.groupControlAutoCorrection);
            this.Controls.Add(this.comboBoxEditMaxRecords);
            this.Controls.Add(labelMasterRecipe);
            this.Name = "RecipeSearchConfigurationControl";
            this.Load += new System.EventHandler(this.UserSettingsControl_Load);
            ((System.ComponentModel.ISupportInitialize)(this.groupControlAutoCorrection)).EndInit();
            this.groupControlAutoCorrection.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.groupControlOptimization)).EndInit();
            this.groupControlOptimization.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.radioGroupOptimization.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditAutoCorrect.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditAutoFix.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditMaxRecords.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
