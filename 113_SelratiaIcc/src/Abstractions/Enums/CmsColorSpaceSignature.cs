namespace Selratia.Icc.Abstractions.Enums;

/// <summary>
/// ICC colour space signatures, valued as in Little CMS.
/// </summary>
public enum CmsColorSpaceSignature
{
    LabSignature = 0x4C616220, // 'Lab '
}
