/*
 * Loads color quality template details from the search repository and reduces each job search
 * result to a template detail DTO.
 */
using Selratia.Library.Backend.Abstractions.Dto;
using Selratia.Library.Backend.Adapters.Repositories;

namespace Selratia.Library.Backend.Adapters.Facades;

public class ColorQualityTemplateSearchFacade
{
  private readonly IColorQualitySearchRepository colorQualitySearchRepository;

  public ColorQualityTemplateSearchFacade(IColorQualitySearchRepository colorQualitySearchRepository)
  {
    this.colorQualitySearchRepository = colorQualitySearchRepository;
  }

  public async Task<ColorQualityTemplateDetailDto> GetDetailsAsync(Guid oid)
  {
    // Reuses the batch path with a one-element collection; when the repository returns nothing for
    // the oid, FirstOrDefault yields null.
    return (await GetMultipleDetailsAsync([oid])).FirstOrDefault();
  }

  public async Task<IList<ColorQualityTemplateDetailDto>> GetMultipleDetailsAsync(
    IList<Guid> oids)
  {
    return (await colorQualitySearchRepository.GetTemplatesAsync(oids))
      .Select(Map).ToList();
  }

  /// <summary>
  /// Copies only identity, name, dates, pass flag, status and last modifier, so any other result
  /// data is dropped.
  /// </summary>
  private static ColorQualityTemplateDetailDto Map(Entities.Results.ColorQualityJobSearchResult colorQuality)
  {
    return new ColorQualityTemplateDetailDto
    {
      Oid = colorQuality.Oid,
      BusinessId = colorQuality.BusinessId,
      Name = colorQuality.Name,
      CreationDate = colorQuality.CreationDate,
      Passed = colorQuality.Passed,
      Status = colorQuality.Status,
      ModificationDate = colorQuality.ModificationDate,
      UserModified = colorQuality.UserModified
    };
  }
}
