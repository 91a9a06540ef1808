/*
 * Parses a set-clock reply, keeping the next 8 characters as a raw time string with no conversion.
 */
using TelbeTro.Services;

namespace TelbeTro
{
    internal class SetClockM3ApParameter : M3ApBaseParameter
    {
        public SetClockM3ApParameter(byte[] bytes) : base(bytes)
        {
            Time = M3ApCommandParser.StringItemWithKnownLength(Ascii, 8, ref Offset);
        }

        public string Time { get; }
    }
}
