/*
 * Lets a typed ColorantSet row stand in wherever the preview interface is expected, so business
 * code reads a colorant set the same way from the DataSet as from the entity. Raw columns are
 * first wrapped into nullable values. The typed objects (thickness and viscosity units, ink
 * display type, industry, formulation type and mode) are then built from those values through
 * their FromEnumOrDefault or FromGuid factories. Several readings chain: GetAmountType and the
 * calibration input type both build on GetInkDisplayTypeOrDefault. Optical contact depends on the
 * industry first and on the sub-industry last.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Specify.Domain.Models.SampleAggregate;

namespace Selratia.Biz.Datasets {
    // Hand-kept: the colorant set row read as the ColorantSet entity reads itself
    // (ICommonColorantSetPreview); a null column gives null, a null flag false.
    public partial class ColorantSetDS {
        public partial class ColorantSetRow : ICommonColorantSetPreview {
            /// <summary>
            /// Maps the interface's Oid onto the ColorantSet_OID column in both directions, so
            /// setting Oid changes the row's key column.
            /// </summary>
            public System.Guid Oid {
                get => this.ColorantSet_OID;
                set => this.ColorantSet_OID = value;
            }

            public System.Guid? IndustryOid => this.IsIndustry_OIDNull() ? (System.Guid?)null : this.Industry_OID;

            public System.Guid? SubIndustryOid => this.IsSubIndustry_OIDNull() ? (System.Guid?)null : this.SubIndustry_OID;

            public System.Guid? FolderOid => this.IsFolder_OIDNull() ? (System.Guid?)null : this.Folder_OID;

            /// <summary>
            /// A null column passes default(THICKNESS_UNIT), the enum's zero value, rather than
            /// null, so the factory always receives a concrete unit.
            /// </summary>
            public ThicknessUnit DefaultThicknessUnitClass =>
                ThicknessUnit.FromEnumOrDefault(this.IsDefaultThicknessUnitNull() ? default : (THICKNESS_UNIT)this.DefaultThicknessUnit);

            // Inches when none is stored, as the entity does.
            public ThicknessUnit UsDefaultThicknessUnitClass =>
                ThicknessUnit.FromEnumOrDefault(this.IsUsDefaultThicknessUnitNull() ? THICKNESS_UNIT.inches : (THICKNESS_UNIT)this.UsDefaultThicknessUnit);

            public string GetSolventName() => this.IsSolventNameNull() ? null : this.SolventName;

            public string GetTechnicalBinderName() => this.IsTechnicalBinderNameNull() ? null : this.TechnicalBinderName;

            public double? GetDefaultThickness() => this.IsDefaultThicknessNull() ? (double?)null : this.DefaultThickness;

            public double? GetMinThickness() => this.IsMinThicknessNull() ? (double?)null : this.MinThickness;

            public double? GetMaxThickness() => this.IsMaxThicknessNull() ? (double?)null : this.MaxThickness;

            public double? GetThicknessStep() => this.IsThicknessStepNull() ? (double?)null : this.ThicknessStep;

            public INK_DISPLAY_TYPE? GetInkDisplayType() => this.IsDefaultInkDisplayTypeNull() ? (INK_DISPLAY_TYPE?)null : (INK_DISPLAY_TYPE)this.DefaultInkDisplayType;

            public double? GetDefaultViscosity() => this.IsDefaultViscosityNull() ? (double?)null : this.DefaultViscosity;

            /// <summary>
            /// IsNull is tested first because the typed HasViscosity getter throws on DBNull; a
            /// null column therefore reads as false.
            /// </summary>
            public bool GetHasViscosity() => !this.IsHasViscosityNull() && this.HasViscosity;

            [System.Obsolete("Obsolete since 20.1.0 (SIGMA-31) - we now only use the 'HasViscosity' to define if we are working with viscosity or not.")]
            public bool GetHasSolvent() => !this.IsHasSolventNull() && this.HasSolvent;

            /// <summary>
            /// A null column reaches FromEnumOrDefault as null, which leaves the choice of unit to
            /// that factory.
            /// </summary>
            public ViscosityUnitObject GetDefaultViscosityUnit() =>
                ViscosityUnitObject.FromEnumOrDefault(this.IsDefaultViscosityUnitNull() ? (VISCOSITY_UNIT?)null : (VISCOSITY_UNIT)this.DefaultViscosityUnit);

            public InkDisplayTypeSafe GetInkDisplayTypeOrDefault() => InkDisplayTypeSafe.FromEnumOrDefault(this.GetInkDisplayType());

            public IndustryTypeSafe GetIndustryOrDefault() => IndustryTypeSafe.FromGuid(this.IndustryOid);

            /// <summary>
            /// The mode is stored as an int and cast back to OptDatGraVolModeEnum here;
            /// SetOptDatMode below writes the same int, so the two round-trip.
            /// </summary>
            public OptDatGraVolMode GetOptDatMode() =>
                OptDatGraVolMode.FromEnumOrDefault(this.IsGravimetricVolumetricModeEnumNull() ? (OptDatGraVolMode.OptDatGraVolModeEnum?)null : (OptDatGraVolMode.OptDatGraVolModeEnum)this.GravimetricVolumetricModeEnum);

            /// <summary>
            /// Null stores the default mode.
            /// </summary>
            public void SetOptDatMode(OptDatGraVolMode newOptDatMode) =>
                this.GravimetricVolumetricModeEnum = (int)(newOptDatMode?.ModeEnum ?? OptDatGraVolMode.Default().ModeEnum);

            /// <summary>
            /// The stored int is cast to FORMULATION_TYPE; a null column passes null to the
            /// factory.
            /// </summary>
            public FormulationTypeSafe GetFormulationTypeOrDefault() =>
                FormulationTypeSafe.FromEnumOrDefault(this.IsDefaultFormulationTypeNull() ? (FORMULATION_TYPE?)null : (FORMULATION_TYPE)this.DefaultFormulationType);

            /// <summary>
            /// Formulation outside the ink industry; for inks the amount type of the ink display type.
            /// </summary>
            public AmountType GetAmountType() =>
                !this.GetIndustryOrDefault().IsInkIndustry
                    ? AmountType.Formulation
                    : AmountType.GetAmountTypeFromInkDisplayType(this.GetInkDisplayTypeOrDefault().EnumType);

            /// <summary>
            /// A stored input type wins; otherwise it follows the ink display type.
            /// </summary>
            public InkCalibrationSampleInputType GetInkCalibrationSampleInputTypeOrDefault() =>
                !this.IsInkInputTypeNull()
                    ? InkCalibrationSampleInputType.FromEnumOrDefault((InkCalibrationSampleInputTypeEnum)this.InkInputType)
                    : InkCalibrationSampleInputType.FromInkDisplayTypeOrDefault(this.GetInkDisplayTypeOrDefault());

            /// <summary>
            /// Both default-colour flags read false when unset; only a stored true turns them on.
            /// </summary>
            public bool IsWorkingWithDefaultBlack() => !this.IsWorkWithDefaultBlackNull() && this.WorkWithDefaultBlack;

            public bool IsWorkingWithDefaultWhite() => !this.IsWorkWithDefaultWhiteNull() && this.WorkWithDefaultWhite;

            /// <summary>
            /// False when the industry does not let optical contact be edited; otherwise the stored
            /// flag, or the sub-industry's setting when none is stored.
            /// </summary>
            public bool HasOpticalContact() =>
                this.GetIndustryOrDefault().IsOpticalContactEditable()
                && (!this.IsOpticalContactNull() ? this.OpticalContact : this.GetSubIndustryOrDefault().HasOpticalContact);

            /// <summary>
            /// Shortcuts over GetIndustryOrDefault, so they follow the same Industry_OID lookup as
            /// GetAmountType and HasOpticalContact; a null Industry_OID reaches FromGuid as null.
            /// </summary>
            public bool IsInkIndustry() => this.GetIndustryOrDefault().IsInkIndustry;

            public bool IsOpticalContactEditable() => this.GetIndustryOrDefault().IsOpticalContactEditable();
        }
    }
}
