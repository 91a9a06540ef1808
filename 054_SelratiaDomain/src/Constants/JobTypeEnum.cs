namespace Selratia.Domain.Constants;

/// <summary>
/// Job Type Tells what kind of Sequence should be used to produce the result for the sequence.
/// </summary>
public enum JobTypeEnum
{
    /// <summary>
    /// Undefined is -1, so the default value 0 is SingleMultiColor, not undefined.
    /// </summary>
    Undefined = -1,

    /// <summary>
    /// Single Sequence with one print measurement a white and a black ground print
    /// </summary>
    SingleMultiColor = 0,

    /// <summary>
    /// Single Sequence with one print measurement and fulltone color correction
    /// the fulltone color correction mostly stored in the substrate
    /// </summary>
    SingleMultiColorWithCorrection = 1,

    /// <summary>
    /// Line print base job with measurements in the order cyan, magenta, yellow and black. One spot correction for the substrate is also required.
    /// </summary>
    CmykAndSpot = 2,

    /// <summary>
    /// Line print base job with measurements in the order cyan, magenta, yellow and black. One spot correction for the substrate is also required.
    /// </summary>
    CmykAndSpotWithCorrection = 3,
    /// <summary>
    /// MultiAngle 4 keeps its place in the numbering.
    /// </summary>
    MultiAngle = 4,

    /// <summary>
    /// Multiple Sequences without correction and no standard
    /// </summary>
    Industrial = 5,

    /// <summary>
    /// Multiple sequences where all sequences are tied together and with one correction color and one end result color. Uses also a standard 
    /// </summary>
    IndustrialWithCorrection = 6,
    ArtificialSingleMultiColor,
    Spectral,
    ArtificialCmyk,
    Cmyk,
    PrintControlCorrectable,
    Spectralphotometer,
    Densitometer,
    ColorAndMatting,
    ColorQualityPrint,
    ColorQualityCmykSubstrate,
    ColorQualityGravure,
    ColorAndMattingFlop,
    AirFuelMixture,
    JobTypeCount,
    SingleColorimetricColorCorrection, MultipleColorimetricColorCorrectionWithFixedStandard,
    SingleColormatchColorCorrection, MultipleColormatchColorCorrectionWithFixedStandard,
    SingleColorimetricColorControl, MultipleColorimetricColorControl, MultidensityColorControl, JOB_SINGLE,
    JOB_COLOR_TV, JOB_CMYK_DENSITY, JOB_CMYK_COLORIMETRIC, JOB_CMYK_COLORIMETRIC_DENSITY_4C, J_2_INDUSTRIAL,
    J_2_WOOD_INDUSTRIAL, Single, Multi, SingleColor, SingleColorWithCorrection, CmykWithCorrection,
    PrintProductions, CmykOpv, Smartmatch, SmartmatchUndertone, CanMatch, ScannerColorQuality,
    Unknown,
    Qc, ColormatchTemplate,
}
