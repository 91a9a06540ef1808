using System.Runtime.InteropServices;
using Lorvenex.Data.Annotations;

namespace Lorvenex.Data
{
    /// <summary>
    /// Sequential layout with packing 4 keeps the field order and size fixed for native exchange;
    /// do not reorder fields.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = TSpectroGuideCounts.Pack)]
    public struct TSpectroGuideDateTime
    {
        public ushort year;
        public ushort month;
        public ushort day;
        public ushort hour;
        public ushort minute;
        public ushort second;
        /// <summary>
        /// Signed, because UTC offsets can be negative.
        /// </summary>
        public short utfHour;	/* The UTC Time Offset Hour      */
        public short utfMinute;	/* The UTC Time Offset Minute    */
    };
}
