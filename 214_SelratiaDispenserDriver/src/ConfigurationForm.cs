/*
 * Lets the user edit three true/false settings kept in the first Configuration row of a dataset
 * the caller passes in. Load copies that row's values into the radio groups, and the OK button
 * writes the choices back into the same row, while Cancel writes nothing. The dataset must be a
 * DispenserPrismaProDS with at least one Configuration row before the form loads.
 */
using Selratia.Controls.UI;

namespace Selratia.Dispenser.Driver
{
    // Types
    /// <summary>Configuration form for the Prisma Pro dispenser</summary>
    public class ConfigurationForm : RootForm
    {
        // Fields
        private DevExpress.XtraEditors.SimpleButton buttonOk;
        private DevExpress.XtraEditors.SimpleButton buttonCancel;

        private DevExpress.XtraEditors.RadioGroup radioGroupDispWorkflow;
        private DevExpress.XtraEditors.GroupControl groupBox1;
        private DevExpress.XtraEditors.GroupControl groupBox3;
        private DevExpress.XtraEditors.RadioGroup radioGroupCanSize;
        private DevExpress.XtraEditors.GroupControl groupBox2;
        private DevExpress.XtraEditors.RadioGroup radioGroupMaintWorkflow;
        private DispenserPrismaProDS _configuration;

        // Constructors
        public ConfigurationForm(System.Data.DataSet configuration)
            : base()
        {
            this.InitializeComponent();
            // The form keeps the caller's dataset object, so the caller sees any change once OK is
            // clicked.
            this._configuration = configuration as DispenserPrismaProDS;
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfigurationForm));
            this.buttonOk = new DevExpress.XtraEditors.SimpleButton();
            this.buttonCancel = new DevExpress.XtraEditors.SimpleButton();
            this.radioGroupDispWorkflow = new DevExpress.XtraEditors.RadioGroup();
            this.groupBox1 = new DevExpress.XtraEditors.GroupControl();
            this.groupBox3 = new DevExpress.XtraEditors.GroupControl();
            this.radioGroupCanSize = new DevExpress.XtraEditors.RadioGroup();
            this.groupBox2 = new DevExpress.XtraEditors.GroupControl();
            this.radioGroupMaintWorkflow = new DevExpress.XtraEditors.RadioGroup();
            ((System.ComponentModel.ISupportInitialize)(this.radioGroupDispWorkflow.Properties)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.groupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.radioGroupCanSize.Properties)).BeginInit();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.radioGroupMaintWorkflow.Properties)).BeginInit();
            this.SuspendLayout();

            // 
            // $FORM>>ConfigurationForm
            // 
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOk);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Load += new System.EventHandler(this.ConfigurationForm_Load);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            resources.ApplyResources(this, "$this");
            this.Name = "ConfigurationForm";
            this.ShowInTaskbar = false;

            // 
            // $CONTROL>>buttonOk
            // 
            this.buttonOk.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.Office2003;
            this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
            resources.ApplyResources(this.buttonOk, "buttonOk");
            this.buttonOk.Name = "buttonOk";
            // 
            // $CONTROL>>buttonCancel
            // 
            this.buttonCancel.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.Office2003;
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Name = "buttonCancel";

            // 
            // $CONTROL>>radioGroupDispWorkflow
            // 
            this.radioGroupDispWorkflow.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
                                                                                                                          new DevExpress.XtraEditors.Controls.RadioGroupItem(false, resources.GetString("radioGroupDispWorkflowRadioGroupItem1")),
                                                                                                                          new DevExpress.XtraEditors.Controls.RadioGroupItem(true, resources.GetString("radioGroupDispWorkflowRadioGroupItem2"))});
            this.radioGroupDispWorkflow.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            resources.ApplyResources(this.radioGroupDispWorkflow, "radioGroupDispWorkflow");
            this.radioGroupDispWorkflow.Name = "radioGroupDispWorkflow";
            // 
            // $CONTROL>>groupBox1
            // 
            this.groupBox1.Controls.Add(this.radioGroupDispWorkflow);
            this.groupBox1.TabStop = false;
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            // 
            // $CONTROL>>groupBox3
            // 
            this.groupBox3.Controls.Add(this.radioGroupCanSize);
            this.groupBox3.TabStop = false;
            resources.ApplyResources(this.groupBox3, "groupBox3");
            this.groupBox3.Name = "groupBox3";
            // 
            // $CONTROL>>radioGroupCanSize
            // 
            this.radioGroupCanSize.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
                                                                                                                      new DevExpress.XtraEditors.Controls.RadioGroupItem(false, resources.GetString("radioGroupCanSizeRadioGroupItem1")),
                                                                                                                      new DevExpress.XtraEditors.Controls.RadioGroupItem(true, resources.GetString("radioGroupCanSizeRadioGroupItem2"))});
            this.radioGroupCanSize.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            resources.ApplyResources(this.radioGroupCanSize, "radioGroupCanSize");
            this.radioGroupCanSize.Name = "radioGroupCanSize";

            // 
            // $CONTROL>>groupBox2
            // 
            this.groupBox2.Controls.Add(this.radioGroupMaintWorkflow);
            this.groupBox2.TabStop = false;
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Name = "groupBox2";
            // 
            // $CONTROL>>radioGroupMaintWorkflow
            // 
            this.radioGroupMaintWorkflow.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
                                                                                                                          new DevExpress.XtraEditors.Controls.RadioGroupItem(false, resources.GetString("radioGroupMaintWorkflowRadioGroupItem1")),
                                                                                                                          new DevExpress.XtraEditors.Controls.RadioGroupItem(true, resources.GetString("radioGroupMaintWorkflowRadioGroupItem2"))});
            this.radioGroupMaintWorkflow.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            resources.ApplyResources(this.radioGroupMaintWorkflow, "radioGroupMaintWorkflow");
            this.radioGroupMaintWorkflow.Name = "radioGroupMaintWorkflow";

            ((System.ComponentModel.ISupportInitialize)(this.radioGroupDispWorkflow.Properties)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.radioGroupCanSize.Properties)).EndInit();
            this.groupBox2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.radioGroupMaintWorkflow.Properties)).EndInit();
            this.ResumeLayout(false);
        }
        
        private void ConfigurationForm_Load(System.Object sender, System.EventArgs e)
        {
            this.AcceptButton = this.buttonOk;
            // With DialogResult set, clicking either button closes the modal dialog with that
            // result, and the OK Click handler runs before it closes.
            this.buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.CancelButton = this.buttonCancel;
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.radioGroupDispWorkflow.EditValue = this._configuration.Configuration[0].DirectDispense;
            this.radioGroupCanSize.EditValue = this._configuration.Configuration[0].DisplayCanUseCanTotal;
            this.radioGroupMaintWorkflow.EditValue = this._configuration.Configuration[0].DisplayInputRecipe;
        }

        private void buttonOk_Click(System.Object sender, System.EventArgs e)
        {
            // In each radio group the first item carries false and the second true, so EditValue
            // unboxes to a bool.
            this._configuration.Configuration[0].DirectDispense = (bool)this.radioGroupDispWorkflow.EditValue;
            this._configuration.Configuration[0].DisplayCanUseCanTotal = (bool)this.radioGroupCanSize.EditValue;
            this._configuration.Configuration[0].DisplayInputRecipe = (bool)this.radioGroupMaintWorkflow.EditValue;
        }
    }
}
