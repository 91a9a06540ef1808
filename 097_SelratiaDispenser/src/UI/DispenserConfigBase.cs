using System.Windows.Forms;
using DevExpress.XtraEditors;
using Selratia.Biz.Interfaces;
using Selratia.Controls.UI;
using Selratia.Localization.Abstractions;

namespace Selratia.Dispenser.UI
{
    /// <summary>
    /// Common base of the dispenser configuration forms (machine, can and site settings): the OK and
    /// Cancel buttons the forms place and handle in their own designer code, the data browser the form
    /// hands on to its folder and sample pickers, and the literals.
    /// </summary>
    public class DispenserConfigBase : RootForm2
    {
        protected readonly IDataBrowser dataBrowser;
        protected readonly Literals literals;

        protected SimpleButton buttonOk;
        protected SimpleButton buttonCancel;

        public DispenserConfigBase(IDataBrowser dataBrowser)
        {
            this.dataBrowser = dataBrowser;
            literals = Literals.Instance;
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.buttonOk = new SimpleButton();
            this.buttonCancel = new SimpleButton();
            this.SuspendLayout();
            // 
            // buttonOk
            // 
            this.buttonOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.buttonOk.DialogResult = DialogResult.OK;
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Text = literals.GetLiteral("OK");
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Text = literals.GetLiteral("CANCEL");
            // 
            // DispenserConfigBase
            // 
            this.AcceptButton = this.buttonOk;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.buttonCancel);
            this.Name = "DispenserConfigBase";
            this.ResumeLayout(false);
        }
    }
}
