namespace Selratia.Icc.Abstractions.Dtos;

/// <summary>
/// Handle of a Little CMS pipeline stage (curves, matrix or colour lookup table). It does not free the native object; the Lcms free calls do.
/// </summary>
public class CmsStage
{
    public CmsStage(nuint handle)
    {
        Stage = handle;
    }

    public nuint Stage { get; }
}
