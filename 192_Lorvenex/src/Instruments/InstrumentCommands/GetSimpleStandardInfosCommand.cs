/*
 * Reduces the standard headers returned by GetStandardInfos to a list of name and guid tuples, one
 * per header, keeping the same order and count.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Lorvenex.Instruments.InstrumentCommands
{
    [InstrumentCommand(-1, RequiredProductLines = "Spectro2Guide")]
    public class GetSimpleStandardInfosCommand : Spectro2GuideCompositeCommand
    {
        public GetSimpleStandardInfosCommand(Spectro2GuideInstrument instrument)
            : base(instrument, "GetSimpleStandardInfos")
        { }

        public List<Tuple<string, Guid>> Run()
        {
            return Spectro2GuideInstrument.GetStandardInfos().Select(m => new Tuple<string, Guid>(m.Name, m.Guid)).ToList();
        }
    }
}
