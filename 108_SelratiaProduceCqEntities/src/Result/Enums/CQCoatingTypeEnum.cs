/*
 * Coating types with Undefined = 0 as the default; Thin, Balanced and Thick follow Uncoated
 * implicitly as 3, 4 and 5.
 */
#region Using Directives

using System.ComponentModel.DataAnnotations;
using System.Runtime.CompilerServices;
using Selratia.CustomProperties.Abstractions;

#endregion

namespace Selratia.Produce.Cq.Entities.Result.Enums
{
    public enum CQCoatingTypeEnum
    {
        Undefined = 0,
        Coated = 1,
        Uncoated = 2,
        Thin, Balanced, Thick // values the Cq exchange mappers convert
    }
}
