using System.Windows.Forms;
using Microsoft.ApplicationBlocks.UIProcess;
using Microsoft.ApplicationBlocks.UIProcess.WinForms;
using Selratia.Domain.Constants;

namespace Selratia.Admin
{
    /// <summary>
    /// The "NewColorantSet" view (ColorantSetAdminController.ToNewColorantSet): the properties dialog
    /// in create mode, with the button that starts from a copy of an existing set. After OK the new
    /// set becomes the task's set and is saved under a name the user gives; without a name it is
    /// dropped. The colorant set editor runs the same steps itself when it opens for a new set.
    /// </summary>
    public class NewColorantSetForm : ColorantSetPropertiesForm
    {
        public override void Initialize(TaskArgumentsHolder args, ViewSettings settings)
        {
            base.Initialize(args, settings);
            Mode = COLORANTSET_EDITOR_MODE.NEW_COLORANTSET;
            ShowLoadButton = true;
            FormClosed += NewColorantSetForm_FormClosed;
        }

        private void NewColorantSetForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (DialogResult != DialogResult.OK)
            {
                return;
            }
            TaskController.ColorantSet = ColorantSetBO;
            using SaveColorantSetForm saveForm = new SaveColorantSetForm
            {
                ColorantSetBO = TaskController.ColorantSet,
                AllowNameChange = true
            };
            if (saveForm.ShowDialog() == DialogResult.OK)
            {
                TaskController.InitNewColorantSet(TaskController.ColorantSet);
            }
            else
            {
                TaskController.ColorantSet = null;
            }
        }
    }
}
