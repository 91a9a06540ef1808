namespace Selratia.Icc.Abstractions.Enums;

/// <summary>
/// ICC profile (device) classes, valued as in Little CMS.
/// </summary>
public enum CmsProfileClassSignature
{
    AbstractClass = 0x61627374, // 'abst'
}
