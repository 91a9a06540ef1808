/*
 * Reads HTTP response bodies as a string or as a deserialized type, logging the error together
 * with the raw body whenever reading fails, then rethrowing.
 */
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Interfaces.Services;

namespace Selratia.Services.Http;

public class HttpResponseMessageInterpreter : IHttpResponseMessageInterpreter
{
  private readonly IColibriLoggerSingleton logger;

  public HttpResponseMessageInterpreter(IColibriLoggerSingleton logger)
  {
    this.logger = logger;
  }

  public async Task<string> ReadAsStringAsync(HttpResponseMessage response, CancellationToken ct = default)
  {
    try
    {
      return await response.Content.ReadAsStringAsync(ct).ConfigureAwait(false);
    }
    catch (System.Exception e)
    {
      string? content = null;

      // The body is read again as a string only for the log; if that read also throws, the finally
      // still logs "<?>", and its exception, not the original, reaches the caller.
      try
      {
        content = await response.Content.ReadAsStringAsync(ct).ConfigureAwait(false);
      }
      finally
      {
        logger.ErrorFormat("Error '{0}' during reading response '{1}'.", e, content ?? "<?>");
      }

      throw;
    }
  }

  public async Task<T> ReadAsTypeAsync<T>(HttpResponseMessage response, CancellationToken ct = default)
  {
    try
    {
      return await response.Content.ReadAsAsync<T>(ct).ConfigureAwait(false);
    }
    catch (System.Exception e)
    {
      string? content = null;
      // Same recovery as in ReadAsStringAsync, applied when deserializing to T fails.
      try
      {
        content = await response.Content.ReadAsStringAsync(ct).ConfigureAwait(false);
      }
      finally
      {
        logger.ErrorFormat("Error '{0}' during reading response '{1}'.", e, content ?? "<?>");
      }

      throw;
    }
  }
}
