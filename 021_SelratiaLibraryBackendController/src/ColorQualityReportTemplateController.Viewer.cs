/*
 * Adds a GET Viewer/{Oid} endpoint to ColorQualityReportTemplateController that takes a report
 * template oid. It is typed to return a viewer-specific detail DTO. Route values bind to
 * parameters without regard to case, so {Oid} fills oid.
 */
using Selratia.Library.Backend.Abstractions.Dto;
using Selratia.Library.Backend.Abstractions.Enums;

using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace Selratia.Library.Backend.Controllers.Infrastructure.RestControllers;

public partial class ColorQualityReportTemplateController
{
    
    /// <summary>
    /// Gets the report template for the viewer.
    /// </summary>
    [HttpGet("Viewer/{Oid}")]
    [ProducesResponseType(200)]
    public Task<ColorQualityReportTemplateViewerDetailDto> GetViewerTemplateAsync(Guid oid)
    {
        return Task.FromResult<ColorQualityReportTemplateViewerDetailDto>(null);
    }
}
