/*
 * Parses a measurement reply: a status integer decoded into error flags, then up to ValuesCount
 * spectral values.
 */
using Selratia.Spectrometer.Abstractions.Constants;
using TelbeTro.Services;

namespace TelbeTro
{
    internal class PhotometricDataM3ApParameter : M3ApBaseParameter
    {
        public PhotometricDataM3ApParameter(byte[] bytes, SpectrumFormat spectrumFormat) : base(bytes)
        {
            var statusCode = M3ApCommandParser.IntegerItem(Ascii, ref Offset);
            var errors = M3ApMeasurementErrorStatus.FromFlags(statusCode);
            this.Errors = new MeasurementErrorStatusList(errors.ToArray());
            var d = new List<double>();
            // Reading stops when the input runs out, when the expected count is reached, or when a
            // value cannot be read, and whatever was read is kept. For example, with ValuesCount
            // 31 and only 29 values present, Data has 29 entries.
            while (M3ApCommandParser.HasMore(Ascii, ref Offset)
                   && d.Count < spectrumFormat.ValuesCount)
            {
                try
                {
                    var singleItem = M3ApCommandParser.SingleItem(Ascii, ref Offset);
                    d.Add(singleItem);
                }
                catch (Exception)
                {
                    //some instruments, or product setups do not have enough data, a few bytes are missing.
                    break;
                }
            }

            this.Data = d.ToArray();
        }

        public MeasurementErrorStatusList Errors { get; }

        public double[] Data { get; }
    }
}
