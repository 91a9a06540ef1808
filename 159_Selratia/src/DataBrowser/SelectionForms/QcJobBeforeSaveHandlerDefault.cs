/*
 * The default before-save handler: it accepts every job unchanged by returning true, and the
 * factory picks it when the special permission is missing.
 */
using Selratia.Biz.Interfaces;

namespace Selratia.DataBrowser.SelectionForms
{
    /// <summary>
    /// Base no-op implementation (default handler)
    /// </summary>
    public class QcJobBeforeSaveHandlerDefault : IQcJobBeforeSaveHandler
    {
        #region Implementation of IQcJobBeforeSaveHandler

        public bool PerformBeforeSaveActions(IJob qcJob)
        {
            return true;
        }

        #endregion
    }
}
