/*
 * Runs a measurement. The caller's Spectro2GuideMeasureParam serializes itself with ToBytes, and
 * the reply bytes are wrapped in a new Spectro2GuideMeasureData.
 */
using Lorvenex.Data;
using Lorvenex.Internal;

namespace Lorvenex.Instruments.InstrumentCommands
{
    [InstrumentCommand(-1, RequiredProductLines="Spectro2Guide")]
    internal class PerformMeasureCommand : InstrumentBinaryCommand<Spectro2GuideMeasureData>
    {
        public PerformMeasureCommand( Instrument instrument )
            : base( instrument, 246, "PerformMeasureCommand" )
        { }

        public Spectro2GuideMeasureData Run( Spectro2GuideMeasureParam param )
        {
            // Run has no null guard, so a null param fails at ToBytes with NullReferenceException.
            byte[] paramData = param.ToBytes();
            return DoRunWithReturn( paramData );
        }

        protected override Spectro2GuideMeasureData GetResult( byte[] result )
        {
            return new Spectro2GuideMeasureData(result);
        }
    }
}
