/*
 * Sample kinds numbered implicitly from 0, so any insertion shifts every later value.
 */
namespace Selratia.Library.Backend.Abstractions.Enums;

public enum SampleTypeEnum
{
    Unspecified,
    Backing,
    CatalogShade,    
    Standard,
    Target,
    Predicted,
    Real,
    Calibration,
    Calibration_Backing,
    Produced,    
    Temporary,
    JobLimitHolder,
    StandardTemplate,
    Whitebase,
    /// <summary>
    /// Continues the numbering after Whitebase, 13, so COLOR is 14.
    /// </summary>
    COLOR, COMPLEXCOLOR, GLOSS, HAZE, DOI, COLORRANGE, IMAGE, FILE, GLONEAR, GLODISTINCT, PATTERN, SLS, DOIMEASURED, STANDARDPATTERN,
}
