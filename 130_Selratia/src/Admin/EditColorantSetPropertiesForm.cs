using System.Windows.Forms;
using Microsoft.ApplicationBlocks.UIProcess;
using Microsoft.ApplicationBlocks.UIProcess.WinForms;
using Selratia.BusinessLayer.I_BL_DALTELIX_API;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Constants;

namespace Selratia.Admin
{
    /// <summary>
    /// The "ColorantSetProperties" view (ColorantSetAdminController.ToColorantSetProperties): the
    /// properties dialog editing the task's open colorant set, as the editor's Properties button
    /// opens it. After OK the set's colour previews are recalculated and the set is assigned to
    /// itself, which raises its state change so the editor refreshes its header.
    /// </summary>
    public class EditColorantSetPropertiesForm : ColorantSetPropertiesForm
    {
        public override void Initialize(TaskArgumentsHolder args, ViewSettings settings)
        {
            base.Initialize(args, settings);
            Mode = COLORANTSET_EDITOR_MODE.EDIT_COLORANTSET;
            ColorantSetBO = TaskController.ColorantSet;
            ColorantSetRow = TaskController.ColorantSet.ColorantSet[0];
            ShowLoadButton = false;
            FormClosed += EditColorantSetPropertiesForm_FormClosed;
        }

        private void EditColorantSetPropertiesForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (DialogResult == DialogResult.OK)
            {
                ServiceLocator.ObjectFactory?.Create<IColorPreviewCalculator>().CalculateColorPreview(TaskController.ColorantSet, false);
                TaskController.ColorantSet = TaskController.ColorantSet;
            }
        }
    }
}
