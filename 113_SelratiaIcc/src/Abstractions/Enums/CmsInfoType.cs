namespace Selratia.Icc.Abstractions.Enums;

/// <summary>
/// Which text CmsGetProfileInfo reads from a profile; valued as in Little CMS.
/// </summary>
public enum CmsInfoType
{
    Description = 0,
    Manufacturer = 1,
    Model = 2,
    Copyright = 3,
}
