/*
 * Returns SQL Server environment details chosen by a string key in the route. GetAsync maps each
 * of the two known keys to a private helper. Each helper awaits one InfrastructureEf6Repository
 * call, sends any exception to the injected logger, and rethrows it, so a failure is both logged
 * and still fails the request. Unknown keys succeed with an empty response.
 */
using Selratia.Persistence.Ef6Persistence.Repositories;
using Selratia.Framework.Interfaces;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace Selratia.Persistence.Controllers.WebApiPersistence.Server.Controllers;

/// <summary>
/// Handles web requests for environmental infrastructure infomation or other things
/// </summary>
[Route("api/[controller]")]
[Authorize]
public class InfrastructureController : ControllerBase
{
    /// <summary> Private member for <see cref="InfrastructureEf6Repository"/>.</summary>
    private readonly InfrastructureEf6Repository infrastructureEf6Repository;

    /// <summary> Private member for <see cref="IColibriLogger"/>.</summary>
    private readonly IColibriLogger logger;

    /// <summary>
    /// Initializes a new instance of <see cref="InfrastructureController"/>.
    /// </summary>
    /// <param name="infrastructureEf6Repository"><see cref="InfrastructureEf6Repository"/></param>
    /// <param name="logger"><see cref="IColibriLogger"/></param>
    public InfrastructureController(InfrastructureEf6Repository infrastructureEf6Repository, IColibriLogger logger)
    {
        this.infrastructureEf6Repository = infrastructureEf6Repository;
        this.logger = logger;
    }

    /// <summary>
    /// Get by key
    /// </summary>
    /// <param name="id">the key</param>
    /// <param name="ct"><see cref="CancellationToken"/></param>
    /// <returns><see cref="IActionResult"/></returns>
    [HttpGet("{id}")]
    public async Task<IActionResult> GetAsync(string id, CancellationToken ct)
    {
        // Matching is exact and case-sensitive, because a C# string switch compares ordinally. For
        // example, "sqlserverversionstring" does not match.
        switch (id)
        {
            case "SqlServerVersionString":
                // The id variable is reused to hold the version string returned to the client.
                id = await GetSqlServerVersionStringAsync(ct);
                return Ok(id);
            case "SqlServerCompatibilityLevel":
                // The level is nullable, and a null level still produces an OK result.
                byte? i = await GetSqlServerCompatibilityLevelAsync(ct);
                return Ok(i);
        }
        // Any unmatched key falls through to an empty 200 OK rather than an error status.
        return Ok();
    }

    /// <summary>
    /// Get sql server version string
    /// </summary>
    /// <param name="ct"><see cref="CancellationToken"/></param>
    /// <returns><see cref="string"/></returns>
    private async Task<string> GetSqlServerVersionStringAsync(CancellationToken ct)
    {
        try
        {
            return await infrastructureEf6Repository.GetSqlServerVersionStringAsync(ct);
        }
        catch (Exception e)
        {
            // Logging happens before the rethrow, so the failure is recorded even though the
            // caller also sees it.
            logger.Error(e);
            // A bare throw rethrows the original exception with its stack trace intact, so the
            // request still fails.
            throw;
        }

    }

    /// <summary>
    /// Get sql server compatibility level
    /// </summary>
    /// <param name="ct"><see cref="CancellationToken"/></param>
    /// <returns>the compatibility level, if any</returns>
    private async Task<byte?> GetSqlServerCompatibilityLevelAsync(CancellationToken ct)
    {
        try
        {
            return await infrastructureEf6Repository.GetSqlServerCompatibilityLevelAsync(ct);
        }
        catch (Exception e)
        {
            // This uses the same log-then-rethrow handling as the version string helper, so
            // neither helper ever swallows a repository failure.
            logger.Error(e);
            throw;
        }
    }
}
