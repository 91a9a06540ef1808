/*
 * A modal settings dialog that edits the first Configuration row of a DispenserManualDS in place.
 * On Load it copies that row's values into the editors and fills both font-size lists. Each
 * editor's change handler then writes its value straight back to the same row. So edits reach the
 * dataset as they are made, and OK and Cancel only set the DialogResult.
 */
using System;
using Selratia.Domain;
using DevExpress.XtraEditors;

namespace Selratia.Dispenser.Driver
{
    public class ConfigurationForm : Selratia.Controls.UI.RootForm
    {
        private DevExpress.XtraEditors.GroupControl groupBox1;
        private DevExpress.XtraEditors.LabelControl label1;
        private DevExpress.XtraEditors.LabelControl label2;
        private DevExpress.XtraEditors.SimpleButton buttonCancel;
        private DevExpress.XtraEditors.SimpleButton buttonOk;
        private DevExpress.XtraEditors.TextEdit textSeparator;
        private DevExpress.XtraEditors.TextEdit textSize;
        private DevExpress.XtraEditors.GroupControl groupBox3;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxNormalSize;
        private DevExpress.XtraEditors.LabelControl label3;
        private DevExpress.XtraEditors.ColorEdit colorNormal;
        private DevExpress.XtraEditors.LabelControl label4;
        private DevExpress.XtraEditors.GroupControl groupBox4;
        private DevExpress.XtraEditors.CheckEdit checkHighLight;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxHighLightSize;
        private DevExpress.XtraEditors.LabelControl label5;
        private DevExpress.XtraEditors.ColorEdit colorHighLight;
        private DevExpress.XtraEditors.LabelControl label6;
        /// <summary>
        /// Set with an "as" cast, so it is null for any other DataSet type. The form needs a
        /// DispenserManualDS whose Configuration table has at least one row.
        /// </summary>
        private readonly DispenserManualDS _configuration;

