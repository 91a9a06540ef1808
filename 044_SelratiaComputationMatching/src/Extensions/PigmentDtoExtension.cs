/*
 * Projects pigment lists into flat arrays: the formulation parameter of each wrapped pigment, or
 * each pigment's config guid for four pigment shapes. Output order and length follow the input
 * list, so indexes line up with the source pigments.
 */
using Selratia.Computation.Matching.Calculation.CalcSe;
using Selratia.ScientificEngine.Abstractions;

namespace Selratia.Computation.Matching.Extensions;

public static class PigmentDtoExtension
{
    public static List<PigmentFormulationParameterDto> ExtractFormulationParameters(
        this List<ColibriPigmentDto> pigments)
    {
        return pigments.Select(p => p.PigmentDto.formulation_parameter).ToList();
    }

    public static Guid[] ToPigmentOids(this List<ColibriPigmentDto> pigments)
    {
        return pigments.Select(p => p.PigmentDto.config.guid).ToArray();
    }

    public static Guid[] ToPigmentOids(this List<PigmentDto> pigments)
    {
        return pigments.Select(p => p.config.guid).ToArray();
    }

    public static Guid[] ToPigmentOids(this List<BasicPigmentDto> pigments)
    {
        return pigments.Select(p => p.config.guid).ToArray();
    }

    /// <summary>
    /// This shape exposes its config as Config rather than config.
    /// </summary>
    public static Guid[] ToPigmentOids(this List<ColibriBasicPigmentDto> pigments)
    {
        return pigments.Select(p => p.Config.guid).ToArray();
    }
}
