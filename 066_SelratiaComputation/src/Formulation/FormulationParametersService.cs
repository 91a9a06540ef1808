/*
 * Prepares formulation parameters and formulation concentrations for correction work. Parameter
 * changes are made on a serialization round-trip copy, leaving the caller's object as it was.
 * ScaleFormulationConcentrations instead rescales a sample's solid recipe concentrations in place,
 * matching the amount stored in the parameters.
 */
using System;
using Selratia.Domain.Abstractions.Constants;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob;
using Selratia.Domain.DomainMethods.SampleAggregate;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Services;

namespace Selratia.Computation.Formulation;

public class FormulationParametersService : IFormulationParametersService
{
    private const double Tolerance = 1e-07;

    private readonly ISerializationService serializationService;

    private readonly IColibriLoggerSingleton log;

    public FormulationParametersService(
        ISerializationService serializationService,
        IColibriLoggerSingleton log)
    {
        this.serializationService = serializationService;
        this.log = log;
    }

    /// <summary>
    /// Slower but guaranteed to be an exact copy and is therefore recommended
    /// if changes may not affect the original object
    /// </summary>
    public FormulationParameters ExactCopySlow(FormulationParameters formulationParameters)
    {
        var serialized = serializationService.Serialize(formulationParameters, SerializationContext.BlobDeblob);
        return serializationService.Deserialize<FormulationParameters>(serialized, SerializationContext.BlobDeblob);
    }

    public FormulationParameters GetFormulationParamsForCorrection(
        bool inputIsSolids,
        MANUAL_RECIPE_CALC_MODE mode,
        FormulationParameters formulationParameters)
    {
        // Work on a copy so the mode switch below never touches the caller's parameters.
        var paras = ExactCopySlow(formulationParameters);
        // Scientific engine corrections keep their configured mode and get the copy unchanged.
        if (paras.GetBatchCorrectionModeOrDefault().IsScientificEngineCorrection())
        {
            return paras;
        }

        // The batch-correction check reads the original object, which holds the same values as the
        // freshly made copy.
        if (mode == MANUAL_RECIPE_CALC_MODE.CORRECTION && formulationParameters.IsABatchCorrection())
        {
            if (inputIsSolids)
            {
                paras.BatchCalculationMode = BatchCorrectionMode.PigmentAndBinderAllowed;
                log.Debug("Switched the BatchCalculationMode for the manual correction to 'PigmentAndBinderAllowed' because the input is given in solids.");
            }
            else
            {
                paras.BatchCalculationMode = BatchCorrectionMode.BatchAbsoluteWithBinder;
                log.Debug("Switched the BatchCalculationMode for the manual correction to 'BatchAbsoluteWithBinder'. because the input is given in absolute values.");
            }
        }

        return paras;
    }

    public void ScaleFormulationConcentrations(FormulationParameters formulationParameters, Sample sampleRow = null)
    {
        // Without a sample there is nothing to rescale, so the call is a no-op.
        if (sampleRow is null)
        {
            return;
        }

        double factor;
        var weightMode = formulationParameters.GetWeightMode();
        var weight = sampleRow.GetAmount(weightMode, AmountTypeEnum.Formulation);
        // A sample weight near zero would make the division blow up, so the factor falls back to 1
        // and concentrations stay as they are.
        if (Math.Abs(weight) < Tolerance)
        {
            factor = 1;
        }
        else
        {
            // The factor maps the sample's weight onto the parameters' amount: a parameter amount
            // of 200 against a sample weight of 100 gives factor 2.
            factor = FormulationParameters.GetAmount(formulationParameters) / weight;
        }

        foreach (var solidRecipe in sampleRow.SolidRecipes)
        {
            // Both concentration fields are scaled by the same factor, in place on each solid
            // recipe of the sample.
            solidRecipe.FormulationConcentration = solidRecipe.FormulationConcentration * factor;
            solidRecipe.FormulationConcentration1 = solidRecipe.FormulationConcentration1 * factor;
        }
    }
}
