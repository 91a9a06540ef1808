/*
 * Queries an active state from the instrument and turns the reply into a bool, choosing how to
 * read the reply by its length.
 */
using Lorvenex.Data;
using Lorvenex.Internal;
using System;

namespace Lorvenex.Instruments.InstrumentCommands
{
    [InstrumentCommand(-1, RequiredProductLines = "Spectro2Guide")]
    internal class OnlineIsActiveCommand : InstrumentBinaryCommand<bool>
    {
        public OnlineIsActiveCommand(Instrument instrument)
            : base(instrument, 406, "OnlineIsActive")
        { }

        public bool Run()
        {
            return DoRunWithReturn(null);
        }

        protected override bool GetResult(byte[] result)
        {
            // A 4-byte reply is read as a UInt32 and is true when nonzero. An 8-byte reply is
            // judged by byte 4 alone, so {0,0,0,0,1,0,0,0} gives true. Any other length, including
            // empty, gives false.
            switch (result.Length)
            {
                case 4:
                    return StructuresOperations.FromBinary<UInt32>(result, this) != 0;
                case 8:
                    return result[4] != 0;
            }

            return false;
        }
    }
}
