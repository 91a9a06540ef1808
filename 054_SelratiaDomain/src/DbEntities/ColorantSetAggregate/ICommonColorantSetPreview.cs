using System;
using Selratia.Domain.Constants;
using Selratia.Specify.Domain.Models.SampleAggregate;

namespace Selratia.Domain.DbEntities.ColorantSetAggregate
{
    /// <summary>
    /// Interface common with Colibri ColorantSet and UniJet ColorantSet.
    /// Expose the most used properties.
    /// </summary>
    public interface ICommonColorantSetPreview : IHasDefaultThicknessUnit, IHasDefaultUsThicknessUnit
    {
        /// <summary>
        /// Oid and Name are settable so a preview can be renamed or reassigned.
        /// </summary>
        Guid Oid { get; set; }

        string Name { get; set; }

        string Memo { get; }

        string Info { get; }

        /// <summary>
        /// Optional; use the OrDefault methods below when a value is always needed.
        /// </summary>
        Guid? IndustryOid { get; }
        Guid? SubIndustryOid { get; }

        Guid? FolderOid { get; }

        /// <summary>
        /// Get methods mirror the preview properties so both colorant set kinds share one contract.
        /// </summary>
        string GetSolventName();
        string GetTechnicalBinderName();

        double? GetDefaultThickness();
        double? GetMinThickness();
        double? GetMaxThickness();
        double? GetThicknessStep();

        /// <summary>
        /// Description coming from the Web API.
        /// </summary>
        string Abbreviation { get; }

        /// <summary>
        /// Null when no display type is set; GetInkDisplayTypeOrDefault returns a value in all
        /// cases.
        /// </summary>
        INK_DISPLAY_TYPE? GetInkDisplayType();

        /// <summary>
        /// The default unit of measurement for viscosity.
        /// Allows to display the default viscosity along with its unit.
        /// </summary>
        double? GetDefaultViscosity();
        /// <summary>
        /// Decides whether viscosity is used at all.
        /// </summary>
        bool GetHasViscosity();
        
        /// <summary>
        /// Proxy for <see cref="HasViscosity"/>, which was introduced later.
        /// It has the same meaning.
        /// Use <see cref="ICommonColorantSetPreview.GetHasViscosity"/> instead.
        /// </summary>
        [Obsolete("Obsolete since 20.1.0 (SIGMA-31) - we now only use the 'HasViscosity' to define if we are working with viscosity or not.")]
        bool GetHasSolvent();

        /// <summary>
        /// Unit to show beside the default viscosity.
        /// </summary>
        ViscosityUnitObject GetDefaultViscosityUnit();

        InkDisplayTypeSafe GetInkDisplayTypeOrDefault();
        IndustryTypeSafe GetIndustryOrDefault();
        SubIndustryTypeSafe GetSubIndustryOrDefault();

        /// <summary>
        /// The setter allows the mode to be switched on an existing set.
        /// </summary>
        OptDatGraVolMode GetOptDatMode();
        void SetOptDatMode(OptDatGraVolMode newOptDatMode);

        FormulationTypeSafe GetFormulationTypeOrDefault();

        /// <summary>
        /// How amounts of the set are expressed.
        /// </summary>
        AmountType GetAmountType();

        /// <summary>
        /// Falls back to a default input type when none is set.
        /// </summary>
        InkCalibrationSampleInputType GetInkCalibrationSampleInputTypeOrDefault();

        /// <summary>
        /// Whether the current <see cref="ColorantSet"/> instance defines a black colorant with the direct absorbing strength of 100% (default).
        /// <remarks>
        /// - This will also return true if no black colorant has been defined even if it actually is the same way.
        /// </remarks>
        /// </summary>
        bool IsWorkingWithDefaultBlack();

        /// <summary>
        /// Whether the current <see cref="ColorantSet"/> instance defines a white colorant with the direct absorbing strength of 100% (default).
        /// <remarks>
        /// - This will also return true if no white colorant has been defined even if it actually is the same way.
        /// </remarks>
        /// </summary>
        bool IsWorkingWithDefaultWhite();

        /// <summary>
        /// Will return <see langword="true"/> when the option "optical contact" (Opak) is active and <see langword="false"/> otherwise.
        /// </summary>
        bool HasOpticalContact();
    }
}
