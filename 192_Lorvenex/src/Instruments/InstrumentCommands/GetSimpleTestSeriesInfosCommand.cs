/*
 * Reduces the test series headers returned by GetTestSeriesInfos to a list of name and guid
 * tuples, one per header, keeping the same order and count.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Lorvenex.Instruments.InstrumentCommands
{
    [InstrumentCommand(-1, RequiredProductLines = "Spectro2Guide")]
    public class GetSimpleTestSeriesInfosCommand : Spectro2GuideCompositeCommand
    {
        public GetSimpleTestSeriesInfosCommand(Spectro2GuideInstrument instrument)
            : base(instrument, "GetSimpleTestSeriesInfos")
        { }

        public List<Tuple<string, Guid>> Run()
        {
            return Spectro2GuideInstrument.GetTestSeriesInfos().Select(m => new Tuple<string, Guid>(m.Name, m.Guid)).ToList();
        }
    }
}
