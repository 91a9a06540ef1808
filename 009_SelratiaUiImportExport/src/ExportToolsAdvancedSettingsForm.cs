/*
 * A modal settings dialog that edits three whole-number values and one on/off flag. The caller
 * assigns the public properties, which store each value and also write it into its editor, then
 * shows the form. When OK is clicked, the editor text is parsed back into those properties and the
 * dialog closes with an OK result. Cancel closes with a Cancel result and leaves the properties as
 * they were, so the caller should read them only after an OK result.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using ComponentResourceManager = System.ComponentModel.ComponentResourceManager;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Mask;
using Selratia.Images;
using Selratia.Controls.UI;

namespace Selratia.Ui.ImportExport
{
    public class ExportToolsAdvancedSettingsForm : RootForm2
    {
        /// <summary>
        /// The backing fields start at 0 and false. Each property setter keeps its field and its
        /// editor in step.
        /// </summary>
        private int filterSetPackageSize;
        private int recipeQueueSize;
        private int cacheLimitSize;
        private bool disableTempFiles;

        private DevExpress.XtraEditors.GroupControl selratiaGroupControlAdvancedSettings;
        private DevExpress.XtraEditors.LabelControl labelControlCacheLimitSize;
        private DevExpress.XtraEditors.TextEdit textEditFilterSetPackageSize;
        private DevExpress.XtraEditors.LabelControl labelControlRecipeQueueSize;
        private DevExpress.XtraEditors.LabelControl labelControlFilterSetPackageSize;
        private DevExpress.XtraEditors.TextEdit textEditCacheLimitSize;
        private DevExpress.XtraEditors.TextEdit textEditRecipeQueueSize;
        private DevExpress.XtraEditors.SimpleButton simpleButtonOk;
        private DevExpress.XtraEditors.SimpleButton simpleButtonCancel;
        private DevExpress.XtraEditors.CheckEdit checkEditDisableTempFiles;
        private System.ComponentModel.IContainer components = null;

        public ExportToolsAdvancedSettingsForm()
        {
            InitializeComponent();

            // The regex mask accepts digits only, so a sign cannot be typed. A long digit string
            // such as 3000000000 is still accepted here but is outside the int range, so the OK
            // handler's TryParse rejects it.
            textEditCacheLimitSize.Properties.Mask.EditMask = @"\d+";
            textEditCacheLimitSize.Properties.Mask.MaskType = MaskType.RegEx;

            textEditFilterSetPackageSize.Properties.Mask.EditMask = @"\d+";
            textEditFilterSetPackageSize.Properties.Mask.MaskType = MaskType.RegEx;

            textEditRecipeQueueSize.Properties.Mask.EditMask = @"\d+";
            textEditRecipeQueueSize.Properties.Mask.MaskType = MaskType.RegEx;

            ImageLoader loader = ImageLoader.Instance;
            this.Icon = loader.GetExportIcon();

            // This must run after InitializeComponent because it writes into the editors. Since no
            // property has been set yet, the editors show "0" and the box is unchecked.
            InitDefaultValues();
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int FilterSetPackageSize
        {
            get => filterSetPackageSize;
            // Writing the editor text as well means that setting this property before the form is
            // shown pre-fills the dialog.
            set
            {
                filterSetPackageSize = value;
                textEditFilterSetPackageSize.Text = value.ToString();
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int RecipeQueueSize
        {
            get => recipeQueueSize;
            set
            {
                recipeQueueSize = value;
                textEditRecipeQueueSize.Text = value.ToString();
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int CacheLimitSize
        {
            get => cacheLimitSize;
            set
            {
                cacheLimitSize = value;
                textEditCacheLimitSize.Text = value.ToString();
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool DisableTempFiles
        {
            get => disableTempFiles;
            set
            {
                disableTempFiles = value;
                checkEditDisableTempFiles.Checked = value;
            }
        }

        /// <summary>
        /// This copies the current field values into the editors. It always clears the check box
        /// rather than reading disableTempFiles.
        /// </summary>
        private void InitDefaultValues()
        {
            textEditFilterSetPackageSize.Text = filterSetPackageSize.ToString();
            textEditRecipeQueueSize.Text = recipeQueueSize.ToString();
            textEditCacheLimitSize.Text = cacheLimitSize.ToString();
            checkEditDisableTempFiles.Checked = false;
        }

        /// <summary>
        /// Each editor is parsed on its own. If one fails to parse, for example because its text is
        /// empty or too large, that property keeps its earlier value while the others are still
        /// updated. Setting DialogResult closes a form shown with ShowDialog.
        /// </summary>
        private void simpleButtonOk_Click(object sender, EventArgs e)
        {
            if (int.TryParse(textEditFilterSetPackageSize.Text, out int filterSetSize))
            {
                this.FilterSetPackageSize = filterSetSize;
            }

            if (int.TryParse(textEditRecipeQueueSize.Text, out int recipeSize))
            {
                this.RecipeQueueSize = recipeSize;
            }

            if (int.TryParse(textEditCacheLimitSize.Text, out int cacheSize))
            {
                this.CacheLimitSize = cacheSize;
            }

            // The check box cannot fail to convert, so it is copied without a check.
            this.DisableTempFiles = checkEditDisableTempFiles.Checked;
            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// No property is written here, so text edited in the dialog is discarded.
        /// </summary>
        private void simpleButtonCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The layout and captions come from the form's resources through ApplyResources. The two
        /// button Click handlers are wired only here, so without this method neither button would
        /// act.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ExportToolsAdvancedSettingsForm));
            this.selratiaGroupControlAdvancedSettings = new DevExpress.XtraEditors.GroupControl();
            this.checkEditDisableTempFiles = new DevExpress.XtraEditors.CheckEdit();
            this.textEditCacheLimitSize = new DevExpress.XtraEditors.TextEdit();
            this.textEditRecipeQueueSize = new DevExpress.XtraEditors.TextEdit();
            this.labelControlCacheLimitSize = new DevExpress.XtraEditors.LabelControl();
            this.textEditFilterSetPackageSize = new DevExpress.XtraEditors.TextEdit();
            this.labelControlRecipeQueueSize = new DevExpress.XtraEditors.LabelControl();
            this.labelControlFilterSetPackageSize = new DevExpress.XtraEditors.LabelControl();
            this.simpleButtonOk = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButtonCancel = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.selratiaGroupControlAdvancedSettings)).BeginInit();
            this.selratiaGroupControlAdvancedSettings.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditDisableTempFiles.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditCacheLimitSize.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditRecipeQueueSize.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditFilterSetPackageSize.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // selratiaGroupControlAdvancedSettings
            // 
            resources.ApplyResources(this.selratiaGroupControlAdvancedSettings, "selratiaGroupControlAdvancedSettings");
            this.selratiaGroupControlAdvancedSettings.Controls.Add(this.checkEditDisableTempFiles);
            this.selratiaGroupControlAdvancedSettings.Controls.Add(this.textEditCacheLimitSize);
            this.selratiaGroupControlAdvancedSettings.Controls.Add(this.textEditRecipeQueueSize);
            this.selratiaGroupControlAdvancedSettings.Controls.Add(this.labelControlCacheLimitSize);
            this.selratiaGroupControlAdvancedSettings.Controls.Add(this.textEditFilterSetPackageSize);
            this.selratiaGroupControlAdvancedSettings.Controls.Add(this.labelControlRecipeQueueSize);
            this.selratiaGroupControlAdvancedSettings.Controls.Add(this.labelControlFilterSetPackageSize);
            this.selratiaGroupControlAdvancedSettings.Name = "selratiaGroupControlAdvancedSettings";
            // 
            // checkEditDisableTempFiles
            // 
            resources.ApplyResources(this.checkEditDisableTempFiles, "checkEditDisableTempFiles");
            this.checkEditDisableTempFiles.Name = "checkEditDisableTempFiles";
            this.checkEditDisableTempFiles.Properties.Caption = resources.GetString("checkEditDisableTempFiles.Properties.Caption");
            // 
            // textEditCacheLimitSize
            // 
            resources.ApplyResources(this.textEditCacheLimitSize, "textEditCacheLimitSize");
            this.textEditCacheLimitSize.Name = "textEditCacheLimitSize";
            // 
            // textEditRecipeQueueSize
            // 
            resources.ApplyResources(this.textEditRecipeQueueSize, "textEditRecipeQueueSize");
            this.textEditRecipeQueueSize.Name = "textEditRecipeQueueSize";
            // 
            // labelControlCacheLimitSize
            // 
            resources.ApplyResources(this.labelControlCacheLimitSize, "labelControlCacheLimitSize");
            this.labelControlCacheLimitSize.Name = "labelControlCacheLimitSize";
            // 
            // textEditFilterSetPackageSize
            // 
            resources.ApplyResources(this.textEditFilterSetPackageSize, "textEditFilterSetPackageSize");
            this.textEditFilterSetPackageSize.Name = "textEditFilterSetPackageSize";
            // 
            // labelControlRecipeQueueSize
            // 
            resources.ApplyResources(this.labelControlRecipeQueueSize, "labelControlRecipeQueueSize");
            this.labelControlRecipeQueueSize.Name = "labelControlRecipeQueueSize";
            // 
            // labelControlFilterSetPackageSize
            // 
            resources.ApplyResources(this.labelControlFilterSetPackageSize, "labelControlFilterSetPackageSize");
            this.labelControlFilterSetPackageSize.Name = "labelControlFilterSetPackageSize";
            // 
            // simpleButtonOk
            // 
            resources.ApplyResources(this.simpleButtonOk, "simpleButtonOk");
            this.simpleButtonOk.Name = "simpleButtonOk";
            this.simpleButtonOk.Click += new System.EventHandler(this.simpleButtonOk_Click);
            // 
            // simpleButtonCancel
            // 
            resources.ApplyResources(this.simpleButtonCancel, "simpleButtonCancel");
            this.simpleButtonCancel.Name = "simpleButtonCancel";
            this.simpleButtonCancel.Click += new System.EventHandler(this.simpleButtonCancel_Click);
            // 
            // ExportToolsAdvancedSettingsForm
            // 
            this.Appearance.Options.UseBackColor = true;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.simpleButtonCancel);
            this.Controls.Add(this.simpleButtonOk);
            this.Controls.Add(this.selratiaGroupControlAdvancedSettings);
            this.Name = "ExportToolsAdvancedSettingsForm";
            ((System.ComponentModel.ISupportInitialize)(this.selratiaGroupControlAdvancedSettings)).EndInit();
            this.selratiaGroupControlAdvancedSettings.ResumeLayout(false);
            this.selratiaGroupControlAdvancedSettings.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditDisableTempFiles.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditCacheLimitSize.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditRecipeQueueSize.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditFilterSetPackageSize.Properties)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
