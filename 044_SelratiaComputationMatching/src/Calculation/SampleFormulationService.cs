/*
 * Maps a sample's formulation type to what the scientific engine needs: a formulation DTO, whether
 * amounts are by volume, the target amount, whether it is a masterbatch, and the masterbatch
 * pigment load. Each method reads only the given parameters and keeps no state.
 */
using System;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob;
using Selratia.ScientificEngine.Abstractions;

namespace Selratia.Computation.Matching.Calculation;

public class SampleFormulationService
{
    /// <summary>
    /// Weight types use the weight and volume types use the volume, both with dosage and pigment
    /// load fixed at 100. The two masterbatch types instead take production, dosage and pigment
    /// load limit from the parameters. Any other type throws ArgumentOutOfRangeException.
    /// </summary>
    public static SampleFormulationDto GetSampleFormulationDtoOrDefault(IReadOnlyFormulationParameters formulationParameters) => formulationParameters.GetFormulationTypeOrDefault() switch
    {
        FORMULATION_TYPE.PowderCoating or FORMULATION_TYPE.PlasticColoration => new SampleFormulationDto
        {
            by_volume = false,
            batch_amount = formulationParameters.GetWeightOrDefault(),
            dosage = 100,
            max_pigment_load_in_concentrate = 100,
        },
        FORMULATION_TYPE.LiquidCoating or FORMULATION_TYPE.LiquidPlasticColoration => new SampleFormulationDto
        {
            by_volume = true,
            batch_amount = formulationParameters.GetVolumeOrDefault(),
            dosage = 100,
            max_pigment_load_in_concentrate = 100,
        },
        FORMULATION_TYPE.DosageLimited => new SampleFormulationDto
        {
            by_volume = false,
            batch_amount = formulationParameters.GetWeightOrDefault(),
            dosage = 100,
            max_pigment_load_in_concentrate = 100,
        },
        FORMULATION_TYPE.MasterbatchPlasticColoration or FORMULATION_TYPE.MasterbatchPowderCoatings => new SampleFormulationDto
        {
            by_volume = false,
            batch_amount = formulationParameters.GetMasterBatchProductionOrDefault(),
            dosage = formulationParameters.GetMasterBatchDosageOrDefault(),
            max_pigment_load_in_concentrate = formulationParameters.GetPigmentLoadLimitOrDefault(),
        },
        _ => throw new ArgumentOutOfRangeException(),
    };

    /// <summary>
    /// Only LiquidCoating and LiquidPlasticColoration count as by volume; any type not listed
    /// throws.
    /// </summary>
    public static bool IsByVolume(IReadOnlyFormulationParameters formulationParameters) => formulationParameters.GetFormulationTypeOrDefault() switch
    {
        FORMULATION_TYPE.PowderCoating => false,
        FORMULATION_TYPE.LiquidCoating => true,
        FORMULATION_TYPE.PlasticColoration => false,
        FORMULATION_TYPE.MasterbatchPlasticColoration => false,
        FORMULATION_TYPE.MasterbatchPowderCoatings => false,
        FORMULATION_TYPE.LiquidPlasticColoration => true,
        FORMULATION_TYPE.DosageLimited => false,
        _ => throw new ArgumentOutOfRangeException()
    };

    /// <summary>
    /// Never throws. LiquidCoating returns the volume and MasterbatchPlasticColoration the
    /// masterbatch production; every other type, including LiquidPlasticColoration and
    /// MasterbatchPowderCoatings, returns the weight.
    /// </summary>
    public static double GetTargetAmount(IReadOnlyFormulationParameters formulationParameters) => formulationParameters.GetFormulationTypeOrDefault() switch
    {
        FORMULATION_TYPE.LiquidCoating => formulationParameters.GetVolumeOrDefault(),
        FORMULATION_TYPE.MasterbatchPlasticColoration => formulationParameters.GetMasterBatchProductionOrDefault(),
        _ => formulationParameters.GetWeightOrDefault()
    };

    /// <summary>
    /// True only for MasterbatchPlasticColoration, not for MasterbatchPowderCoatings.
    /// </summary>
    public static bool IsMasterBatch(IReadOnlyFormulationParameters formulationParameters) => formulationParameters.GetFormulationTypeOrDefault() is FORMULATION_TYPE.MasterbatchPlasticColoration;

    /// <summary>
    /// Scales the dosage by the load limit in percent: a dosage of 2 with a limit of 50 gives 2 *
    /// 50 / 100 = 1.
    /// </summary>
    public static double GetMasterBatchPigmentLoad(IReadOnlyFormulationParameters formulationParameters) =>
        formulationParameters.GetDosageOrDefault() * formulationParameters.GetPigmentLoadLimitOrDefault() / 100;
}
