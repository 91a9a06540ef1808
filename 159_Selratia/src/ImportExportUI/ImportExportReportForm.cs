using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Selratia.Controls.UI;
using Selratia.Localization.Abstractions;

namespace Selratia.ImportExportUI
{
    /// <summary>
    /// Shows the report an import or export returns (counts, skipped and failed items), read only,
    /// with a Close button. A report that is a single word is a literal key (e.g.
    /// "NO_IMPORTFILE_DEFINED") and is shown translated.
    /// </summary>
    public class ImportExportReportForm : RootForm2
    {
        private MemoEdit memoEditReport;
        private SimpleButton simpleButtonClose;
        private CheckEdit checkEditDeleteFileAfterImport;

        public ImportExportReportForm(string report)
        {
            InitializeComponent();
            string text = report ?? string.Empty;
            if (text.Length > 0 && text.IndexOfAny(new[] { ' ', '\r', '\n', '\t' }) < 0)
            {
                text = Literals.Instance.GetLiteral(text);
            }
            memoEditReport.Text = text;
        }

        /// <summary>
        /// Whether the imported files are deleted once the report is closed. The check box is shown only
        /// after a caller sets it (the recipe import, which deletes the files); the user may change it
        /// before closing, so the caller reads it after ShowDialog.
        /// </summary>
        public bool DeleteFileAfterImport
        {
            get { return checkEditDeleteFileAfterImport.Checked; }
            set
            {
                checkEditDeleteFileAfterImport.Checked = value;
                checkEditDeleteFileAfterImport.Visible = true;
            }
        }

        private void InitializeComponent()
        {
            this.memoEditReport = new MemoEdit();
            this.simpleButtonClose = new SimpleButton();
            this.checkEditDeleteFileAfterImport = new CheckEdit();
            this.SuspendLayout();
            this.memoEditReport.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.memoEditReport.Location = new Point(8, 8);
            this.memoEditReport.Name = "memoEditReport";
            this.memoEditReport.Properties.ReadOnly = true;
            this.memoEditReport.Size = new Size(560, 360);
            this.simpleButtonClose.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.simpleButtonClose.DialogResult = DialogResult.OK;
            this.simpleButtonClose.Location = new Point(493, 376);
            this.simpleButtonClose.Name = "simpleButtonClose";
            this.simpleButtonClose.Text = Literals.Instance.GetLiteral("CLOSE");
            this.checkEditDeleteFileAfterImport.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.checkEditDeleteFileAfterImport.Location = new Point(8, 378);
            this.checkEditDeleteFileAfterImport.Name = "checkEditDeleteFileAfterImport";
            this.checkEditDeleteFileAfterImport.Size = new Size(300, 19);
            this.checkEditDeleteFileAfterImport.Text = Literals.Instance.GetLiteral("DELETE_FILE_AFTER_IMPORT");
            this.checkEditDeleteFileAfterImport.Visible = false;
            this.AcceptButton = this.simpleButtonClose;
            this.CancelButton = this.simpleButtonClose;
            this.ClientSize = new Size(576, 408);
            this.Controls.Add(this.memoEditReport);
            this.Controls.Add(this.simpleButtonClose);
            this.Controls.Add(this.checkEditDeleteFileAfterImport);
            this.Name = "ImportExportReportForm";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = Literals.Instance.GetLiteral("IMPORT_EXPORT_REPORT");
            this.ResumeLayout(false);
        }
    }
}
