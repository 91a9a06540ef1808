/*
 * Parses a board-access reply, keeping the single string item after the parameter type as
 * Response.
 */
using TelbeTro.Services;

namespace TelbeTro
{
    internal class M3DaBoardAccessM3ApParameter : M3ApBaseParameter
    {
        public M3DaBoardAccessM3ApParameter(byte[] bytes) : base(bytes)
        {
            Response = M3ApCommandParser.StringItem(Ascii, ref Offset);
        }

        public string Response { get; }
    }
}
