/*
 * Fetches the database connection from local settings and makes it mandatory: a missing connection
 * or one the application refuses stops startup with an exception.
 */
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Framework.DependencyInjection;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Biz.AppState.PreLogin.Handlers
{
    public class SqlConnectionFromSettingsServerHandler : PreLoginHandlerBase
    {
        private IObjectFactory nh;

        public SqlConnectionFromSettingsServerHandler(IObjectFactory objectFactory)
        {
            nh = objectFactory;
        }

        public override IApplication Process(IApplication application)
        {
            var localConnectionStringReadService = nh.Create<ILocalConnectionStringSettingsReadService>();
            // Blocks on the async call run on the thread pool via Task.Run; a failure there
            // surfaces from Result as an AggregateException.
            var conn = Task.Run(() => localConnectionStringReadService.GetDbConnectionOrNullAsync(CancellationToken.None)).Result;
            if (conn == null)
            {
                throw new Exception("No db connection available during startup.");
            }
            // Unlike the other handlers, a refused add is treated as fatal here.
            if (!application.TryAddDbConnection(conn))
            {
                throw new Exception("Connection already set!");
            }
            return this.Successor is null ? application : this.Successor.Process(application);
        }
    }
}
