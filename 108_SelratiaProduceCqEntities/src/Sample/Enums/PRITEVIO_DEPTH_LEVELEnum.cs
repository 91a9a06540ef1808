/*
 * Depth levels whose values equal their numbers; _8BIT counts on from _200 as 201, and Speedmode
 * ends at 206.
 */
#region Using Directives

using System.ComponentModel.DataAnnotations;
using Selratia.CustomProperties.Abstractions;

#endregion

namespace Selratia.Produce.Cq.Entities.Sample.Enums
{
    public enum PRITEVIO_DEPTH_LEVELEnum
    {
        AUTO = 0,
        _1 = 1,
        _3 = 3,
        _9 = 9,
        _25 = 25,
        _200 = 200,
        _8BIT, _16BIT, CMYK, SubSampling25, SubSampling200, Speedmode // values the Cq exchange mappers convert
    }
}
