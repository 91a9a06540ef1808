/*
 * Lists organizer headers. Run sends no parameter bytes, and GetResult splits the reply into
 * consecutive TSpectroGuideOrganizerHeader structures with ManyFromBinary.
 */
using Lorvenex.Data;
using Lorvenex.Internal;
using System.Linq;

namespace Lorvenex.Instruments.InstrumentCommands
{
    [InstrumentCommand(-1, RequiredProductLines = "Spectro2Guide")]
    internal class GetOrganizerInfosCommand : InstrumentBinaryCommand<TSpectroGuideOrganizerHeader[]>
    {
        public GetOrganizerInfosCommand(Instrument instrument)
            : base(instrument, 540, "GetOrganizerInfos")
        { }

        public TSpectroGuideOrganizerHeader[] Run()
        {
            return DoRunWithReturn(null);
        }

        protected override TSpectroGuideOrganizerHeader[] GetResult(byte[] result)
        {
            // ToArray materializes the sequence, so any deferred parsing finishes before the array
            // is returned.
            return StructuresOperations.ManyFromBinary<TSpectroGuideOrganizerHeader>(result).ToArray();
        }
    }
}
