/*
 * Fetches a standard by taking GetStandardCommand from the owning instrument, running it with
 * Guid.Empty as the id, and returning the decoded TSpectroGuideStandard unchanged. It sends no
 * request of its own.
 */
using Lorvenex.Data;
using Lorvenex.Internal;
using System;

namespace Lorvenex.Instruments.InstrumentCommands
{
    [InstrumentCommand(-1, RequiredProductLines = "Spectro2Guide")]
    internal class GetDefaultStandardCommand : InstrumentCompositeCommand
    {
        public GetDefaultStandardCommand(Instrument instrument)
            : base(instrument, "GetDefaultStandardCommand")
        { }

        public TSpectroGuideStandard Run()
        {
            var getStandardCommand = Instrument.GetCommand<GetStandardCommand>();
            var guid = Guid.Empty;
            return getStandardCommand.Run(guid);
        }
    }
}
