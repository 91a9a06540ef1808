namespace AlraLioCi64UV
{
    partial class ConfigurationControl
    {
        private System.ComponentModel.IContainer components = null;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfigurationControl));
            this.colibriGroupControlConnectionMethod = new DevExpress.XtraEditors.GroupControl();
            this.comboBoxEditConnectionMethod = new DevExpress.XtraEditors.ComboBoxEdit();
            this.colibriGroupControlSpecular = new DevExpress.XtraEditors.GroupControl();
            this.comboBoxEditSpecular = new DevExpress.XtraEditors.ComboBoxEdit();
            this.colibriGroupControlMeasurementMode = new DevExpress.XtraEditors.GroupControl();
            this.comboBoxEditMeasurementMode = new DevExpress.XtraEditors.ComboBoxEdit();
            this.colibriGroupControlStandardProject = new DevExpress.XtraEditors.GroupControl();
            this.simpleButtonCreateNew = new DevExpress.XtraEditors.SimpleButton();
            this.comboBoxEditProject = new DevExpress.XtraEditors.ComboBoxEdit();
            this.labelControlPermission = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this.colibriGroupControlConnectionMethod)).BeginInit();
            this.colibriGroupControlConnectionMethod.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditConnectionMethod.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.colibriGroupControlSpecular)).BeginInit();
            this.colibriGroupControlSpecular.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditSpecular.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.colibriGroupControlMeasurementMode)).BeginInit();
            this.colibriGroupControlMeasurementMode.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditMeasurementMode.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.colibriGroupControlStandardProject)).BeginInit();
            this.colibriGroupControlStandardProject.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditProject.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // colibriGroupControlConnectionMethod
            // 
            resources.ApplyResources(this.colibriGroupControlConnectionMethod, "colibriGroupControlConnectionMethod");
            this.colibriGroupControlConnectionMethod.Controls.Add(this.comboBoxEditConnectionMethod);
            this.colibriGroupControlConnectionMethod.Name = "colibriGroupControlConnectionMethod";
            // 
            // comboBoxEditConnectionMethod
            // 
            resources.ApplyResources(this.comboBoxEditConnectionMethod, "comboBoxEditConnectionMethod");
            this.comboBoxEditConnectionMethod.Name = "comboBoxEditConnectionMethod";
            this.comboBoxEditConnectionMethod.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxEditConnectionMethod.Properties.Buttons"))))});
            this.comboBoxEditConnectionMethod.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.comboBoxEditConnectionMethod.SelectedIndexChanged += new System.EventHandler(this.comboBoxEditConnectionMethod_SelectedIndexChanged);
            // 
            // colibriGroupControlSpecular
            // 
            resources.ApplyResources(this.colibriGroupControlSpecular, "colibriGroupControlSpecular");
            this.colibriGroupControlSpecular.Controls.Add(this.comboBoxEditSpecular);
            this.colibriGroupControlSpecular.Name = "colibriGroupControlSpecular";
            // 
            // comboBoxEditSpecular
            // 
            resources.ApplyResources(this.comboBoxEditSpecular, "comboBoxEditSpecular");
            this.comboBoxEditSpecular.Name = "comboBoxEditSpecular";
            this.comboBoxEditSpecular.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxEditSpecular.Properties.Buttons"))))});
            this.comboBoxEditSpecular.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.comboBoxEditSpecular.SelectedIndexChanged += new System.EventHandler(this.comboBoxEditSpecular_SelectedIndexChanged);
            // 
            // colibriGroupControlMeasurementMode
            // 
            resources.ApplyResources(this.colibriGroupControlMeasurementMode, "colibriGroupControlMeasurementMode");
            this.colibriGroupControlMeasurementMode.Controls.Add(this.comboBoxEditMeasurementMode);
            this.colibriGroupControlMeasurementMode.Name = "colibriGroupControlMeasurementMode";
            // 
            // comboBoxEditMeasurementMode
            // 
            resources.ApplyResources(this.comboBoxEditMeasurementMode, "comboBoxEditMeasurementMode");
            this.comboBoxEditMeasurementMode.Name = "comboBoxEditMeasurementMode";
            this.comboBoxEditMeasurementMode.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxEditMeasurementMode.Properties.Buttons"))))});
            this.comboBoxEditMeasurementMode.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.comboBoxEditMeasurementMode.SelectedIndexChanged += new System.EventHandler(this.comboBoxEditMeasurementMode_SelectedIndexChanged);
            // 
            // colibriGroupControlStandardProject
            // 
            resources.ApplyResources(this.colibriGroupControlStandardProject, "colibriGroupControlStandardProject");
            this.colibriGroupControlStandardProject.Controls.Add(this.simpleButtonCreateNew);
            this.colibriGroupControlStandardProject.Controls.Add(this.comboBoxEditProject);
            this.colibriGroupControlStandardProject.Name = "colibriGroupControlStandardProject";
            // 
            // simpleButtonCreateNew
            // 
            resources.ApplyResources(this.simpleButtonCreateNew, "simpleButtonCreateNew");
            this.simpleButtonCreateNew.Name = "simpleButtonCreateNew";
            this.simpleButtonCreateNew.Click += new System.EventHandler(this.simpleButtonCreateNew_Click);
            // 
            // comboBoxEditProject
            // 
            resources.ApplyResources(this.comboBoxEditProject, "comboBoxEditProject");
            this.comboBoxEditProject.Name = "comboBoxEditProject";
            this.comboBoxEditProject.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxEditProject.Properties.Buttons"))))});
            this.comboBoxEditProject.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.comboBoxEditProject.SelectedIndexChanged += new System.EventHandler(this.comboBoxEditProject_SelectedIndexChanged);
            // 
            // labelControlPermission
            // 
            resources.ApplyResources(this.labelControlPermission, "labelControlPermission");
            this.labelControlPermission.Appearance.ForeColor = System.Drawing.Color.Red;
            this.labelControlPermission.Appearance.Options.UseForeColor = true;
            this.labelControlPermission.Appearance.Options.UseTextOptions = true;
            this.labelControlPermission.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
            this.labelControlPermission.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.labelControlPermission.Name = "labelControlPermission";
            // 
            // ConfigurationControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.colibriGroupControlStandardProject);
            this.Controls.Add(this.colibriGroupControlMeasurementMode);
            this.Controls.Add(this.colibriGroupControlSpecular);
            this.Controls.Add(this.colibriGroupControlConnectionMethod);
            this.Controls.Add(this.labelControlPermission);
            this.Name = "ConfigurationControl";
            this.Load += new System.EventHandler(this.ConfigurationControl_Load);
            ((System.ComponentModel.ISupportInitialize)(this.colibriGroupControlConnectionMethod)).EndInit();
            this.colibriGroupControlConnectionMethod.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditConnectionMethod.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.colibriGroupControlSpecular)).EndInit();
            this.colibriGroupControlSpecular.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditSpecular.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.colibriGroupControlMeasurementMode)).EndInit();
            this.colibriGroupControlMeasurementMode.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditMeasurementMode.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.colibriGroupControlStandardProject)).EndInit();
            this.colibriGroupControlStandardProject.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditProject.Properties)).EndInit();
            this.ResumeLayout(false);
        }

        private DevExpress.XtraEditors.GroupControl colibriGroupControlConnectionMethod;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEditConnectionMethod;
        private DevExpress.XtraEditors.GroupControl colibriGroupControlSpecular;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEditSpecular;
        private DevExpress.XtraEditors.GroupControl colibriGroupControlMeasurementMode;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEditMeasurementMode;
        private DevExpress.XtraEditors.GroupControl colibriGroupControlStandardProject;
        private DevExpress.XtraEditors.SimpleButton simpleButtonCreateNew;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxEditProject;
        private DevExpress.XtraEditors.LabelControl labelControlPermission;
    }
}
