/*
 * Parses a remote mode reply by reading one integer code and mapping it to a remote mode type.
 */
using TelbeTro.Services;
using System.Text;

namespace TelbeTro
{
    internal class RemoteModeM3ApParameter : M3ApBaseParameter
    {
        public RemoteModeM3ApParameter(byte[] bytes) : base(bytes)
        {
            var code = M3ApCommandParser.IntegerItem(Ascii, ref Offset);
            RemoteMode = M3ApRemoteModeType.FromId(code);
        }

        public M3ApRemoteModeType RemoteMode { get; }
    }
}
