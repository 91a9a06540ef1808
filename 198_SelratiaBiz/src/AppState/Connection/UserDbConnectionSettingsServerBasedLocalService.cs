/*
 * Connection source whose current connection comes from a local settings read service, created
 * anew on every lookup. It lists only that connection and refuses every attempt to set one.
 */
using System.Collections.Generic;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Framework.DependencyInjection;

namespace Selratia.Biz.AppState.Connection
{
    public class UserDbConnectionSettingsServerBasedLocalService : UserDbConnectionBase
    {
        private IObjectFactory objectFactory;

        
        public UserDbConnectionSettingsServerBasedLocalService(IColibriDbConnectionFactory colibriDbConnectionFactory, UserDbConnectionKeeper userDbConnectionKeeper, IObjectFactory objectFactory)
            : base(colibriDbConnectionFactory, userDbConnectionKeeper)
        {
            this.objectFactory = objectFactory;
        }

        protected override IReadonlyColibriDbConnection GetCurrentConnection()
        {
            var dbMapSettingsReadService = objectFactory.Create<ILocalConnectionStringSettingsReadService>();
            // Task.Run moves the async read to the thread pool and .Result blocks the caller until
            // it finishes. The read runs again on every access to ReadonlyColibriDbConnection, and
            // a failure surfaces wrapped in an AggregateException.
            return System.Threading.Tasks.Task.Run(()=>dbMapSettingsReadService.GetDbConnectionOrNullAsync()).Result;
        }

        public override IReadOnlyCollection<IReadonlyColibriDbConnection> AvailableColibriDbConnection => new List<IReadonlyColibriDbConnection>{ ReadonlyColibriDbConnection };

        /// <summary>
        /// Always refuses, because the connection is defined only by the settings service.
        /// </summary>
        protected override bool TrySetColibriDbConnectionInternal(IReadonlyColibriDbConnection colibriDbConnection)
        {
            return false;
        }
    }
}
