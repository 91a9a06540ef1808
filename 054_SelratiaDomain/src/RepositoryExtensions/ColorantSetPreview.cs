/*
 * Holds a read-only snapshot of a colorant set's display and formulation settings. The repository
 * extension's preview factory fills it once through the constructor, and it answers the preview
 * interface from those copied values. Most getters return stored values directly. The rest turn
 * nullable raw values into typed wrapper objects on each call, falling back to defaults when a
 * value is missing. Fallbacks chain across values: the amount type depends on the industry, the
 * calibration input type on the ink display type, and optical contact on the sub-industry. Only
 * Oid, Name and the OptDatGraVolMode can change after construction.
 */
using System;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Specify.Domain.Models.SampleAggregate;

namespace Selratia.Domain.RepositoryExtensions;

internal class ColorantSetPreview : IColorantSetPreview
{
    /// <summary>
    /// Copies every argument into its property or field without checks, so nulls stay null until
    /// the OrDefault accessors resolve them. The argument order must match the positional call in
    /// CreateColorantSetPreview, where several adjacent parameters share a type and a swap would
    /// compile silently.
    /// </summary>
    public ColorantSetPreview(
        Guid oid,
        string name,
        string? memo,
        string? info,
        Guid? industryOid,
        Guid? subIndustryOid,
        Guid? folderOid,
        double? defaultThickness,
        THICKNESS_UNIT? defaultThicknessUnit,
        THICKNESS_UNIT? usDefaultThicknessUnit,
        double? minThickness,
        double? maxThickness,
        double? thicknessStep,
        string? abbreviation,
        string? solventName,
        string? technicalBinderName,
        INK_DISPLAY_TYPE? defaultInkDisplayType,
        bool hasViscosity,
        double? defaultViscosity,
        VISCOSITY_UNIT? defaultViscosityUnit,
        FormulationTypeSafe formulationType,
        OptDatGraVolMode optDatGraVolMode,
        InkCalibrationSampleInputTypeEnum? inkInputType,
        bool workWithDefaultBlack,
        bool workWithDefaultWhite,
        DateTime? creationDate,
        DateTime? modificationDate,
        bool? opticalContact
    )
    {
        Name = name;
        Memo = memo;
        Info = info;
        IndustryOid = industryOid;
        SubIndustryOid = subIndustryOid;
        FolderOid = folderOid;
        DefaultThickness = defaultThickness;
        Oid = oid;
        this.defaultThicknessUnit = defaultThicknessUnit;
        this.usDefaultThicknessUnit = usDefaultThicknessUnit;
        MinThickness = minThickness;
        MaxThickness = maxThickness;
        ThicknessStep = thicknessStep;
        Abbreviation = abbreviation;
        SolventName = solventName;
        TechnicalBinderName = technicalBinderName;
        DefaultInkDisplayType = defaultInkDisplayType;
        DefaultViscosity = defaultViscosity;
        DefaultViscosityUnit = defaultViscosityUnit;
        FormulationType = formulationType;
        OptDatGraVolMode = optDatGraVolMode;
        InkInputType = inkInputType;
        WorkWithDefaultBlack = workWithDefaultBlack;
        WorkWithDefaultWhite = workWithDefaultWhite;
        CreationDate = creationDate;
        ModificationDate = modificationDate;
        OpticalContact = opticalContact;
        HasViscosity = hasViscosity;
    }

    public Guid Oid { get; set; }

    public string Name { get; set; }

    public string? Memo { get; }

    public string? Info { get; }

    public Guid? IndustryOid { get; }

    public Guid? SubIndustryOid { get; }

    public Guid? FolderOid { get; }

    public double? DefaultThickness { get; }

    /// <summary>
    /// Kept as the raw nullable enum; callers see it only through DefaultThicknessUnitClass, which
    /// converts it on every read.
    /// </summary>
    private readonly THICKNESS_UNIT? defaultThicknessUnit;

    public double? MinThickness { get; }

    public double? MaxThickness { get; }

    public double? ThicknessStep { get; }

    public bool HasViscosity { get; }

    public double? DefaultViscosity { get; }

    public VISCOSITY_UNIT? DefaultViscosityUnit { get; }

    public string? Abbreviation { get; }

    public string? SolventName { get; }

    public string? TechnicalBinderName { get; }

    public DateTime? CreationDate { get; }

    public DateTime? ModificationDate { get; }

    public INK_DISPLAY_TYPE? DefaultInkDisplayType { get; }

    public FormulationTypeSafe FormulationType { get; }

    /// <summary>
    /// Unlike the other settings, this one can change after construction, through SetOptDatMode.
    /// </summary>
    public OptDatGraVolMode OptDatGraVolMode { get; private set; }

