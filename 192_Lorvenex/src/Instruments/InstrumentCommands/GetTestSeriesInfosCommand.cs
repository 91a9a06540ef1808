/*
 * Lists test series headers. Run sends no parameter bytes, and GetResult splits the reply into
 * consecutive TSpectroGuideTestSeriesHeader structures with ManyFromBinary.
 */
using Lorvenex.Data;
using Lorvenex.Internal;
using System.Linq;

namespace Lorvenex.Instruments.InstrumentCommands
{
    [InstrumentCommand(-1, RequiredProductLines = "Spectro2Guide")]
    internal class GetTestSeriesInfosCommand : InstrumentBinaryCommand<TSpectroGuideTestSeriesHeader[]>
    {
        public GetTestSeriesInfosCommand(Instrument instrument)
            : base(instrument, 516, "GetTestSeriesInfos")
        { }

        public TSpectroGuideTestSeriesHeader[] Run()
        {
            return DoRunWithReturn(null);
        }

        protected override TSpectroGuideTestSeriesHeader[] GetResult(byte[] result)
        {
            // ToArray materializes the headers, so parsing finishes before the array is returned.
            return StructuresOperations.ManyFromBinary<TSpectroGuideTestSeriesHeader>(result).ToArray();
        }
    }
}
