/*
 * Asynchronously fetches the color quality job templates for a set of oids and returns them as a
 * list.
 */
using Selratia.BrandAndDesign.Backend.Adapters.Facades;

namespace Selratia.BrandAndDesign.Backend.Infrastructure.Repositories.Interfaces;

public interface IFromColibriColorQualityTemplateRepository
{
    Task<List<ColorQualityJobTemplateDpo>> GetColorQualityJobTemplatesAsync(IEnumerable<Guid> oids);
}
