namespace Selratia.Icc.Abstractions.Dtos;

/// <summary>
/// Handle of a Little CMS pipeline (a chain of stages). It does not free the native object; the Lcms free calls do.
/// </summary>
public class CmsPipeline
{
    public CmsPipeline(nuint handle)
    {
        Pipeline = handle;
    }

    public nuint Pipeline { get; }
}
