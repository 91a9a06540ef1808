/*
 * Builds the FormulationParameters for recipe creation from the ink DTO and the separately
 * supplied substrate factor, viscosity, viscosity unit and existing batch amount. Every other
 * field is set to a fixed value in the initializer.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob;
using Selratia.Services.Concerns.Abstractions.DTOs.Recipe;

namespace Selratia.Services.RecipeCreation.Mappers;

public static class FormulationParametersMapper
{
    /// <summary>
    /// The nullable arguments are copied through unchanged, and a null viscosityUnit leaves
    /// ViscosityUnit null through the null-conditional access. The DTO itself is dereferenced, so
    /// passing null throws NullReferenceException.
    /// </summary>
    public static FormulationParameters MapFromDto(
        InkFormulationParametersDto formulationParametersDto,
        double? substrateFactor,
        double? viscosity,
        ViscosityUnitObject? viscosityUnit,
        double? existingBatchAmount)
    {
        // A print-ready DTO selects volume display and any other selects weight. The DTO's Weight
        // fills both MasterBatchDosage and Weight.
        return new FormulationParameters
        {
            AllowAdditionalPigmentInCorrection = false,
            BatchAdditionDeltaE = 1,
            BatchAdditionLimit = 10,
            BatchAdditionType = BATCH_ADDITION_TYPE.BY_PREDICTION,
            BatchCalculationMode = BatchCorrectionMode.NoBatchCorrection,
            BatchCorrAllowLeftovers = false,
            CanSize = 100,
            ExistingBatchAmount = existingBatchAmount,
            FixFormulationConcentration = false,
            FormulationType = FORMULATION_TYPE.RECIPE,
            InkDisplayType = formulationParametersDto.IsPrintReady ? INK_DISPLAY_TYPE.Volume : INK_DISPLAY_TYPE.Weight,
            IsViscosityOn = formulationParametersDto.IsViscosityOn,
            Viscosity = viscosity,
            ViscosityUnit = viscosityUnit?.Unit,
            ManuallyChanged = false,
            MasterBatchDosage = formulationParametersDto.Weight,
            MaxAddPigmentsInCorrection = 0,
            MinMaxFixMode = MinMaxFixMode.Absolute,
            MinMaxFixModeEnum = MinMaxFixMode.MinMaxFixModeEnum.Absolute,
            ShotFraction = 384,
            ShotRounding = 1,
            ShotVolume = 29.57,
            ShowPercentage = true,
            SubstrateFactor = substrateFactor,
            Weight = formulationParametersDto.Weight,
        };
    }
}
