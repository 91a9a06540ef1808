/*
 * Turns FormulationParameters into a compressed blob string in the two formats the load handler
 * reads. CreateBlobV1 builds a FormulationParametersDS through CreateDataset and compresses the
 * dataset, pairing with CreateFormulationParametersFromBlobV1. CreateBlobV2 serializes the object
 * into the compressor's stream, pairing with CreateFormulationParametersFromBlobV2. Neither method
 * holds state between calls; each builds its output from the object it is given.
 */
using Selratia.Domain.Abstractions.Constants;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob;
using Selratia.Domain.Interfaces.Services;
using Selratia.Specify.Domain.Models.SampleAggregate;

namespace Selratia.Persistence.Common.Handlers.FormulationParametersHandler
{
    public class SaveFormulationParametersHandler
    {
        private readonly IStreamCompressor streamCompressor;
        private readonly ISerializationService serializationService;

        public SaveFormulationParametersHandler(IStreamCompressor streamCompressor, ISerializationService serializationService)
        {
            this.streamCompressor = streamCompressor;
            this.serializationService = serializationService;
        }

        public string CreateBlobV1(FormulationParameters formulationParameters)
        {
            var ds = CreateDataset(formulationParameters);
            return streamCompressor.Compress(ds);
        }

        /// <summary>
        /// Exactly one FormulationParameter row is added, which is the row 0 that the loader reads
        /// back, plus one Units row for each unit.
        /// </summary>
        public FormulationParametersDS CreateDataset(FormulationParameters formulationParameters)
        {
            var ds = new FormulationParametersDS();

            // The row cannot hold nulls, so nullable values are flattened with ?? default(...):
            // numbers become 0, enums their 0 member, IsViscosityOn false, and WeightModeEnum
            // becomes Undefined. For example, a null Weight is written as 0.0 and loads back as 0.
            // AddFormulationParameterRow takes its values by position, so this order must match
            // the typed dataset's column order; ShotRounding comes before ShotVolume and
            // ShotFraction here, while the loader reads them by name.
            ds.FormulationParameter.AddFormulationParameterRow((int)(formulationParameters.FormulationType ?? default(Domain.Constants.FORMULATION_TYPE)), formulationParameters.Weight ?? default(double),
                formulationParameters.Volume ?? default(double), formulationParameters.MasterBatchDosage ?? default(double), formulationParameters.MasterBatchProduction ?? default(double),
                formulationParameters.PigmentLoadLimit ?? default(double), formulationParameters.MasterBatchCarrier, formulationParameters.IsPhr, formulationParameters.IsBinderAndWhiteCombined,
                formulationParameters.ExistingBatchAmount ?? default(double), (int)(formulationParameters.BatchCalculationMode ?? default(BatchCorrectionMode)),
                formulationParameters.Viscosity ?? default(double), (int)(formulationParameters.ViscosityUnit ?? default(VISCOSITY_UNIT)), formulationParameters.IsViscosityOn ?? default(bool),
                (int)(formulationParameters.InkDisplayType ?? default(INK_DISPLAY_TYPE)), formulationParameters.InkTechnicalBinderName, formulationParameters.InkTechnicalBinderConc ?? default(double),
                formulationParameters.ShotRounding, formulationParameters.ShotVolume, formulationParameters.ShotFraction, formulationParameters.UseTintStrength, formulationParameters.SubstrateFactor ?? default(double),
                formulationParameters.BatchAdditionLimit, formulationParameters.ShowPercentage, formulationParameters.MaxAddPigmentsInCorrection, formulationParameters.BatchAdditionDeltaE,
                (int)formulationParameters.BatchAdditionType, formulationParameters.BatchCorrAllowLeftovers, formulationParameters.FixFormulationConcentration,
                formulationParameters.ThicknessDefinitionOid, formulationParameters.ThicknessDefinitionId, formulationParameters.ThicknessDefinitionName, formulationParameters.ThicknessDefinitionInfo,
                formulationParameters.ThicknessDefinitionAbsoluteThickness, (int)formulationParameters.ThicknessDefinitionUnitEnum, (int)formulationParameters.ThicknessDefinitionPrintProcessEnum, (int)formulationParameters.ThicknessDefinitionModeEnum,
                formulationParameters.ThicknessDefinitionColorantSetOid, formulationParameters.UseThicknessDefinition, (int)formulationParameters.MinMaxFixModeEnum, formulationParameters.CanSize, formulationParameters.ExternalOriginalData,
                formulationParameters.ThicknessDefinitionRelativeThickness,
                (int)(formulationParameters.WeightModeEnum ?? Domain.Constants.WeightMode.Undefined.Enum), formulationParameters.GetKeepPigmentLoadDuringCorrection());

            foreach (var units in formulationParameters.Units)
            {
                // Rows are added in list order. IngredientType null becomes -2, each null fraction
                // becomes 1.0 and each null ShowIfZero flag becomes false.
                ds.Units.AddUnitsRow(units.IngredientType ?? -2, units.UseDefault, units.UnitType, units.UnitFactor, units.Prefix1, units.Fraction1 ?? 1.0,
                    units.Suffix1, units.ShowIfZero1 ?? false, units.Prefix2, units.Fraction2 ?? 1.0, units.Suffix2, units.ShowIfZero2 ?? false, units.Prefix3, units.Fraction3 ?? 1.0,
                    units.Suffix3, units.ShowIfZero3 ?? false, units.DecimalsOfLastUnit, units.RoundOff, units.RoundingType);
            }

            return ds;
        }

        /// <summary>
        /// Compress supplies a stream to this callback, and the object is serialized into it using
        /// the same BlobDeblob context that the V2 loader deserializes with.
        /// </summary>
        public string CreateBlobV2(FormulationParameters formulationParameters)
        {
            return streamCompressor.Compress(stream => serializationService.Serialize(formulationParameters, stream, SerializationContext.BlobDeblob));
        }
    }
}
