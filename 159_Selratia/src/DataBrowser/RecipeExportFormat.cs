/*
 * Lets the user pick one of two recipe export formats and remembers the last pick in a static
 * field for later instances. The radio items hold the ints 0 and 1, and Format casts them to
 * RECIPE_EXPORT_FORMAT.
 */
using System.ComponentModel;
using System.Windows.Forms;
using Selratia.Controls.UI;
using Selratia.Domain.Constants;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;

namespace Selratia.DataBrowser
{
    /// <summary>
    /// Dialog for choosing the recipe export format.
    /// </summary>
    public class RecipeExportFormat : RootForm2
    {
        /// <summary>
        /// -1 means no format has been chosen yet, so a fresh dialog opens with no preselection.
        /// </summary>
        private static int lastExportFormat = -1;
        private SimpleButton btnOK;
        private RadioGroup radioFormat;
        private Container components;

        public RecipeExportFormat()
        {
            InitializeComponent();

            if (lastExportFormat != -1)
                radioFormat.EditValue = lastExportFormat;
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public RECIPE_EXPORT_FORMAT Format
        {
            // Unboxes the selected item's int value into the enum.
            get { return (RECIPE_EXPORT_FORMAT)radioFormat.EditValue; }
            // Stored as int so it matches a radio item's value and selects that item.
            set { radioFormat.EditValue = (int)value; }
        }

        private void btnOK_Click(object sender, System.EventArgs e)
        {
            // The choice is only remembered when OK is pressed. The dialog has no control box and
            // no cancel button, so without a choice it stays open.
            if (!(radioFormat.EditValue is int))
                return;
            lastExportFormat = (int)radioFormat.EditValue;
            Close();
        }
        #region Visual studio designer

        /// <summary>
        /// Dispose and unload the form.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        /// <summary>
        /// The dialog is TopMost, without a control box, so the only way out is the OK handler.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(RecipeExportFormat));
            radioFormat = new RadioGroup();
            btnOK = new SimpleButton();
            ((System.ComponentModel.ISupportInitialize)radioFormat.Properties).BeginInit();
            SuspendLayout();
            // 
            // radioFormat
            // 
            resources.ApplyResources(radioFormat, "radioFormat");
            radioFormat.Name = "radioFormat";
            radioFormat.Properties.BorderStyle = BorderStyles.Simple;
            radioFormat.Properties.Items.AddRange(new RadioGroupItem[] { new RadioGroupItem(0, "Colibri"), new RadioGroupItem(1, "Priroza") });
            // 
            // btnOK
            // 
            resources.ApplyResources(btnOK, "btnOK");
            btnOK.Name = "btnOK";
            btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // RecipeExportFormat
            // 
            AcceptButton = btnOK;
            resources.ApplyResources(this, "$this");
            ControlBox = false;
            Controls.Add(btnOK);
            Controls.Add(radioFormat);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            Name = "RecipeExportFormat";
            ShowInTaskbar = false;
            TopMost = true;
            ((System.ComponentModel.ISupportInitialize)radioFormat.Properties).EndInit();
            ResumeLayout(false);

        }
        #endregion
    }

}
