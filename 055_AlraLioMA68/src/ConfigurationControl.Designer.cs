namespace AlraLioMA68
{
    partial class ConfigurationControl
    {
        /// <summary> 
        /// Variable nécessaire au concepteur.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Nettoyage des ressources utilisées.
        /// </summary>
        /// <param name="disposing">true si les ressources managées doivent être supprimées ; sinon, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Code généré par le Concepteur de composants

        /// <summary> 
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas 
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfigurationControl));
            this.groupBox2 = new DevExpress.XtraEditors.GroupControl();
            this.radioTriggerLocal = new System.Windows.Forms.RadioButton();
            this.radioTriggerRemote = new System.Windows.Forms.RadioButton();
            this.groupBox1 = new DevExpress.XtraEditors.GroupControl();
            this.radioButton19200bps = new System.Windows.Forms.RadioButton();
            this.radioButton9600bps = new System.Windows.Forms.RadioButton();
            this.comboComPort = new DevExpress.XtraEditors.ComboBoxEdit();
            this.groupBox3 = new DevExpress.XtraEditors.GroupControl();
            this.radioButtonSingleAngle = new System.Windows.Forms.RadioButton();
            this.radioButtonMultiAngle = new System.Windows.Forms.RadioButton();
            ((System.ComponentModel.ISupportInitialize)(this.groupBox2)).BeginInit();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.groupBox1)).BeginInit();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.comboComPort.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBox3)).BeginInit();
            this.groupBox3.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.radioTriggerLocal);
            this.groupBox2.Controls.Add(this.radioTriggerRemote);
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Name = "groupBox2";
            // 
            // radioTriggerLocal
            // 
            resources.ApplyResources(this.radioTriggerLocal, "radioTriggerLocal");
            this.radioTriggerLocal.Name = "radioTriggerLocal";
            this.radioTriggerLocal.TabStop = true;
            this.radioTriggerLocal.UseVisualStyleBackColor = true;
            this.radioTriggerLocal.CheckedChanged += new System.EventHandler(this.radioTriggerLocal_CheckedChanged_1);
            // 
            // radioTriggerRemote
            // 
            resources.ApplyResources(this.radioTriggerRemote, "radioTriggerRemote");
            this.radioTriggerRemote.Name = "radioTriggerRemote";
            this.radioTriggerRemote.TabStop = true;
            this.radioTriggerRemote.UseVisualStyleBackColor = true;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.radioButton19200bps);
            this.groupBox1.Controls.Add(this.radioButton9600bps);
            this.groupBox1.Controls.Add(this.comboComPort);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            // 
            // radioButton19200bps
            // 
            resources.ApplyResources(this.radioButton19200bps, "radioButton19200bps");
            this.radioButton19200bps.Name = "radioButton19200bps";
            this.radioButton19200bps.TabStop = true;
            this.radioButton19200bps.UseVisualStyleBackColor = true;
            this.radioButton19200bps.CheckedChanged += new System.EventHandler(this.radioButtonXXXbps_CheckedChanged);
            // 
            // radioButton9600bps
            // 
            resources.ApplyResources(this.radioButton9600bps, "radioButton9600bps");
            this.radioButton9600bps.Name = "radioButton9600bps";
            this.radioButton9600bps.TabStop = true;
            this.radioButton9600bps.UseVisualStyleBackColor = true;
            this.radioButton9600bps.CheckedChanged += new System.EventHandler(this.radioButtonXXXbps_CheckedChanged);
            // 
            // comboComPort
            // 
            resources.ApplyResources(this.comboComPort, "comboComPort");
            this.comboComPort.Name = "comboComPort";
            this.comboComPort.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboComPort.Properties.Buttons"))))});
            this.comboComPort.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            this.comboComPort.SelectedIndexChanged += new System.EventHandler(this.comboComPort_SelectedIndexChanged);
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.radioButtonSingleAngle);
            this.groupBox3.Controls.Add(this.radioButtonMultiAngle);
            resources.ApplyResources(this.groupBox3, "groupBox3");
            this.groupBox3.Name = "groupBox3";
            // 
            // radioButtonSingleAngle
            // 
            resources.ApplyResources(this.radioButtonSingleAngle, "radioButtonSingleAngle");
            this.radioButtonSingleAngle.Name = "radioButtonSingleAngle";
            this.radioButtonSingleAngle.TabStop = true;
            this.radioButtonSingleAngle.UseVisualStyleBackColor = true;
            // 
            // radioButtonMultiAngle
            // 
            resources.ApplyResources(this.radioButtonMultiAngle, "radioButtonMultiAngle");
            this.radioButtonMultiAngle.Name = "radioButtonMultiAngle";
            this.radioButtonMultiAngle.TabStop = true;
            this.radioButtonMultiAngle.UseVisualStyleBackColor = true;
            this.radioButtonMultiAngle.CheckedChanged += new System.EventHandler(this.radioButtonMultiAngle_CheckedChanged);
            // 
            // ConfigurationControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Name = "ConfigurationControl";
            resources.ApplyResources(this, "$this");
            this.Load += new System.EventHandler(this.ConfigurationControl_Load);
            ((System.ComponentModel.ISupportInitialize)(this.groupBox2)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.groupBox1)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.comboComPort.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBox3)).EndInit();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
        private DevExpress.XtraEditors.GroupControl groupBox2;
        private DevExpress.XtraEditors.GroupControl groupBox1;
        private DevExpress.XtraEditors.ComboBoxEdit comboComPort;
        private System.Windows.Forms.RadioButton radioTriggerRemote;
        private System.Windows.Forms.RadioButton radioTriggerLocal;
        private DevExpress.XtraEditors.GroupControl groupBox3;
        private System.Windows.Forms.RadioButton radioButtonSingleAngle;
        private System.Windows.Forms.RadioButton radioButtonMultiAngle;
        private System.Windows.Forms.RadioButton radioButton19200bps;
        private System.Windows.Forms.RadioButton radioButton9600bps;
    }
}
