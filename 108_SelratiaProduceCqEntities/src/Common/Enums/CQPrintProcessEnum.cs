/*
 * Print processes with Unknown = 0 as the default; TONER and PLASTISOL follow UvCured implicitly
 * as 6 and 7.
 */
#region Using Directives

using Selratia.CustomProperties.Abstractions;

#endregion

namespace Selratia.Produce.Cq.Entities.Common.Enums
{
    public enum CQPrintProcessEnum
    {
        Unknown = 0,
        Offset = 1,
        Gravure = 2,
        Flexo = 3,
        Screen = 4,
        UvCured = 5,
        TONER, PLASTISOL // values the Cq exchange mappers convert
    }
}
