namespace Selratia.Icc.Abstractions.Enums;

/// <summary>
/// ICC tag signatures; each value is the tag's four characters read as a big-endian number, the
/// same as Little CMS uses.
/// </summary>
public enum CmsTagSignature
{
    AToB0 = 0x41324230,                  // 'A2B0'
    AToB1 = 0x41324231,                  // 'A2B1'
    BToD2 = 0x42324432,                  // 'B2D2'
    ChromaticAdaptationTag = 0x63686164, // 'chad'
    CopyrightTag = 0x63707274,           // 'cprt'
    MediaWhitePointTag = 0x77747074,     // 'wtpt'
    ProfileDescriptionTag = 0x64657363,  // 'desc'
}
