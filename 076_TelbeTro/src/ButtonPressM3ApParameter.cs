/*
 * Parses a button-press reply: after the base class reads the header and parameter type, it reads
 * a fixed 4-character code and maps it to a button type.
 */
using TelbeTro.Services;

namespace TelbeTro
{
    internal class ButtonPressM3ApParameter : M3ApBaseParameter
    {
        public ButtonPressM3ApParameter(byte[] bytes) : base(bytes)
        {
            var key = M3ApCommandParser.StringItemWithKnownLength(Ascii, 4, ref Offset);
            // If the four characters are not an integer, TryParse leaves code at 0, and 0 is then
            // looked up.
            int.TryParse(key, out int code);
            M3ApButton = M3ApButtonType.FromId(code);
        }

        public M3ApButtonType M3ApButton { get; }
    }
}
