using Selratia.Library.Backend.Abstractions.Dto;
using Selratia.Library.Backend.Abstractions.Enums;

using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace Selratia.Library.Backend.Controllers.Infrastructure.RestControllers;

/// <summary>
/// The route resolves to api/v1/ClassicReportTemplate. The request DTOs on the POST actions bind
/// from the body under ApiController conventions.
/// </summary>
public partial class ClassicReportTemplateController
{
    
    /// <summary>
    /// Serialization of the report template.
    /// </summary>
    [HttpPost("Serialize")]
    [ProducesResponseType(200)]
    public Task<SerializeReportTemplateResultDto> SerializeAsync(SerializeReportTemplateRequestDto requestDto)
    {
        return Task.FromResult<SerializeReportTemplateResultDto>(null);
    }
    
    /// <summary>
    /// Patch the report template with arbitrary fields.
    /// </summary>
    [HttpPost("Patch")]
    [ProducesResponseType(200)]
    public Task<ClassicReportTemplateDetailDto> PatchAsync(PatchTemplateRequestDto requestDto)
    {
        return Task.FromResult<ClassicReportTemplateDetailDto>(null);
    }
    
    /// <summary>
    /// Modification of ClassicReportTemplate settings.
    /// </summary>
    [HttpPost("Modify")]
    [ProducesResponseType(200)]
    public Task<long> ModifyAsync(ModifyClassicReportTemplateSettingsRequestDto requestDto)
    {
        // The result is a long. Task.FromResult<long>(0) completes immediately with zero.
        return Task.FromResult<long>(0);
    }
    
    /// <summary>
    /// Modification of ClassicReportTemplate activation status.
    /// </summary>
    [HttpPost("ModifyIsActive")]
    [ProducesResponseType(200)]
    public Task<long> ModifyIsActiveAsync(ModifyClassicReportTemplateIsActiveRequestDto requestDto)
    {
        return Task.FromResult<long>(0);
    }
    
    /// <summary>
    /// Modification of ClassicReportTemplate additional settings.
    /// </summary>
    [HttpPost("ModifyAdditionalSettings")]
    [ProducesResponseType(200)]
    public Task<long> ModifyAdditionalSettingsAsync(ModifyClassicReportTemplateAdditionalSettingsRequestDto requestDto)
    {
        return Task.FromResult<long>(0);
    }
}
