/*
 * Picks the before-save handler for QC jobs from the current user's permissions. Holding
 * UsePelnenexQcjobStatushandling gives the Ixdevik handler, which may change job status; otherwise
 * the no-op default is used. A new handler is built on every call.
 */
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Biz.Interfaces;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Permissions;

namespace Selratia.DataBrowser.SelectionForms
{
    public class QcJobBeforeSaveHandlerFactory : IQcJobBeforeSaveHandlerFactory
    {
        public IQcJobBeforeSaveHandler GetCurrentQcJobBeforeSaveHandler()
        {
            var isIxdevik = ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.UsePelnenexQcjobStatushandling);
            return isIxdevik ? new QcJobBeforeSaveHandlerIxdevik() : (IQcJobBeforeSaveHandler)new QcJobBeforeSaveHandlerDefault();
        }
    }
}
