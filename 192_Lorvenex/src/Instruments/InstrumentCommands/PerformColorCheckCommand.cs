/*
 * Triggers a color check through the XML execute path. Run returns nothing, so the only outcome is
 * what ThrowResultNOK does with the returned DataValueString.
 */
using Lorvenex.Data;

namespace Lorvenex.Instruments.InstrumentCommands
{
    [InstrumentCommand(-1, RequiredProductLines="Spectro2Guide")]
    internal class PerformColorCheckCommand : InstrumentXmlExecuteCommand<DataValueString>
    {
        public PerformColorCheckCommand(Instrument instrument) : base(instrument, 30, "PerformColorCheck")
        { }

        public void Run()
        {
            DoRun( );
        }

        protected override void HandleResult(DataValueString result)
        {
            ThrowResultNOK( result );
        }
    }
}
