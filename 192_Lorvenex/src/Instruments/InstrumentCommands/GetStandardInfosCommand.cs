/*
 * Lists standard headers. Run sends no parameter bytes, and GetResult splits the reply into
 * consecutive TSpectroGuideStandardHeader structures with ManyFromBinary.
 */
using Lorvenex.Data;
using Lorvenex.Internal;
using System.Linq;

namespace Lorvenex.Instruments.InstrumentCommands
{
    [InstrumentCommand(-1, RequiredProductLines = "Spectro2Guide")]
    internal class GetStandardInfosCommand : InstrumentBinaryCommand<TSpectroGuideStandardHeader[]>
    {
        public GetStandardInfosCommand(Instrument instrument)
            : base(instrument, 515, "GetStandardInfos")
        { }

        public TSpectroGuideStandardHeader[] Run()
        {
            return DoRunWithReturn(null);
        }

        protected override TSpectroGuideStandardHeader[] GetResult(byte[] result)
        {
            // ToArray materializes the headers, so parsing finishes before the array reaches the
            // caller.
            return StructuresOperations.ManyFromBinary<TSpectroGuideStandardHeader>(result).ToArray();
        }
    }
}
