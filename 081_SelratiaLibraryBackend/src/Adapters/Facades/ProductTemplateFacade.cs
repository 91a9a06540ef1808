/*
 * Reads product templates from the product template repository and turns a template's details into
 * a detail DTO that includes its optional substrate. The status repository supplies the
 * substrate's default illuminant and observer, with constant fallbacks when either is missing.
 */
using Selratia.Library.Backend.Abstractions.Dto;
using Selratia.Library.Backend.Adapters.Entities.Results;
using Selratia.Library.Backend.Adapters.Repositories;

namespace Selratia.Library.Backend.Adapters.Facades;

public class ProductTemplateFacade
{
  private readonly IProductTemplateRepository productTemplateRepository;
  private readonly IStatusRepository statusRepository;
  
  public ProductTemplateFacade(IProductTemplateRepository productTemplateRepository, IStatusRepository statusRepository)
  {
    this.productTemplateRepository = productTemplateRepository;
    this.statusRepository = statusRepository;
  }

  public async Task<IEnumerable<ProductTemplateSearchResult>> GetAllAsync()
  {
    // Passes default for the repository's second argument, and returns the repository's search
    // results without mapping.
    var result = await productTemplateRepository.GetAllAsync(default);
    return result;
  }

  public async Task<ProductTemplateDetailDto> GetDetailsAsync(Guid oid)
  {
    var details = await productTemplateRepository.GetDetailsAsync(oid, default);
    // An unknown oid gives null instead of a DTO.
    if(details == null)
    {
      return null;
    }

    return MapDetail(details);
  }

  /// <summary>
  /// Some fields are renamed: FilmWeight becomes ThicknessWeight and Weight becomes InkQuantity.
  /// The thickness, viscosity and print process enums are sent as their ToString names.
  /// </summary>
  private ProductTemplateDetailDto MapDetail(ProductTemplateDetail details)
  {
    // The status repository is queried on each mapping and only when a substrate exists, so a
    // template without a substrate skips both default lookups.
    var ret = new ProductTemplateDetailDto
    {
      Oid = details.Oid,
      Name = details.Name,
      CreationDate = details.CreationDate,
      ModificationDate = details.ModificationDate,
      Substrate = details.Substrate != null ? new SubstrateDetailDto
      {
        Oid = details.Substrate.Oid,
        Name = details.Substrate.Name,
        ColorPreview = details.Substrate.ColorPreview,
        CreationDate = details.Substrate.CreationDate,
        ModificationDate = details.Substrate.ModificationDate,
        CieL = details.Substrate.CieL,
        CieA = details.Substrate.CieA,
        CieB = details.Substrate.CieB,
        CieC = details.Substrate.CieC,
        CieH = details.Substrate.CieH,
        Illuminant = statusRepository.GetDefaultIlluminant() ?? Constants.DefaultIlluminantValue,
        Observer = statusRepository.GetDefaultObserver() ?? Constants.DefaultObserverValue,
      } : null,
      ThicknessDefinition = details.ThicknessDefinitionName,
      ThicknessWeight = details.FilmWeight,
      ThicknessUnit = details.ThicknessUnit.ToString(),
      InkQuantity = details.Weight,
      Viscosity = details.Viscosity,
      ViscosityUnit = details.ViscosityUnit.ToString(),
      PrintProcess = details.PrintProcess.ToString()
    };
    
    return ret;
  }
}
