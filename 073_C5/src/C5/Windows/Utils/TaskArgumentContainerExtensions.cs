/*
 * Extension methods that make a form an MDI child of the MDI parent carried by task arguments.
 * They do nothing when the arguments are missing or not a TaskArgumentContainer, or when the
 * parent or the form is null.
 */
using Selratia.Framework;
using Microsoft.ApplicationBlocks.UIProcess;
using System.Windows.Forms;
namespace C5.Windows.Utils
{
    public static class TaskArgumentContainerExtensions
    {
        public static void SetMdiParentOnFormIfAvailable(this TaskArgumentsHolder taskArgumentsHolder, Form form)
        {
            SetMdiParentOnFormIfAvailable(taskArgumentsHolder?.TaskArguments as TaskArgumentContainer, form);
        }

        public static void SetMdiParentOnFormIfAvailable(this TaskArgumentContainer taskArgumentContainer, Form form)
        {
            if (taskArgumentContainer?.MdiParent == null)
            {
                return;
            }
            if (form == null)
            {
                return;
            }
            form.MdiParent = taskArgumentContainer.MdiParent;
        }
    }
}
