/*
 * Parses a diagnostic reply into an M3ApInstrumentStatus, reading in this order: a shutdown time
 * derived from an elapsed tick count, elapsed minutes, lamp hours, sample port and a reserved
 * integer.
 */
using TelbeTro.Services;
using TelbeTro.Tuples;
using System.Text;

namespace TelbeTro
{
    internal class DiagnosticDataM3ApParameter : M3ApBaseParameter
    {
        public DiagnosticDataM3ApParameter(byte[] bytes) : base(bytes)
        {
            var elapsedValue = M3ApCommandParser.LongItem(Ascii, ref Offset);

            var elapsedTimeValue = TimeSpan.FromTicks(elapsedValue);
            // The shutdown time is the current UTC clock minus the elapsed ticks, so the result
            // depends on when parsing runs.
            var shutdownTime = DateTime.UtcNow - elapsedTimeValue;
            shutdownTime = DateTime.SpecifyKind(shutdownTime, DateTimeKind.Utc);
            var elapsedMinutes = M3ApCommandParser.LongItem(Ascii, ref Offset);
            var lampHours = M3ApCommandParser.IntegerItem(Ascii, ref Offset);
            var samplePort = M3ApCommandParser.IntegerItem(Ascii, ref Offset);
            var reserved = M3ApCommandParser.IntegerItem(Ascii, ref Offset);

            Status = new M3ApInstrumentStatus(shutdownTime, (int)elapsedMinutes, lampHours, samplePort, reserved);
        }

        public M3ApInstrumentStatus Status { get; }
    }
}
