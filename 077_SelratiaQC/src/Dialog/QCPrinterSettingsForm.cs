/*
 * Hosts the settings control above OK and Cancel buttons, whose DialogResult closes the form when
 * it is shown modally; Enter and Esc trigger them through AcceptButton and CancelButton.
 */
using System.Windows.Forms;
using Selratia.Controls.UI;
using Selratia.Images;
using Selratia.Report;

namespace Selratia.QC.Dialog
{
    /// <summary>
    /// Dialog around the QC print settings (QCPrinterSettingsControl), shown before a QC print when
    /// the settings ask for it. OK stores the edited settings through AcceptData; Cancel leaves
    /// them and the print is not started.
    /// </summary>
    public class QCPrinterSettingsForm : RootForm2
    {
        private QCPrinterSettingsControl qcPrinterSettingsControl;
        private DevExpress.XtraEditors.SimpleButton okButton;
        private DevExpress.XtraEditors.SimpleButton cancelButton;

        public QCPrinterSettingsForm()
        {
            InitializeComponent();
            this.Icon = ImageLoader.Instance.GetColibriMainWindowIcon();
            // The icon is assigned but not shown in the caption.
            this.IconOptions.ShowIcon = false;
        }

        private void okButton_Click(object sender, System.EventArgs e)
        {
            // Click runs before the OK result closes the form, so the settings are accepted first.
            this.qcPrinterSettingsControl.AcceptData();
        }

        private void InitializeComponent()
        {
            this.qcPrinterSettingsControl = new QCPrinterSettingsControl();
            this.okButton = new DevExpress.XtraEditors.SimpleButton();
            this.cancelButton = new DevExpress.XtraEditors.SimpleButton();
            this.SuspendLayout();
            // 
            // qcPrinterSettingsControl
            // 
            this.qcPrinterSettingsControl.Location = new System.Drawing.Point(8, 8);
            this.qcPrinterSettingsControl.Size = new System.Drawing.Size(560, 420);
            this.qcPrinterSettingsControl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.qcPrinterSettingsControl.Name = "qcPrinterSettingsControl";
            // 
            // okButton
            // 
            this.okButton.DialogResult = DialogResult.OK;
            this.okButton.Location = new System.Drawing.Point(412, 436);
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.okButton.Name = "okButton";
            this.okButton.Text = "OK";
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(493, 436);
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Text = "Cancel";
            // 
            // QCPrinterSettingsForm
            // 
            this.AcceptButton = this.okButton;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(576, 467);
            this.Controls.Add(this.qcPrinterSettingsControl);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cancelButton);
            this.Name = "QCPrinterSettingsForm";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Print Settings";
            this.ResumeLayout(false);
        }
    }
}
