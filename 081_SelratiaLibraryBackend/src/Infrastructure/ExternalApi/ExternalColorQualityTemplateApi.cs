/*
 * Exposes colour quality template details through IExternalColorQualityTemplateApi by passing the
 * oid list straight to ColorQualityTemplateSearchFacade.
 */
using Selratia.Library.Backend.Abstractions.Dto;
using Selratia.Library.Backend.Abstractions.Interfaces.ExternalApi;
using Selratia.Library.Backend.Adapters.Facades;

namespace Selratia.Library.Backend.Infrastructure.ExternalApi;

public class ExternalColorQualityTemplateApi(ColorQualityTemplateSearchFacade colorQualityTemplateSearchFacade) : IExternalColorQualityTemplateApi
{
    public Task<IList<ColorQualityTemplateDetailDto>> GetMultipleDetailsAsync(IList<Guid> oids)
    {
        return colorQualityTemplateSearchFacade.GetMultipleDetailsAsync(oids);
    }

}
