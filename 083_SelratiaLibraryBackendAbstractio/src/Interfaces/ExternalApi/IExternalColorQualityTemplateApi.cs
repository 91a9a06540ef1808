using Selratia.Library.Backend.Abstractions.Dto;

namespace Selratia.Library.Backend.Abstractions.Interfaces.ExternalApi;

public interface IExternalColorQualityTemplateApi
{
    /// <summary>
    /// Gets a list of color quality templates with the appropriate oid's 
    /// </summary>
    /// <returns>A List of color quality templates </returns>
    Task<IList<ColorQualityTemplateDetailDto>> GetMultipleDetailsAsync(IList<Guid> oids);
}
