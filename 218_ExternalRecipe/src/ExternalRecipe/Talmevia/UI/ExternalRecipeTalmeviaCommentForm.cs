/*
 * Modal yes/no dialog that shows a question above a multi-line comment box and hands the typed
 * comment back to the caller. The caller sets Question, either directly or through the second
 * constructor, and may set a starting Comment. It then shows the form and reads DialogResult and
 * Comment. Only the Yes button copies the memo text into Comment, while No keeps the earlier
 * value. Both buttons close the form and queue its disposal.
 */
using Selratia.Controls.UI;
using Selratia.Images;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace ExternalRecipe.Talmevia.UI
{
    public class ExternalRecipeTalmeviaCommentForm : RootForm2
    {
        private string comment;
        private string question;

        private IContainer components;
        private DevExpress.XtraEditors.GroupControl groupControlComment;
        private DevExpress.XtraEditors.MemoEdit memoEditComment;
        private DevExpress.XtraEditors.LabelControl labelControlQuestion;
        private DevExpress.XtraEditors.SimpleButton simpleButtonYes;
        private DevExpress.XtraEditors.SimpleButton simpleButtonNo;

        public ExternalRecipeTalmeviaCommentForm()
            : base()
        {
            InitializeComponent();

            // The block runs exactly once: it assigns the window icon and then switches off its
            // display through IconOptions.
            do
            {
                ImageLoader imageLoader = ImageLoader.Instance;

                this.Icon = imageLoader.GetColibriMainWindowIcon();
                this.IconOptions.ShowIcon = false;
            }
            while (false);
        }

        public ExternalRecipeTalmeviaCommentForm(string question)
            : base()
        {
            InitializeComponent();

            do
            {
                ImageLoader imageLoader = ImageLoader.Instance;

                this.Icon = imageLoader.GetColibriMainWindowIcon();
                this.IconOptions.ShowIcon = false;
            }
            while (false);

            // This must come after InitializeComponent, because the setter writes into
            // labelControlQuestion, which is null until then.
            Question = question;
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string Comment
        {
            // A null field is reported as an empty string, so a fresh form answered with No yields
            // "" rather than null.
            get { return comment == null ? "" : comment; }
            set
            {
                comment = value;
                memoEditComment.Text = comment;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string Question
        {
            get { return question == null ? "" : question; }
            set
            {
                question = value;
                labelControlQuestion.Text = question;
            }
        }

        private void simpleButtonYes_Click(object sender, EventArgs e)
        {
            // This is set before Close so that the caller sees Yes. The memo text then goes into
            // the backing field, which outlives the controls.
            this.DialogResult = DialogResult.Yes;
            Comment = memoEditComment.Text;

            this.BeginInvoke(new Action(this.Dispose));
            this.Close();
            // The form is disposed once this handler and the dialog have returned, so afterwards only
            // DialogResult and the backing fields are read; the controls can no longer be touched.

            return;
        }

        private void simpleButtonNo_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.No;

            // No leaves Comment as it was before the dialog opened.
            this.BeginInvoke(new Action(this.Dispose));
            this.Close();

            return;
        }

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExternalRecipeTalmeviaCommentForm));
            this.groupControlComment = new DevExpress.XtraEditors.GroupControl();
            this.memoEditComment = new DevExpress.XtraEditors.MemoEdit();
            this.labelControlQuestion = new DevExpress.XtraEditors.LabelControl();
            this.simpleButtonYes = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButtonNo = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlComment)).BeginInit();
            this.groupControlComment.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.memoEditComment.Properties)).BeginInit();
            this.SuspendLayout();
            // groupControlComment
            //groupControlComment
            resources.ApplyResources(this.groupControlComment, "groupControlComment");
            this.groupControlComment.Controls.Add(this.memoEditComment);
            this.groupControlComment.Name = "groupControlComment";
            // memoEditComment
            //memoEditComment
            resources.ApplyResources(this.memoEditComment, "memoEditComment");
            this.memoEditComment.Name = "memoEditComment";
            // labelControlQuestion
            //labelControlQuestion
            resources.ApplyResources(this.labelControlQuestion, "labelControlQuestion");
            this.labelControlQuestion.Name = "labelControlQuestion";
            // simpleButtonYes
            //simpleButtonYes
            resources.ApplyResources(this.simpleButtonYes, "simpleButtonYes");
            this.simpleButtonYes.Name = "simpleButtonYes";
            this.simpleButtonYes.Click += new System.EventHandler(this.simpleButtonYes_Click);
            // simpleButtonNo
            //simpleButtonNo
            resources.ApplyResources(this.simpleButtonNo, "simpleButtonNo");
            this.simpleButtonNo.Name = "simpleButtonNo";
            this.simpleButtonNo.Click += new System.EventHandler(this.simpleButtonNo_Click);
            // ExternalRecipeTalmeviaCommentForm
            //$this
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.simpleButtonNo);
            this.Controls.Add(this.simpleButtonYes);
            this.Controls.Add(this.labelControlQuestion);
            this.Controls.Add(this.groupControlComment);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ExternalRecipeTalmeviaCommentForm";
            ((System.ComponentModel.ISupportInitialize)(this.groupControlComment)).EndInit();
            this.groupControlComment.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.memoEditComment.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
