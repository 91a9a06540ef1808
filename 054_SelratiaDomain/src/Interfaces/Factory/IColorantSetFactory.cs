/*
 * Builds colorant sets by copying a read-only view, as a blank instance, or as an empty set built
 * from explicit settings or from a preview object. Unlike most factories beside it, it does not
 * extend the shared entity factory base.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Specify.Domain.Models.SampleAggregate;

namespace Selratia.Domain.Interfaces.Factory
{
	public interface IColorantSetFactory
	{
        /// <summary>
        /// Takes the read-only interface and returns a mutable ColorantSet.
        /// </summary>
        ColorantSet Copy(IReadOnlyColorantSet colorantSet);

		/// <summary>
		/// Optional arguments after hasViscosity default to null or 0.0; defaultViscosityUnit
		/// defaults to mPas, not null. Thickness values are in millimetres, so user units must be
		/// converted before the call.
		/// </summary>
		ColorantSet CreateEmpty(string name, FormulationTypeSafe formulationType, SubIndustryTypeSafe subIndustry, System.Guid folderOid, double defaultThicknessInMillimeter, THICKNESS_UNIT defaultThicknessUnit, bool workWithDefaultBlack, bool workWithDefaultWhite, bool hasSolvent, bool hasTechnicalBinder, bool hasViscosity, INK_DISPLAY_TYPE? inkDisplayType = null, string solventName = null, string technicalBinderName = null, double topcoatThickness = 0.0, double defaultTiter = 0.0, VISCOSITY_UNIT? defaultViscosityUnit = VISCOSITY_UNIT.mPas, string info = null, string memo = null, bool? isOpaque = null, bool? isTransparent = null, int? translationCode = null, int? sortOrder = null, string abbreviation = null, double? minThicknessInMillimeter = null, double? maxThicknessInMillimeter = null, double? thicknessStepSizeInMillimeter = null, OptDatGraVolMode optDatGraVolMode = null, THICKNESS_UNIT? usDefaultThicknessUnit = null, double? defaultViscosityInUserUnits = null, InkCalibrationSampleInputTypeEnum? inkInputType = null);
        /// <summary>
        /// Takes a preview object in place of the other overload's name, sub-industry, folder and
        /// default thickness. Its optional list is shorter and has no viscosity unit, solvent or
        /// binder names, or thickness range.
        /// </summary>
        ColorantSet CreateEmpty(IColorantSetPreview colorantSetPreview, FormulationTypeSafe formulationType, bool workWithDefaultBlack, bool workWithDefaultWhite, bool hasSolvent, bool hasTechnicalBinder, bool hasViscosity, double topCoatThickness = 0.0, double defaultTiter = 0.0, bool? isOpaque = null, bool? isTransparent = null, int? translationCode = null, int? sortOrder = null, OptDatGraVolMode optDatGraVolMode = null, THICKNESS_UNIT? usDefaultThicknessUnit = null, InkCalibrationSampleInputTypeEnum? inkInputType = null);
		/// <summary>
		/// Needs no arguments and returns a blank instance.
		/// </summary>
		ColorantSet CreateColorantSet();
	}
}
