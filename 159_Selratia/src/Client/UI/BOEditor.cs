/*
 * Base form for business-object editors: the BO property returns null and ignores assignments, and
 * Show, ShowDialog and ShowInTaskbar are reached through public virtual members that call the Form
 * versions. Subclasses override these members to supply behaviour.
 */
using System.ComponentModel;
using System.Windows.Forms;
using Selratia.Biz.Interfaces;
using Selratia.Framework;

namespace Selratia.Client.UI
{
    /// <summary>
    /// Summary description for BOEditor.
    /// </summary>
    public class BOEditor : Selratia.Controls.UI.RootForm2, IBOEditor
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        public BOEditor()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        /// <summary>
        /// Hidden from designer serialization so the form designer never writes code for it.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual IBO BO
        {
            // Returns null and discards any value assigned.
            get { return null; }
            set { }
        }


        public virtual void MyShow()
        {
            // Make the base Show method publicly available, so someone can call myEditor.MyShow()
            base.Show();
        }

        /// <summary>
        /// Form.ShowDialog is not virtual, so this hides it. Overrides of this one are reached only
        /// through a BOEditor-typed reference, not through a Form reference.
        /// </summary>
        public virtual DialogResult ShowDialog()
        {
            return base.ShowDialog();
        }

        /// <summary>
        /// This hides Form.ShowInTaskbar in the same way. InitializeComponent assigns
        /// this.ShowInTaskbar, so any subclass override already runs during construction.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool ShowInTaskbar
        {
            get { return base.ShowInTaskbar; }
            set { base.ShowInTaskbar = value; }
        }


        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BOEditor));
            this.SuspendLayout();
            // 
            // BOEditor
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            resources.ApplyResources(this, "$this");
            this.Name = "BOEditor";
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);

        }

        #endregion
    }
}
