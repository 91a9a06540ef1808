/*
 * Requests image data with no parameter bytes (null is passed to DoRunWithReturn) and returns the
 * reply bytes exactly as received, without parsing them.
 */
using Lorvenex.Data;
using Lorvenex.Internal;

namespace Lorvenex.Instruments.InstrumentCommands
{
    [InstrumentCommand(-1, RequiredProductLines = "Spectro2Guide")]
    internal class GetImageDataCommand : InstrumentBinaryCommand<byte[]>
    {
        public GetImageDataCommand(Instrument instrument)
            : base(instrument, 816, "GetImageDataCommand")
        { }

        public byte[] Run()
        {
            return DoRunWithReturn(null);
        }

        protected override byte[] GetResult(byte[] result)
        {
            return result;
        }
    }
}
