/*
 * Turns target sample DTOs into the engine's solids and batch inputs. It also builds updated
 * target samples from batch-correction results, predicted samples and predicted recipes. Each
 * Colibri overload unwraps TargetSampleDto, delegates to the plain overload and rewraps the result
 * with the same bandpass state. Updates start from the TargetSampleDto copy constructor and
 * override only the members set in their initializers.
 */
using Selratia.ScientificEngine.Abstractions;
using Selratia.Computation.Matching.Calculation.CalcSe;
using Selratia.Computation.Matching.Domain;

namespace Selratia.Computation.Matching.Extensions;

public static class SampleDtoExtension
{
    /// <summary>
    /// The paste array passes through unchanged, next to the sample's dosage, by-volume flag, pigs
    /// and pig.
    /// </summary>
    public static SolidsInputDto ToSolidsInputDto(this ColibriTargetSampleDto targetSampleDto, double[] paste)
    {
        return ToSolidsInputDto(targetSampleDto.TargetSampleDto, paste);
    }

    public static SolidsInputDto ToSolidsInputDto(this TargetSampleDto targetSampleDto, double[] paste)
    {
        return new SolidsInputDto(targetSampleDto.formulation.dosage,
            targetSampleDto.formulation.by_volume,
            targetSampleDto.pigs,
            paste,
            targetSampleDto.pig);
    }
    
    public static BatchInputDto ToBatchInputDto(this ColibriTargetSampleDto sampleDto)
    {
        return ToBatchInputDto(sampleDto.TargetSampleDto);
    }    
    public static BatchInputDto ToBatchInputDto(this TargetSampleDto sampleDto)
    {
        return new BatchInputDto(sampleDto.formulation,
            sampleDto.conc,
            sampleDto.pigs,
            sampleDto.pig);
    }

    public static ColibriTargetSampleDto GetSampleDtoFromBatchCorrectionResult(this ColibriTargetSampleDto sampleDto,
        BatchCorrectionResultDto batchCorrectionResultDto)
    {
        return new ColibriTargetSampleDto(GetSampleDtoFromBatchCorrectionResult(sampleDto.TargetSampleDto, batchCorrectionResultDto), sampleDto.BandpassCorrected);
    }    
    
    public static TargetSampleDto GetSampleDtoFromBatchCorrectionResult(this TargetSampleDto sampleDto,
        BatchCorrectionResultDto batchCorrectionResultDto)
    {
        // Replaces the concentrations and only batch_amount within the formulation; the with
        // expression keeps every other formulation member.
        return new TargetSampleDto(sampleDto)
        {
            conc = batchCorrectionResultDto.concentration,
            formulation = sampleDto.formulation with { batch_amount = batchCorrectionResultDto.batch_amount }
        };
    }

    public static ColibriTargetSampleDto GetTargetSampleDto(this ColibriTargetSampleDto targetSampleDto,
        PredictedSampleDto predictedSampleDto)
    {
        // A with expression on the wrapper keeps its other members, including the bandpass state.
        return targetSampleDto with { TargetSampleDto = GetTargetSampleDto(targetSampleDto.TargetSampleDto, predictedSampleDto) };
    }

    public static TargetSampleDto GetTargetSampleDto(this TargetSampleDto targetSampleDto,
        PredictedSampleDto predictedSampleDto)
    {
        // Takes concentrations, pig and pigs from the prediction, puts dosage into the formulation
        // and thickness into the config, and leaves all other formulation and config members as
        // they were.
        return new TargetSampleDto(targetSampleDto)
        {
            conc = predictedSampleDto.conc,
            formulation = targetSampleDto.formulation with { dosage = predictedSampleDto.dosage },
            pig = predictedSampleDto.pig,
            pigs = predictedSampleDto.pigs,
            config = targetSampleDto.config with
            {
                thickness = predictedSampleDto.thickness
            }
        };
    }

    /// <summary>
    /// Sums concentrations over the first pigs entries of pig, skipping binder pigments. Each entry
    /// indexes both pigments and conc. For example, pig [2,0,5] with pigs 2 and pigments[0] a
    /// binder gives conc[2].
    /// </summary>
    public static double GetPigmentLoad(this PredictedSampleDto predictedSample, List<ColibriPigmentDto> pigments)
    {
        return predictedSample.pig
            .Take(predictedSample.pigs)
            .Where(i => pigments[i].PigmentDto.config.component_type != ComponentType.BINDER)
            .Sum(i => predictedSample.conc[i]);
    }
    
    public static ColibriTargetSampleDto GetTargetSampleDto(this ColibriTargetSampleDto targetSampleDto,
        PredictedRecipe predictedRecipe)
    {
        return new ColibriTargetSampleDto(GetTargetSampleDto(targetSampleDto.TargetSampleDto, predictedRecipe), targetSampleDto.BandpassCorrected);
    }    
    
    public static TargetSampleDto GetTargetSampleDto(this TargetSampleDto targetSampleDto,
        PredictedRecipe predictedRecipe)
    {
        // Only conc changes. It is filled in the order of the recipe's Ingredients list, so that
        // list's order sets the positions in conc.
        return new TargetSampleDto(targetSampleDto)
        {
            conc = predictedRecipe.Ingredients.Select(i => i.Concentration).ToArray()
        };
    }
}
