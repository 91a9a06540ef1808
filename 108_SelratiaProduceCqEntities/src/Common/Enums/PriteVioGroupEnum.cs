/*
 * Colour groups; None = 0 is the default, and Magenta, Cyan and Special count on from White = 9 as
 * 10 to 12.
 */
#region Using Directives

using Selratia.CustomProperties.Abstractions;

#endregion

namespace Selratia.Produce.Cq.Entities.Common.Enums
{

    public enum PriteVioGroupEnum
    {
        None = 0,
        Yellow = 1,
        Orange = 2,
        Brown = 3,
        Red = 4,
        Purple = 5,
        Blue = 6,
        Green = 7,
        Black = 8,
        White = 9,
        Magenta, Cyan, Special // values the Cq exchange mappers convert
    }

}