    public string? GetSolventName()
    {
        return SolventName;
    }

    public string? GetTechnicalBinderName()
    {
        return TechnicalBinderName;
    }

    public double? GetDefaultThickness()
    {
        return DefaultThickness;
    }

    public double? GetMinThickness()
    {
        return MinThickness;
    }

    public double? GetMaxThickness()
    {
        return MaxThickness;
    }

    public double? GetThicknessStep()
    {
        return ThicknessStep;
    }

    private readonly THICKNESS_UNIT? usDefaultThicknessUnit;

    /// <summary>
    /// Converts at each access, so a null unit yields whatever default
    /// ThicknessUnit.FromEnumOrDefault supplies rather than null; the US unit below follows the
    /// same rule.
    /// </summary>
    public ThicknessUnit DefaultThicknessUnitClass => ThicknessUnit.FromEnumOrDefault(defaultThicknessUnit);

    public ThicknessUnit UsDefaultThicknessUnitClass => ThicknessUnit.FromEnumOrDefault(usDefaultThicknessUnit);

    public INK_DISPLAY_TYPE? GetInkDisplayType()
    {
        return DefaultInkDisplayType;
    }

    public double? GetDefaultViscosity()
    {
        return DefaultViscosity;
    }

    public bool GetHasViscosity()
    {
        return HasViscosity;
    }

    public bool GetHasSolvent()
    {
        return false;
    }

    public ViscosityUnitObject GetDefaultViscosityUnit()
    {
        return ViscosityUnitObject.FromEnumOrDefault(DefaultViscosityUnit);
    }

    /// <summary>
    /// Implemented explicitly, so it is reachable only through an ICommonColorantSetPreview
    /// reference, not through the class type.
    /// </summary>
    InkDisplayTypeSafe ICommonColorantSetPreview.GetInkDisplayTypeOrDefault()
    {
        return InkDisplayTypeSafe.FromEnumOrDefault(GetInkDisplayType());
    }

    public FormulationTypeSafe GetFormulationTypeOrDefault()
    {
        return FormulationType;
    }

    /// <summary>
    /// Any industry that is not an ink industry gets Formulation whatever the display type is. For
    /// ink industries, a missing display type becomes the enum's default value before it is mapped
    /// to an amount type.
    /// </summary>
    public AmountType GetAmountType()
    {
        if (!GetIndustryOrDefault().IsInkIndustry)
        {
            return AmountType.Formulation;
        }

        return AmountType.GetAmountTypeFromInkDisplayType(GetInkDisplayType().GetValueOrDefault());
    }

    /// <summary>
    /// IndustryOid may be null; what a null or unknown Guid maps to is left to
    /// IndustryTypeSafe.FromGuid.
    /// </summary>
    public IndustryTypeSafe GetIndustryOrDefault()
    {
        return IndustryTypeSafe.FromGuid(IndustryOid);
    }

    public SubIndustryTypeSafe GetSubIndustryOrDefault()
    {
        return SubIndustryTypeSafe.FromGuid(SubIndustryOid);
    }

    public OptDatGraVolMode GetOptDatMode()
    {
        return OptDatGraVolMode;
    }

    public void SetOptDatMode(OptDatGraVolMode newOptDatMode)
    {
        OptDatGraVolMode = newOptDatMode;
    }

    public InkCalibrationSampleInputTypeEnum? InkInputType { get; }

    /// <summary>
    /// An explicitly stored input type wins. Otherwise the type is derived from the ink display
    /// type, so two previews with the same display type and no stored input type resolve the same
    /// way.
    /// </summary>
    public InkCalibrationSampleInputType GetInkCalibrationSampleInputTypeOrDefault()
    {
        if (InkInputType.HasValue)
        {
            return InkCalibrationSampleInputType.FromEnumOrDefault(InkInputType.Value);
        }

        return InkCalibrationSampleInputType.FromInkDisplayTypeOrDefault(InkDisplayTypeSafe.FromEnumOrDefault(GetInkDisplayType()));
    }

    public bool WorkWithDefaultBlack { get; }

    public bool IsWorkingWithDefaultBlack()
    {
        return WorkWithDefaultBlack;
    }

    public bool WorkWithDefaultWhite { get; }

    public bool IsWorkingWithDefaultWhite()
    {
        return WorkWithDefaultWhite;
    }

    public bool? OpticalContact { get; }

    public bool HasOpticalContact()
    {
        // A stored true or false overrides the sub-industry. Only a null OpticalContact falls back
        // to the sub-industry's default; for example, null with a sub-industry whose
        // HasOpticalContact is true returns true.
        return OpticalContact ?? GetSubIndustryOrDefault().HasOpticalContact;
    }
}
