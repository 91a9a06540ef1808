/*
 * Lets callers compare the database schema version with the running assembly and trigger a
 * migration, both through MigrationService. Both endpoints are GET requests and require
 * authorization.
 */
using Selratia.BrandAndDesign.Backend.Services;
using Selratia.Framework.Abstractions.Dtos;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;

namespace Selratia.BrandAndDesign.Backend.RestControllers;

[Authorize]
[ApiController]
[Route("api/v1")]
public class DbVersionController : ControllerBase
{
    private readonly MigrationService versionService;
    private readonly ILogger<DbVersionController> logger; 

    public DbVersionController(MigrationService versionService, ILogger<DbVersionController> logger) 
    {
        this.versionService = versionService;
        this.logger = logger;
    }

    [HttpGet("{platform}/compare-db-version")]
    [ProducesResponseType(200)]
    [ProducesResponseType(401)]
    [ProducesResponseType(500)]
    public async Task<DatabaseVersionState> DbVersionsMatch(string platform, CancellationToken cancellationToken=default) 
    {
      logger.LogDebug("compare db");
      // The DatabaseVersionState produced by the service is returned unchanged as the response
      // body.
      var resp = await versionService.CompareAssemblyVersionToCurrentDbAsync(cancellationToken);
        
      return resp;
    }

    [HttpGet("{platform}/update-database")]
    [ProducesResponseType(200)]
    [ProducesResponseType(401)]
    [ProducesResponseType(500)]
    public async Task<bool> MigrateIfRequired(string platform, CancellationToken cancellationToken = default)
    {
        // The service decides whether a migration is needed, and the boolean it reports is
        // returned unchanged as the JSON body.
        bool isMigrated = await versionService.MigrateIfRequiredAsync(cancellationToken); 

        return isMigrated;
    }
}
