namespace Selratia.ImportExportTools.Abstractions.Dtos;

/// <summary>
/// Members have no explicit values, so each takes its position: Wildcard is 0, D8Sci 1,
/// Transmission 12. Inserting or reordering members shifts every stored number after it.
/// </summary>
public enum ImportExportGeometryType
{
    /// <summary>
    /// This project accepts all geometry types, so the value of this enum is 0.
    /// All other geometry types are enumerated sequentially from the first, beginning with 1.
    /// </summary>
    Wildcard,
    D8Sci,
    D8Sce,
    D8,
    D8SciSce,
    FortyFiveZero,
    ZeroZero,
    DZero,
    Ma3Circular,
    Ma4Circular,
    Ma5Planar,
    Ma6Planar,
    Transmission,
    Unknown,
    EightD,
}

/// <summary>
/// Undefined is 0, so a default or unset value reads as no filter definition; M0 is 1 and M3 is 7.
/// </summary>
public enum ImportExportFilterType
{
    /// <summary>
    /// 4.1 FILTER ID: Used when no filter definition is supplied in the data file
    /// </summary>
    Undefined,
    M0,
    M1,
    M2,
    M2_400,
    M2_420,
    M2_460,
    M3,
    Custom,
}

/// <summary>
/// Undefined is 0; the rest follow declaration order, so new pairs belong at the end to keep stored
/// numbers stable.
/// </summary>
public enum ImportExportIlluminantObserver
{
    Undefined,
    D65Ten,
    D50Ten,
    D55Ten,
    D75Ten,
    D65Two,
    D50Two,
    D55Two,
    D75Two,
    D65UvCutTwo,
    D65UvCutTen,
    ATwo,
    ATen,
    CTwo,
    CTen,
    F2Two,
    F2Ten,
    F7Two,
    F7Ten,
    F11Two,
    F11Ten,
    NaTwo,
    NaTen,
    Ul30Two,
    Ul30Ten,
    LedB1Ten,
    LedB1Two,
    LedB2Ten,
    LedB2Two,
    LedB3Ten,
    LedB3Two,
    LedB4Ten,
    LedB4Two,
    LedB5Ten,
    LedB5Two,
    LedBh1Ten,
    LedBh1Two,
    LedRgb1Ten,
    LedRgb1Two,
    LedV1Ten,
    LedV1Two,
    LedV2Ten,
    LedV2Two,
    HorizonTwo,
    HorizonTen,
    ETwo,
    ETen,
    DE5000Two,
    DE5000Ten,
}

public enum ImportExportSampleTechnology
{
    DiffuseScatterer,
    UncoatedPaper,
    MetalMirror,
    Transparent,
    DiffuseScattering,
    MetallicScattering,
    Offset,
    UltraViolet,
}

public enum ImportExportSampleType
{
    Unspecified,
    Backing,
    CatalogShade,
    Standard,
    Target,
    Predicted,
    Real,
    Calibration,
    CalibrationBacking,
    Produced,
    Temporary,
    JobLimitHolder,
    StandardTemplate,
    Whitebase,
    Substrate,
    Trial,
    Colorant,
}

public enum ImportExportBandpassCorrectedState
{
    Unknown,
    NotCorrected,
    Corrected
}
