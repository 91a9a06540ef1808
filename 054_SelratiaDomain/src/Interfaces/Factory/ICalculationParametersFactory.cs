/*
 * Declares how calculation parameter entities are built: blank, copied from a read-only view, or
 * assembled from each individual setting. Implementations also take on the shared entity factory
 * base contract for this type.
 */
using System.Collections.Generic;

using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.JobAggregate.CalculationParametersBlob;
using Selratia.Specify.Infrastructure.Persistence.Entities.Enums;

namespace Selratia.Domain.Interfaces.Factory
{
	/// <summary>
	/// Extends the generic entity factory contract for CalculationParameters, so an implementation
	/// can be used wherever that base is expected.
	/// </summary>
	public interface ICalculationParametersFactory : IEntityFactoryBase<CalculationParameters>
	{
		CalculationParameters CreateEmpty();
		/// <summary>
		/// Takes the read-only interface, so a new mutable entity can be built from any object that
		/// exposes these values, without handing over a writable one.
		/// </summary>
		CalculationParameters Create(IReadOnlyCalculationParameters calculationParameters);

        /// <summary>
        /// All values are positional, and many neighbouring parameters share a type in long runs of
        /// bool, int and double. Swapping two of them still compiles, so named arguments at call
        /// sites guard against silent mix-ups. The sub-templates, lights and the other
        /// sub-parameter objects are passed as read-only interfaces rather than entities.
        /// </summary>
        CalculationParameters Create(ScientificEngineModel scientificEngineModel, bool volumetric, int numberOfRecipes, int noDigitsColorimetry, int noDigitsConcentration, int noDigitsThickness, DELTA_TYPE deltaType, double limit, double borderLineLimit, double k1, double k2, double k3, bool showMetamerism1, bool showMetamerism2, bool showMetamerism3, bool showFlopIndex, int noDigitsFormulation, bool showFormulationCost, bool showAbsoluteCost, bool disableContrastOptimization, RENDER_CORRECTION_TYPE renderCorrectionType, double defaultInstrumentCorrection, double defaultInstrumentOffset, bool showSolids, bool showIngredientCost, bool showIngredientConcentration, bool showIngredientBinderConc, double maxDeltaE, int noDigitsSpectra, string geometry, bool limitsFromStandard, bool thicknessFromStandard, bool offsetsFromStandard, bool hideOffsetsFromResult, bool showProductCode, bool showIngredientCostAbsolute, bool showNormalizedAbsoluteCost, bool showIngredientCostNormalizedAbsolute, double maxMi1, double maxMi2, double contrastLowerLimit, double contrastUpperLimit, bool showFormulationInUnits, bool showFormulationWithoutUnits, bool showSpecialLchDeltaValues, CoatingTypeEnum coatingTypeEnum, double targetContrast, IReadOnlyCollection<IReadOnlySubTemplate> subTemplates, IReadOnlyCollection<IReadOnlyLight> lights, IReadOnlySortWeight sortWeight, IReadOnlyLeftoverTemplate leftoverTemplate, string filterStatus, bool relativeMode, IReadOnlySubstrateAbsorbencyParameters substrateAbsorbencyParameters, IReadOnlyInkCalibratedSubstrateParameters inkCalibratedSubstrateParameters);
	}
}
