/*
 * Wraps a read-only collection of colour-quality job templates, assigned once and exposed without
 * copying.
 */
using Selratia.BrandAndDesign.Abstractions.Dtos.Response.Interfaces;

namespace Selratia.BrandAndDesign.Backend.Adapters.Facades;

public class CqJobsDetailsDpo
{
    public IReadOnlyCollection<IColorQualityTemplateResponseDto> CqJobTemplates { get; }

    public CqJobsDetailsDpo(IReadOnlyCollection<IColorQualityTemplateResponseDto> cqJobTemplates)
    {
        CqJobTemplates = cqJobTemplates;
    }
}
