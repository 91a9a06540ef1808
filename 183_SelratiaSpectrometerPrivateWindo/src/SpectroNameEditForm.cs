/*
 * Top-most tool window for entering a name: OK stores the trimmed text in NewName, and Cancel sets
 * it to null, so callers check NewName after closing. The window opens at the mouse cursor and
 * widens on load to fit the current text.
 */
using DevExpress.XtraEditors;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Selratia.Spectrometer.Private.Windows.UI
{
    public class SpectroNameEditForm : XtraForm
    {
        private SimpleButton btnCancel;
        private SimpleButton btnOK;
        private TextEdit textEditName;

        public SpectroNameEditForm()
        {
            InitializeComponent();
            Location = Cursor.Position;
        }

        public string NewName { get; private set; }

        private void btnOK_Click(object sender, EventArgs e)
        {
            NewName = textEditName.Text.Trim();
            Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            NewName = null;
            Close();
        }

        private void SpectroNameEditForm_Load(object sender, EventArgs e)
        {
            var sz = TextRenderer.MeasureText(textEditName.EditValue.ToString(), textEditName.Font);
            // Text 400 pixels wide gives 415, anything beyond 785 pixels caps at 800, and narrow
            // results such as 115 rise to 295 on the next line.
            var width = Math.Min(sz.Width + 15, 800);
            width = Math.Max(width, 295);
            Size = new Size(width, 95);
        }

        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(SpectroNameEditForm));
            btnCancel = new SimpleButton();
            btnOK = new SimpleButton();
            textEditName = new TextEdit();
            ((ISupportInitialize)textEditName.Properties).BeginInit();
            SuspendLayout();
            resources.ApplyResources(btnCancel, "btnCancel");
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Name = "btnCancel";
            btnCancel.Click += btnCancel_Click;
            resources.ApplyResources(btnOK, "btnOK");
            btnOK.Name = "btnOK";
            btnOK.Click += btnOK_Click;
            resources.ApplyResources(textEditName, "textEditName");
            textEditName.Name = "textEditName";
            AcceptButton = btnOK;
            resources.ApplyResources(this, "$this");
            CancelButton = btnCancel;
            Controls.Add(textEditName);
            Controls.Add(btnOK);
            Controls.Add(btnCancel);
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            Name = "SpectroNameEditForm";
            ShowInTaskbar = false;
            SizeGripStyle = SizeGripStyle.Hide;
            TopMost = true;
            Load += SpectroNameEditForm_Load;
            ((ISupportInitialize)textEditName.Properties).EndInit();
            ResumeLayout(false);
        }
    }
}