        public ConfigurationForm(System.Data.DataSet configuration)
        {
            InitializeComponent();
            _configuration = configuration as DispenserManualDS;
        }
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfigurationForm));
            this.groupBox1 = new DevExpress.XtraEditors.GroupControl();
            this.textSeparator = new DevExpress.XtraEditors.TextEdit();
            this.textSize = new DevExpress.XtraEditors.TextEdit();
            this.label2 = new DevExpress.XtraEditors.LabelControl();
            this.label1 = new DevExpress.XtraEditors.LabelControl();
            this.buttonCancel = new DevExpress.XtraEditors.SimpleButton();
            this.buttonOk = new DevExpress.XtraEditors.SimpleButton();
            this.groupBox3 = new DevExpress.XtraEditors.GroupControl();
            this.comboBoxNormalSize = new DevExpress.XtraEditors.ComboBoxEdit();
            this.label3 = new DevExpress.XtraEditors.LabelControl();
            this.colorNormal = new DevExpress.XtraEditors.ColorEdit();
            this.label4 = new DevExpress.XtraEditors.LabelControl();
            this.groupBox4 = new DevExpress.XtraEditors.GroupControl();
            this.checkHighLight = new DevExpress.XtraEditors.CheckEdit();
            this.comboBoxHighLightSize = new DevExpress.XtraEditors.ComboBoxEdit();
            this.label5 = new DevExpress.XtraEditors.LabelControl();
            this.colorHighLight = new DevExpress.XtraEditors.ColorEdit();
            this.label6 = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this.groupBox1)).BeginInit();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textSeparator.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textSize.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBox3)).BeginInit();
            this.groupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxNormalSize.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.colorNormal.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBox4)).BeginInit();
            this.groupBox4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkHighLight.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxHighLightSize.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.colorHighLight.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.textSeparator);
            this.groupBox1.Controls.Add(this.textSize);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Name = "groupBox1";
            // 
            // textSeparator
            // 
            resources.ApplyResources(this.textSeparator, "textSeparator");
            this.textSeparator.Name = "textSeparator";
            this.textSeparator.Properties.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("textSeparator.Properties.Appearance.Font")));
            this.textSeparator.Properties.Appearance.Options.UseFont = true;
            this.textSeparator.EditValueChanged += new System.EventHandler(this.textSeparator_EditValueChanged);
            // 
            // textSize
            // 
            resources.ApplyResources(this.textSize, "textSize");
            this.textSize.Name = "textSize";
            this.textSize.Properties.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("textSize.Properties.Appearance.Font")));
            this.textSize.Properties.Appearance.Options.UseFont = true;
            this.textSize.EditValueChanged += new System.EventHandler(this.textSize_EditValueChanged);
            // 
            // label2
            // 
            this.label2.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("label2.Appearance.Font")));
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label1
            // 
            this.label1.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("label1.Appearance.Font")));
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // buttonCancel
            // 
            this.buttonCancel.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("buttonCancel.Appearance.Font")));
            this.buttonCancel.Appearance.Options.UseFont = true;
            this.buttonCancel.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.Office2003;
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Name = "buttonCancel";
            // 
            // buttonOk
            // 
            this.buttonOk.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("buttonOk.Appearance.Font")));
            this.buttonOk.Appearance.Options.UseFont = true;
            this.buttonOk.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.Office2003;
            resources.ApplyResources(this.buttonOk, "buttonOk");
            this.buttonOk.Name = "buttonOk";
            // 
            // groupBox3
            // 
            resources.ApplyResources(this.groupBox3, "groupBox3");
            this.groupBox3.Controls.Add(this.comboBoxNormalSize);
            this.groupBox3.Controls.Add(this.label3);
            this.groupBox3.Controls.Add(this.colorNormal);
            this.groupBox3.Controls.Add(this.label4);
            this.groupBox3.Name = "groupBox3";
            // 
            // comboBoxNormalSize
            // 
            resources.ApplyResources(this.comboBoxNormalSize, "comboBoxNormalSize");
            this.comboBoxNormalSize.Name = "comboBoxNormalSize";
            this.comboBoxNormalSize.Properties.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("comboBoxNormalSize.Properties.Appearance.Font")));
            this.comboBoxNormalSize.Properties.Appearance.Options.UseFont = true;
            this.comboBoxNormalSize.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxNormalSize.Properties.Buttons"))))});
            this.comboBoxNormalSize.SelectedIndexChanged += new System.EventHandler(this.comboBoxNormalSize_SelectedIndexChanged);
            this.comboBoxNormalSize.SelectedValueChanged += new System.EventHandler(this.comboBoxNormalSize_SelectedValueChanged);
            // 
            // label3
            // 
            this.label3.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("label3.Appearance.Font")));
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // colorNormal
            // 
            resources.ApplyResources(this.colorNormal, "colorNormal");
            this.colorNormal.Name = "colorNormal";
            this.colorNormal.Properties.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("colorNormal.Properties.Appearance.Font")));
            this.colorNormal.Properties.Appearance.Options.UseFont = true;
            this.colorNormal.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("colorNormal.Properties.Buttons"))))});
            this.colorNormal.EditValueChanged += new System.EventHandler(this.colorNormal_EditValueChanged);
            // 
            // label4
            // 
            this.label4.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("label4.Appearance.Font")));
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // groupBox4
            // 
            resources.ApplyResources(this.groupBox4, "groupBox4");
            this.groupBox4.Controls.Add(this.checkHighLight);
            this.groupBox4.Controls.Add(this.comboBoxHighLightSize);
            this.groupBox4.Controls.Add(this.label5);
            this.groupBox4.Controls.Add(this.colorHighLight);
            this.groupBox4.Controls.Add(this.label6);
            this.groupBox4.Name = "groupBox4";
            // 
            // checkHighLight
            // 
            resources.ApplyResources(this.checkHighLight, "checkHighLight");
            this.checkHighLight.Name = "checkHighLight";
            this.checkHighLight.Properties.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("checkHighLight.Properties.Appearance.Font")));
            this.checkHighLight.Properties.Appearance.Options.UseFont = true;
            this.checkHighLight.Properties.Caption = resources.GetString("checkHighLight.Properties.Caption");
            this.checkHighLight.CheckedChanged += new System.EventHandler(this.checkHighLight_CheckedChanged);
            // 
            // comboBoxHighLightSize
            // 
            resources.ApplyResources(this.comboBoxHighLightSize, "comboBoxHighLightSize");
            this.comboBoxHighLightSize.Name = "comboBoxHighLightSize";
            this.comboBoxHighLightSize.Properties.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("comboBoxHighLightSize.Properties.Appearance.Font")));
            this.comboBoxHighLightSize.Properties.Appearance.Options.UseFont = true;
            this.comboBoxHighLightSize.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxHighLightSize.Properties.Buttons"))))});
            this.comboBoxHighLightSize.SelectedIndexChanged += new System.EventHandler(this.comboBoxHighLightSize_SelectedIndexChanged);
            this.comboBoxHighLightSize.SelectedValueChanged += new System.EventHandler(this.comboBoxHighLightSize_SelectedValueChanged);
            // 
            // label5
            // 
            this.label5.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("label5.Appearance.Font")));
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // colorHighLight
            // 
            resources.ApplyResources(this.colorHighLight, "colorHighLight");
            this.colorHighLight.Name = "colorHighLight";
            this.colorHighLight.Properties.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("colorHighLight.Properties.Appearance.Font")));
            this.colorHighLight.Properties.Appearance.Options.UseFont = true;
            this.colorHighLight.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("colorHighLight.Properties.Buttons"))))});
            this.colorHighLight.EditValueChanged += new System.EventHandler(this.colorHighLight_EditValueChanged);
            // 
            // label6
            // 
            this.label6.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("label6.Appearance.Font")));
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // ConfigurationForm
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox4);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ConfigurationForm";
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.ConfigurationForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.groupBox1)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textSeparator.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textSize.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBox3)).EndInit();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxNormalSize.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.colorNormal.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBox4)).EndInit();
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkHighLight.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxHighLightSize.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.colorHighLight.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void ConfigurationForm_Load(object sender, System.EventArgs e)
        {
            // Enter acts as OK and Esc as Cancel, and either button closes the dialog with its
            // DialogResult.
            this.AcceptButton = buttonOk;
            buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.CancelButton = buttonCancel;
            buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;

            // Row 0 is the only row read or written anywhere in the form. An empty Configuration
            // table makes this indexer throw.
            DispenserManualDS.ConfigurationRow rowConfig = _configuration.Configuration[0];
            // Assigning editor values here can raise the change handlers below, which write the
            // same values back to the row.
            comboBoxNormalSize.Text = rowConfig.NormalSize.ToString();
            // The colour is stored as a packed ARGB int. FromArgb here and ToArgb in the handlers
            // convert in both directions.
            colorNormal.Color = System.Drawing.Color.FromArgb(rowConfig.NormalColor);
            checkHighLight.Checked = rowConfig.HighLight;
            comboBoxHighLightSize.Text = rowConfig.HighLightSize.ToString();
            colorHighLight.Color = System.Drawing.Color.FromArgb(rowConfig.HighLightColor);
            textSize.Text = rowConfig.PistonShots.ToString();
            textSeparator.Text = rowConfig.PistonSymbol;


            // The size lists are filled after the Text values are set, so a stored size missing
            // from this list still shows as typed text.
            int[] intTaille = { 8, 10, 12, 16, 20, 24, 36, 48, 72 };
            comboBoxNormalSize.Properties.Items.AddRange(intTaille);
            comboBoxHighLightSize.Properties.Items.AddRange(intTaille);
        }

        private void textSize_EditValueChanged(object sender, System.EventArgs e)
        {
            try
            {
                // Convert.ToInt16 throws on empty text, non-numeric text, or values outside
                // -32768..32767 (for example "40000"). The empty catch then leaves the row's last
                // valid PistonShots.
                _configuration.Configuration[0].PistonShots = Convert.ToInt16(textSize.Text);
            }
            catch
            {
            }
        }

        private void textSeparator_EditValueChanged(object sender, System.EventArgs e)
        {
            // Stored as typed, with no check, so an empty string is saved too.
            _configuration.Configuration[0].PistonSymbol = textSeparator.Text;
        }

        private void checkHighLight_CheckedChanged(object sender, System.EventArgs e)
        {
            _configuration.Configuration[0].HighLight = checkHighLight.Checked;
        }

        private void comboBoxHighLightSize_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            DispenserManualDS.ConfigurationRow rowConfig = _configuration.Configuration[0];
            try
            {
                // Text that does not parse as an int is ignored, so the row keeps its previous
                // HighLightSize.
                rowConfig.HighLightSize = Convert.ToInt32(comboBoxHighLightSize.Text);
            }
            catch
            {
            }
        }

        private void colorHighLight_EditValueChanged(object sender, System.EventArgs e)
        {
            // A colour picked here is saved at once, whatever button closes the dialog.
            _configuration.Configuration[0].HighLightColor = colorHighLight.Color.ToArgb();
        }

        private void comboBoxNormalSize_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            DispenserManualDS.ConfigurationRow rowConfig = _configuration.Configuration[0];
            try
            {
                rowConfig.NormalSize = Convert.ToInt32(comboBoxNormalSize.Text);
            }
            catch
            {
            }
        }

        private void colorNormal_EditValueChanged(object sender, System.EventArgs e)
        {
            _configuration.Configuration[0].NormalColor = colorNormal.Color.ToArgb();
        }

        /// <summary>
        /// Writes the same value as the SelectedIndexChanged handler, so either event alone updates
        /// NormalSize.
        /// </summary>
        private void comboBoxNormalSize_SelectedValueChanged(object sender, System.EventArgs e)
        {
            DispenserManualDS.ConfigurationRow rowConfig = _configuration.Configuration[0];
            try
            {
                rowConfig.NormalSize = Convert.ToInt32(comboBoxNormalSize.Text);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Mirrors the HighLightSize write in comboBoxHighLightSize_SelectedIndexChanged.
        /// </summary>
        private void comboBoxHighLightSize_SelectedValueChanged(object sender, System.EventArgs e)
        {
            DispenserManualDS.ConfigurationRow rowConfig = _configuration.Configuration[0];
            try
            {
                rowConfig.HighLightSize = Convert.ToInt32(comboBoxHighLightSize.Text);
            }
            catch
            {
            }
        }
    }
}
