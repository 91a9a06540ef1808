/*
 * Defines the byte-sized measure mode and the kinds of test series.
 */
using Lorvenex.Data.Annotations;

namespace Lorvenex.Data
{
    public enum TSpectroGuideMeasureMode : byte
    {
        eMM_Absolute,
        eMM_Difference,
        eMM_PassFail
    }

    public enum TTestSeriesType
    {
        Difference,
        Organizer,
        Absolute,
        Opacity
    }
}
