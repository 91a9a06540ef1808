/*
 * Turns client-side persistence failures into ApplicationException. FatalError logs the exception
 * at debug level with its type in the message, then rethrows it if it already is an
 * ApplicationException, or else throws a new one that names the original type.
 */
using System;
using System.Collections.Generic;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Interfaces.Persistence.Handlers;
using Selratia.Domain.Interfaces.Services;

namespace Selratia.Persistence.WebApiPersistence.Client
{
    public class ClientErrorHandler<TEntity> : IClientErrorHandler<TEntity>
        where TEntity : ITrackable
    {
        private readonly IColibriLoggerSingleton log;
        
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="log"></param>
        public ClientErrorHandler(IColibriLoggerSingleton log)
        {
            this.log = log;
        }

        /// <summary>
        /// handler for fatal errors
        /// </summary>
        /// <param name="entities"></param>
        /// <param name="e"></param>
        public void FatalError(IEnumerable<TEntity> entities, Exception e)
        {
            Console.WriteLine();
            log.Debug("WebApiPersistence ClientError: " + e.GetType(), e);
            if (e is ApplicationException)
                throw e;
            // Wrapping keeps the original exception as InnerException, so callers only ever catch
            // ApplicationException yet can still reach the first error's type and stack.
            throw new ApplicationException("WebApiPersistence ClientError: " + e.GetType(), e);
        }
    }
}
