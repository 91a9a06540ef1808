/*
 * Measures one sample against a given standard. Run rejects a null standard and serializes it as
 * parameter bytes, and GetResult parses the reply as a TSpectroGuideSample.
 */
using Lorvenex.Data;
using Lorvenex.Internal;

namespace Lorvenex.Instruments.InstrumentCommands
{
    [InstrumentCommand(-1, RequiredProductLines = "Spectro2Guide")]
    internal class MeasureSampleCommand : InstrumentBinaryCommand<TSpectroGuideSample>
    {
        public MeasureSampleCommand(Instrument instrument)
            : base(instrument, 149, "MeasureSampleCommand")
        { }

        public TSpectroGuideSample Run(TSpectroGuideStandard param)
        {
            // The null check comes before ToBinary, so a null standard is rejected before any
            // serialization.
            Guard.ThrowArgumentNullException(param);
            byte[] paramData = StructuresOperations.ToBinary(param);
            return DoRunWithReturn(paramData);
        }

        protected override TSpectroGuideSample GetResult(byte[] result)
        {
            return StructuresOperations.FromBinary<TSpectroGuideSample>(result, this);
        }
    }
}
