/*
 * Print types numbered in tens up to SpotColor (50). The later members continue implicitly, so
 * Screenprint is 51 and Tint is 57.
 */
namespace Selratia.Domain.Constants
{
    public enum ClassicPrintTypeEnum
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
