using System.Diagnostics;
using Microsoft.ApplicationBlocks.UIProcess.WinForms.Views;

namespace Selratia.Admin
{
    /// <summary>
    /// Base view for the controls of the colorant set administration; its task controller is the
    /// <see cref="ColorantSetAdminController"/> of the task that shows it.
    /// </summary>
    public class BaseControl : WindowsFormControlView
    {
        /// <summary>
        /// The cast throws if the view is driven by any controller other than a
        /// ColorantSetAdminController.
        /// </summary>
        protected new ColorantSetAdminController TaskController
        {
            [DebuggerStepThrough]
            get { return (ColorantSetAdminController)Controller; }
        }
    }
}
