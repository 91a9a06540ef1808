namespace Selratia.Icc.Abstractions.Dtos;

/// <summary>
/// Handle of a Little CMS tone curve. It does not free the native object; the Lcms free calls do.
/// </summary>
public class CmsToneCurve
{
    public CmsToneCurve(nuint handle)
    {
        ToneCurve = handle;
    }

    public nuint ToneCurve { get; }
}
