/*
 * Formats recipe summary values: colorant lists with their concentrations, display color previews,
 * concentration strings in weight or volume percent, a traffic-light rating from CMC delta E, and
 * the delta E chosen by the calculation parameters. The volumetric/gravimetric service is the only
 * state, and only the volumetric branch of the concentration formatting uses it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selratia.Computation.Matching.Domain;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.JobAggregate.CalculationParametersBlob;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Specify.Infrastructure.Persistence.Entities.Enums;

namespace Selratia.Computation.Matching.Calculation;

public class RecipeSummaryService
{
    private readonly IVolumetricGravimetricService _volumetricGravimetricService;

    public RecipeSummaryService(IVolumetricGravimetricService volumetricGravimetricService)
    {
        _volumetricGravimetricService = volumetricGravimetricService;
    }

    /// <summary>
    /// Pairs ingredients with concentrations by position, stops at the shorter list and drops the
    /// first pair. With ingredients A, B, C and concentrations 10, 5, 2 the result is "B(5), C(2)";
    /// trailing spaces of each name are trimmed.
    /// </summary>
    public string GetColorantsList(IEnumerable<IReadOnlyCommonIngredient> colorantSetIngredients, string[] colorantConcentrations)
    {
        var colorantEntries = colorantSetIngredients.Zip(colorantConcentrations).Skip(1).Select(i =>
        {
            return i.Item1.GetTradeNameOrName().TrimEnd(' ') + "(" + i.Item2 + ")";
        });
        return string.Join(", ", colorantEntries);
    }

    /// <summary>
    /// Skips the first ingredient and pads with empty entries up to maxNumberOfPigments - count.
    /// With 3 ingredients and a maximum of 5 this gives "p1,p2,,". Enumerable.Repeat throws if
    /// there are more ingredients than the maximum.
    /// </summary>
    public string GetColorPreviews(IEnumerable<IReadOnlyCommonIngredient> ingredients, int maxNumberOfPigments)
    {
        return string.Join(',', 
            ingredients.Skip(1).Select(GetOverWhiteColorPreview)
                .Concat(Enumerable.Repeat("", maxNumberOfPigments - ingredients.Count()))
            );
    }

    /// <summary>
    /// Keeps the display color only up to the first comma or semicolon; a null color gives an empty
    /// string.
    /// </summary>
    public string GetOverWhiteColorPreview(IReadOnlyCommonIngredient ingredient) => 
        string.Concat((ingredient.GetDisplayColorOverWhiteBlack() ?? string.Empty).TakeWhile(c => c is not ',' and not ';'));

    public string[] GetColorantConcentration(IEnumerable<double> concentrations, IEnumerable<double> densities, IReadOnlyCalculationParameters calculationParameters)
    {
        // Takes "##0." plus as many '#' as the configured digits, so 2 digits gives "##0.##". More
        // than 8 digits or a negative count makes Substring throw.
        var formatStringP = "##0.########".Substring(0, 4 + calculationParameters.GetNumDigitsConcentration());
        if (!calculationParameters.GetVolumetric())
            return concentrations.Select(c => c.ToString(formatStringP) + " %G.").ToArray();

        // In volumetric mode the whole list is converted by the service before formatting, and
        // each value gets a " %V." suffix instead of " %G.".
        return _volumetricGravimetricService.FromSolidsToVolumetricContent(concentrations.ToArray(), densities.ToArray())
            .Select(i => i.ToString(formatStringP) + " %V.").ToArray();
    }

    /// <summary>
    /// Ranges are checked in order: 0.3 gives GREEN, 1.0 gives YELLOW, 2.0 gives RED and null gives
    /// UNDEFINED. Negative values also fall into GREEN.
    /// </summary>
    public EXPERTSYSTEM_RATING GetExpertSystemRating(double? deltaECmc) => deltaECmc switch
    {
        <= 0.5 => EXPERTSYSTEM_RATING.GREEN,
        <= 1.5 => EXPERTSYSTEM_RATING.YELLOW,
        not null => EXPERTSYSTEM_RATING.RED,
        _ => EXPERTSYSTEM_RATING.UNDEFINED,
    };

    /// <summary>
    /// CMC takes only the first entry of DeltaECmc, and NONE or any unlisted type falls back to the
    /// CIELab delta E.
    /// </summary>
    public double GetDelta(IReadOnlyCalculationParameters calculationParams, ColorimetryResult colorimetryResult)
    {
        return calculationParams.GetDeltaType() switch
        {
            DELTA_TYPE.CMC => colorimetryResult.DeltaECmc.First(),
            DELTA_TYPE.Hunter => colorimetryResult.DeltaEHunter,
            DELTA_TYPE.E2000 => colorimetryResult.DeltaE00,
            DELTA_TYPE.E94 => colorimetryResult.DeltaE94,
            DELTA_TYPE.FMC2 => colorimetryResult.DeltaEFmc2,
            DELTA_TYPE.CIELab => colorimetryResult.DeltaELabCh.DeltaE,
            DELTA_TYPE.NONE => colorimetryResult.DeltaELabCh.DeltaE,
            _ => colorimetryResult.DeltaELabCh.DeltaE,
        };
    }
}
