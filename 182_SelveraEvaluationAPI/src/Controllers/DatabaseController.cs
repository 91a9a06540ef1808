using Selvera.Evaluation.API.Internal.Attributes;
using Selvera.Evaluation.API.Internal.Controllers;
using Selvera.Evaluation.Application.Services.Interfaces;
using Microsoft.AspNetCore.Mvc;

namespace Selvera.Evaluation.API.Controllers;

/// <summary>
/// Migration endpoints skip the user-group scope because they act on the whole database, not on one
/// group's data. Authentication is still required.
/// </summary>
[SkipUserGroupScope]
public class DatabaseController(IDatabaseService databaseService) : BaseEvaluationController
{
    private readonly IDatabaseService _databaseService = databaseService;

    /// <summary>
    /// API for retrieving the history of applied migrations within the database instance
    /// </summary>
    /// <param name="ct">The cancellation token.</param>
    /// <returns>An enumeration containing identifiers of the applied migrations</returns>
    [HttpGet("migration-history")]
    [ProducesResponseType(typeof(IList<String>), 200)]
    [ProducesResponseType(401)]
    [ProducesResponseType(500)]
    public async Task<IActionResult> GetAppliedMigrationHistoryAsync(CancellationToken ct)
    {
        // Returns the identifiers of the migrations already applied to this database instance.
        var response = await this._databaseService.GetAppliedMigrationHistoryAsync(ct);
        return Ok(response);
    }

    /// <summary>
    /// API for querying for the current migration version of the database and checking whether DB can be updated or downgraded.
    /// </summary>
    /// <param name="ct">The cancellation token.</param>
    /// <returns>the compare state</returns>
    [HttpGet("compare-migration-versions")]
    [ProducesResponseType(typeof(Internal.Enumerations.DatabaseVersionStateEnum), 200)]
    [ProducesResponseType(401)]
    [ProducesResponseType(500)]
    public async Task<IActionResult> CompareMigrationVersionsAsync(CancellationToken ct)
    {
        // The result is a DatabaseVersionStateEnum that says whether the database can be updated
        // or downgraded.
        var response = await this._databaseService.CompareMigrationVersionsAsync(ct);
        return Ok(response);
    }

    /// <summary>
    /// Invokes EF Core Database migration
    /// </summary>
    /// <param name="targetMigration">
    /// If specified, this flags will invoke update to specific target migration
    /// </param>
    /// <param name="ct">The cancellation token.</param>
    /// <returns>true / false of the operation being proceeded</returns>
    [HttpPost("migrate")]
    [ProducesResponseType(typeof(Boolean), 200)]
    [ProducesResponseType(401)]
    [ProducesResponseType(500)]
    public async Task<IActionResult> MigrateIfRequiredAsync(String? targetMigration, CancellationToken ct)
    {
        // A null targetMigration migrates to the latest version. A named migration can also move
        // the database backward.
        var response = await this._databaseService.MigrateIfRequiredAsync(targetMigration, ct);
        return Ok(response);
    }
}
