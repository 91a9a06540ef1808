/*
 * Sends a request with no parameter bytes (null) and passes the reply back as raw bytes without
 * interpreting it.
 */
using Lorvenex.Data;
using Lorvenex.Internal;

namespace Lorvenex.Instruments.InstrumentCommands
{
    [InstrumentCommand(-1, RequiredProductLines = "Spectro2Guide")]
    internal class OnlineEndCommand : InstrumentBinaryCommand<byte[]>
    {
        public OnlineEndCommand(Instrument instrument)
            : base(instrument, 401, "OnlineEnd")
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
