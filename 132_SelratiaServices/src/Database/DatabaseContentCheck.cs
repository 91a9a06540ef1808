/*
 * Decides whether a database is compatible by asking the result-code warning service for a long
 * warning text. An empty or null text means compatible, and any other text is returned as the
 * reason it is not. Exceptions are logged and turned into a false result carrying the exception
 * message, so callers receive a pair instead of an exception.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Interfaces;

namespace Selratia.Services.Database
{
    public class DatabaseContentCheck : IDatabaseContentCheck
    {
        private readonly IResultCodeWarning resultCodeWarning;
        private readonly IColibriLogger logger;

        public DatabaseContentCheck(IResultCodeWarning resultCodeWarning, IColibriLogger logger)
        {
            this.resultCodeWarning = resultCodeWarning;
            this.logger = logger;
        }

        public async Task<Tuple<bool, string>> IsCompatibleAsync(IReadonlyColibriDbConnection dbConnection, CancellationToken ct = default)
        {
            try
            {
                // Cancellation surfaces as an exception here and is caught like any other error.
                var compatibilityErrorMessage = await resultCodeWarning.GetLongResultCodeWarningAsync(dbConnection, ct).ConfigureAwait(false);
                return !String.IsNullOrEmpty(compatibilityErrorMessage)
                    ? new Tuple<bool, string>(false, compatibilityErrorMessage)
                    : new Tuple<bool, string>(true, "");
            }
            catch (Exception e)
            {
                logger.Error(e);
                return new Tuple<bool, string>(false, e.Message);
            }
        }
    }
}
