/*
 * Satisfies the connection-provider contract in the PDF host by handing back an already-completed
 * task with an empty string, so awaiting it never yields and the cancellation token is never
 * observed.
 */
using System.Threading;
using System.Threading.Tasks;
using Selratia.Auth.Abstractions.ExternalApiV1.Interfaces;

namespace Selratia.Startup.PdfCreator.Overrides
{
    /// <summary>
    /// Database connection provider used by PDF generation requests.
    /// </summary>
    /// <remarks>
    /// Returns an empty string because no database access is needed for pure PDF generation.
    /// </remarks>
    public class PdfCreationDbConnectionProvider : IDbConnectionProvider
    {
        /// <summary>
        /// Returns an empty connection-string placeholder for non-database PDF rendering workflows.
        /// </summary>
        public Task<string> GetConnectionStringAsync(CancellationToken ct = default)
        {
            // Task.FromResult returns a finished task, so callers get the value synchronously.
            return Task.FromResult("");
        }
    }
}
