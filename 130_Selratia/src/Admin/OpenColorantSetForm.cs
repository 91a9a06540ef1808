using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.ApplicationBlocks.UIProcess;
using Microsoft.ApplicationBlocks.UIProcess.WinForms;
using Microsoft.ApplicationBlocks.UIProcess.WinForms.Views;
using Selratia.DataBrowser.SelectionForms;

namespace Selratia.Admin
{
    /// <summary>
    /// The "OpenColorantSet" view (ColorantSetAdminController.ToOpenColorantSet, which the colorant
    /// set editor calls on load when it is to edit a set and none was handed to it): the data
    /// browser's colorant set selection as a view of the task. OK opens the chosen set in the task;
    /// without a set the editor closes itself again.
    /// </summary>
    public class OpenColorantSetForm : ColorantSetSelectionForm, IView
    {
        public OpenColorantSetForm()
        {
            FormClosed += OpenColorantSetForm_FormClosed;
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ControllerBase Controller { get; set; }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string ViewName { get; set; }

        Control IView.ViewControl => this;

        /// <summary>
        /// The controller cast to the colorant set administration's; a controller of any other type throws.
        /// </summary>
        protected ColorantSetAdminController TaskController => (ColorantSetAdminController)Controller;

        public void Initialize(TaskArgumentsHolder args, ViewSettings settings)
        {
        }

        public void Enable(bool enabled)
        {
            Enabled = enabled;
        }

        private void OpenColorantSetForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // The selection dialog can close with OK and no set when nothing was selected.
            if (DialogResult == DialogResult.OK && ColorantSetBO != null)
            {
                TaskController.OpenColorantSet(ColorantSetBO);
            }
        }
    }
}
