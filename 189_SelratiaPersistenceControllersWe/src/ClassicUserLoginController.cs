/*
 * Checks a user's credentials against the database at POST api/ClassicUserLogin/CheckSelratiaUser.
 * The action asks the object factory for the current IUserState and takes its read-only database
 * connection string. It passes that string, with the posted user id, password and timeout, to
 * SqlHelper.CheckSelratiaUser and replies 200 with the result.
 */
using Selratia.Domain.Interfaces.Biz.AppState;
using System;
using System.Threading;
using log4net;
using Microsoft.AspNetCore.Mvc;
using Selratia.Persistence.SqlServer.Legacy;
using Selratia.Framework.Architecture;
using Selratia.Framework.DependencyInjection;
using Selratia.Persistence.WebApiPersistence.RequestModels;

namespace Selratia.Persistence.Controllers.WebApiPersistence.Server.Controllers
{
    [Route("api/ClassicUserLogin")]
    public class ClassicUserLoginController : ControllerBase
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(QueryExecutorController));

        private readonly IObjectFactory objectFactory;

        public ClassicUserLoginController(IObjectFactory objectFactory)
        {
            this.objectFactory = objectFactory;
        }

        /// <summary>
        /// Resolves IUserState from the factory on every call rather than caching it, then reads
        /// the read-only connection's string.
        /// </summary>
        private string GetConnectionString()
        {
            var connectionString = objectFactory.Create<IUserState>()
                .GetCurrentUserDbConnection().ReadonlyColibriDbConnection.ConnectionString;
            return connectionString;
        }

        [HttpPost("CheckSelratiaUser")]
        public IActionResult CheckSelratiaUser([FromBody] CheckSelratiaUserParameters requestModel, CancellationToken cancellationToken)
        {
            try
            {
                // Guards requestModel before its properties are read below.
                Check.NullCheck(requestModel, nameof(requestModel), nameof(CheckSelratiaUser));

                var isValid = SqlHelper.CheckSelratiaUser(GetConnectionString(), requestModel.UserId, requestModel.Password, requestModel.DefaultTimeout);
                return Ok(isValid);
            }
            catch (Exception e)
            {
                // The error is logged and then rethrown with throw;, which keeps the original
                // stack trace, so the framework still produces the error response.
                Log.Error(e);
                throw;
            }
        }

    }
}
