/*
 * Parses a standardization reply by decoding its status integer as flags into an array of
 * measurement error statuses.
 */
using TelbeTro.Services;

namespace TelbeTro
{
    internal class StandardizationM3ApParameter : M3ApBaseParameter
    {
        public StandardizationM3ApParameter(byte[] bytes) : base(bytes)
        {
            var statusCode = M3ApCommandParser.IntegerItem(Ascii, ref Offset);
            this.Errors = M3ApMeasurementErrorStatus.FromFlags(statusCode).ToArray();
        }

        public M3ApMeasurementErrorStatus[] Errors { get; }
    }
}
