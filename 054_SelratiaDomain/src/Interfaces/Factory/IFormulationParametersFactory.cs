/*
 * Declares how the sample's FormulationParameters blob is built: empty, from an
 * IReadOnlyFormulationParameters, from an ICommonColorantSetPreview, or from every setting passed
 * explicitly; the type is written with its full namespace throughout.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob;

namespace Selratia.Domain.Interfaces.Factory
{
    public interface IFormulationParametersFactory : IEntityFactoryBase<Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob.FormulationParameters>
    {
        Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob.FormulationParameters CreateEmpty();
        Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob.FormulationParameters Create(IReadOnlyFormulationParameters formulationParameters);
        Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob.FormulationParameters Create(ICommonColorantSetPreview colorantSet);
        /// <summary>
        /// Arguments come in groups: formulation type, weight mode, optional weight and volume;
        /// master batch dosage, production and carrier with pigment load limit and existing batch
        /// amount; batch correction mode; viscosity with its unit; ink display, binder name, shot
        /// rounding, volume and fraction, tint strength and substrate factor; batch addition limit,
        /// delta E and type with correction flags; thickness definition, min/max fix mode, can size
        /// and keeping pigment load during correction.
        /// </summary>
        Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob.FormulationParameters Create(
            FORMULATION_TYPE? formulationType,
            WeightMode weightMode,
            double? weight,
            double? volume,

            double? masterBatchDosage,
            double? masterBatchProduction,
            string masterBatchCarrier,
            double? pigmentLoadLimit,
            double? existingBatchAmount,

            BatchCorrectionModeTypeSafe batchCalculationMode,

            double? viscosity,
            ViscosityUnitObject viscosityUnit,

            INK_DISPLAY_TYPE? inkDisplayType,
            string inkTechnicalBinderName,
            double shotRounding,
            double shotVolume,
            double shotFraction,
            bool useTintStrength,
            double? substrateFactor,
                                                         
            double batchAdditionLimit,
            bool showPercentage,
            int maxAddPigmentsInCorrection,
            double batchAdditionDeltaE,
            Selratia.Domain.Constants.BATCH_ADDITION_TYPE batchAdditionType,
            bool batchCorrAllowLeftovers,
            bool fixFormulationConcentration,
            ThicknessDefinition thicknessDefinition,
            bool useThicknessDefinition,
            MinMaxFixMode.MinMaxFixModeEnum minMaxFixModeEnum,
            double canSize,
            bool keepPigmentLoadDuringCorrection);
    }
}
