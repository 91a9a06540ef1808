/*
 * Serves colorant set searches through IColorantSetSearchRepository. A full search returns the
 * repository's result rows unchanged. A detail lookup fetches one row by oid and copies it into a
 * ColorantSetDetailDto. The includeSpectra flag is forwarded to the repository in both cases.
 */
using Selratia.Library.Backend.Abstractions.Dto;
using Selratia.Library.Backend.Adapters.Entities.Results;
using Selratia.Library.Backend.Adapters.Repositories;

namespace Selratia.Library.Backend.Adapters.Facades;

public class ColorantSetSearchFacade(IColorantSetSearchRepository searchRepository)
{
    public async Task<IEnumerable<ColorantSetSearchResult>> SearchAsync(bool includeSpectra)
    {
        var colorantSets = await searchRepository.GetAllAsync(includeSpectra);
        return colorantSets;
    }
    
    /// <summary>
    /// Returns null when the repository finds no row for the oid, so callers must handle a missing
    /// set.
    /// </summary>
    public async Task<ColorantSetDetailDto?> GetDetailsAsync(Guid oid, bool includeSpectra)
    {
        var details = await searchRepository.GetDetailsAsync(oid, includeSpectra);
        if (details == null) return null;
        
        return MapDetail(details);
    }

    /// <summary>
    /// A field-by-field copy, so a property added to ColorantSetDetailDto stays unset until it is
    /// assigned here.
    /// </summary>
    private ColorantSetDetailDto MapDetail(ColorantSetSearchResult details)
    {
        return new ColorantSetDetailDto
        {
            Oid = details.Oid,
            Name = details.Name,
            CreationDate = details.CreationDate,
            ModificationDate = details.ModificationDate,
            Ingredients = details.Ingredients,
            DefaultThicknessConverted = details.DefaultThicknessConverted,
            MinThicknessConverted = details.MinThicknessConverted,
            MaxThicknessConverted = details.MaxThicknessConverted,
            ThicknessStepConverted = details.ThicknessStepConverted,
            ThicknessUnit = details.ThicknessUnit,
            DefaultViscosity = details.DefaultViscosity,
            ViscosityUnit = details.ViscosityUnit,
            Industry = details.Industry,
            SubIndustry = details.SubIndustry,
            SpectrumConditions = details.SpectrumConditions,
            SolventName = details.SolventName
        };
    }
}
