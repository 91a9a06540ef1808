using System.ComponentModel.DataAnnotations;

namespace Selratia.Compute.Abstractions.Enums;

/// <summary>
///     Intended colordepth based on the density approximation of profiling targets
///     The color depth can be (-1 = none, 0 = auto, 1,3,9,25,200, ... 200 is largest supported depth)
/// </summary>
public enum ColorDepthEnum
{
    /// <summary>
    /// NONE is -1 and AUTO is 0, so default(ColorDepthEnum) is AUTO.
    /// </summary>
    [Display(Name = nameof(NONE))] NONE = -1,
    [Display(Name = nameof(AUTO))] AUTO = 0,
    /// <summary>
    /// Depth members carry their numeric depth as the value.
    /// </summary>
    [Display(Name = nameof(_1))] _1 = 1,
    [Display(Name = nameof(_3))] _3 = 3,
    [Display(Name = nameof(_9))] _9 = 9,
    [Display(Name = nameof(_25))] _25 = 25,
    [Display(Name = nameof(_200))] _200 = 200,
    c2Deg,
}
