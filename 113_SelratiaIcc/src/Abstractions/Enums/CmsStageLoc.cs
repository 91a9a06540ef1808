namespace Selratia.Icc.Abstractions.Enums;

/// <summary>
/// Where a stage is inserted into a pipeline; 0 and 1 as in Little CMS.
/// </summary>
public enum CmsStageLoc
{
    AtBegin = 0,
    AtEnd = 1,
}
