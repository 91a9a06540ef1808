/*
 * Sends a request with no parameter bytes (null) and returns the reply bytes as received, without
 * parsing them.
 */
using Lorvenex.Data;
using Lorvenex.Internal;

namespace Lorvenex.Instruments.InstrumentCommands
{
    [InstrumentCommand(-1, RequiredProductLines = "Spectro2Guide")]
    internal class OnlineMeasureCommand : InstrumentBinaryCommand<byte[]>
    {
        public OnlineMeasureCommand(Instrument instrument)
            : base(instrument, 402, "OnlineMeasureCommand")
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
