/*
 * Base for parsing replies from the spectrometer. It decodes the whole buffer as ASCII, skips the
 * 5-byte header and reads the parameter type. Subclass constructors run after this and continue
 * reading from Offset.
 */
using TelbeTro.Interfaces;
using TelbeTro.Services;
using System.Text;

namespace TelbeTro
{
    /// <summary>
    /// Base class for messages from spectrometer to host.
    /// </summary>
    internal abstract class M3ApBaseParameter : IMsgParameter
    {
        protected int Offset;

        /// <param name="parameterAndChecksumBytes">Whole message, starting with the 5 byte header.</param>
        protected M3ApBaseParameter(byte[] parameterAndChecksumBytes)
        {
            Offset = 5;
            Bytes = parameterAndChecksumBytes;
            Ascii = Encoding.ASCII.GetString(Bytes);

            // If FromId returns null for the type text, construction throws, so subclasses never
            // see a null ParamType.
            var paramTypeString = M3ApCommandParser.LiteralItem(Ascii, ref Offset);
            ParamType = M3ApParameterType.FromId(paramTypeString);
            if (ParamType == null) throw new InvalidOperationException($"Unknown ParameterType '{paramTypeString}.");

        }

        public M3ApParameterType ParamType { get; }

        protected byte[] Bytes { get; }

        protected string Ascii { get; }
    }
}
