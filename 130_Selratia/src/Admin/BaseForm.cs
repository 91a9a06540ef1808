using System.Diagnostics;
using Selratia.Controls.UI;

namespace Selratia.Admin
{
    /// <summary>
    /// Base form for the colorant set administration windows: its task controller is the
    /// <see cref="ColorantSetAdminController"/> that navigated to it.
    /// </summary>
    public class BaseForm : RootForm
    {
        /// <summary>
        /// This hides the base TaskController and casts it; a controller of any other type throws.
        /// </summary>
        protected new ColorantSetAdminController TaskController
        {
            [DebuggerStepThrough]
            get { return (ColorantSetAdminController)Controller; }
        }
    }
}
