/*
 * Adds each connection stored in the connection file, converted by the DTO converter, unless the
 * application is locked and holds exactly one connection.
 */
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using System.Threading;

namespace Selratia.Biz.AppState.PreLogin.Handlers
{
    public class DbConfigFilePreLoginHandler : PreLoginHandlerBase
    {
        private readonly IDbConnectionFileRepository dbFileRepository;
        private readonly IColibriDbConnectionDtoConverter connectionDtoConverter;

        public DbConfigFilePreLoginHandler(IDbConnectionFileRepository dbFileRepository, IColibriDbConnectionDtoConverter connectionDtoConverter)
        {
            this.dbFileRepository = dbFileRepository;
            this.connectionDtoConverter = connectionDtoConverter;
        }

        public override IApplication Process(IApplication application)
        {
            // Example: the command line added one connection and locked the application, so the
            // file is skipped; locked with zero or two connections, the file is still read.
            if (application.ExtensibleConnection || application.Connections.Count != 1)
            {
                var connections = this.dbFileRepository.LoadConnections(CancellationToken.None);
                foreach (var connection in connections)
                {
                    var readonlyConn = this.connectionDtoConverter.Convert(connection);
                    // A false result is ignored and the loop goes on with the next entry.
                    _ = application.TryAddDbConnection(readonlyConn);
                }
            }

            return this.Successor is null ? application : this.Successor.Process(application);
        }
    }
}
