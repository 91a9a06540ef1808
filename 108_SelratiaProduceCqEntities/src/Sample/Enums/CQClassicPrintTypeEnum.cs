/*
 * Print types numbered in tens from 10 to 50; Screenprint through Tint then count on from
 * SpotColor as 51 to 57.
 */
#region Using Directives

using Selratia.CustomProperties.Abstractions;

#endregion

namespace Selratia.Produce.Cq.Entities.Sample.Enums
{
    public enum CQClassicPrintTypeEnum
    {
        Undefined = 0,
        Cyan = 10,
        Magenta = 20,
        Yellow = 30,
        Black = 40,
        SpotColor = 50,
        Screenprint, Offsetprint, Gravure, Substrate, Ink, // values the Cq exchange mappers convert
        Solid,
        Tint,
    }
}
