using Selratia.Library.Backend.Abstractions.Dto;
using Selratia.Library.Backend.Abstractions.Enums;

using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace Selratia.Library.Backend.Controllers.Infrastructure.RestControllers;

/// <summary>
/// The route resolves to api/v1/ColorQualityJob. Route values bind to parameters by name, without
/// regard to case.
/// </summary>
public partial class ColorQualityJobController
{        
    /// <summary>
    /// Returns the TimingList of a ColorQualityJob. 
    /// </summary>
    /// <param name="oid">The OID of the standard.</param>
    /// <returns>Color quality template detail</returns>
    [HttpGet("TimingList/{Oid}")]
    [ProducesResponseType(200)]
    public Task<List<ColorQualityJobDto>?> GetTimingListAsync(Guid configurationOid, DateTime? fromDate = null, DateTime? toDate = null)
    {
        // fromDate and toDate are optional and default to null when the query omits them.
        return Task.FromResult<List<ColorQualityJobDto>?>(null);
    }
    
    /// <summary>
    /// Returns the List of Color Quality Jobs by Configuration Oid. 
    /// </summary>
    /// <param name="configurationOid">The OID of the standard.</param>
    /// <param name="orderNumber">Optional: The orderNumber of the job.</param>
    /// <param name="salesOrderNumber">Optional: The salesOrderNumber of the job.</param>
    /// <param name="period">Flag for: is the job order period currently open</param>
    /// <param name="fromDate">The start time of the job</param>
    /// <param name="toDate">The start time of the job</param>
    [HttpGet("JobList/{Oid}")]
    [ProducesResponseType(200)]
    public Task<List<ColorQualityJobDto>?> GetByConfigurationAsync(Guid configurationOid, string? orderNumber = null, string? salesOrderNumber = null, bool? period = null, DateTime? fromDate = null, DateTime? toDate = null)
    {
        // Every filter after configurationOid is optional. When absent it arrives as null, and
        // period does too.
        return Task.FromResult<List<ColorQualityJobDto>?>(null);
    }
}
