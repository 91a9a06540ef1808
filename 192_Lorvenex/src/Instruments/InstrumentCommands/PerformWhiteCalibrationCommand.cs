/*
 * Triggers a white calibration through the XML execute path. Run returns nothing, and the returned
 * DataValueString is handed to ThrowResultNOK.
 */
using Lorvenex.Data;

namespace Lorvenex.Instruments.InstrumentCommands
{
    [InstrumentCommand(-1, RequiredProductLines="Spectro2Guide")]
    internal class PerformWhiteCalibrationCommand : InstrumentXmlExecuteCommand<DataValueString>
    {
        public PerformWhiteCalibrationCommand(Instrument instrument) : base(instrument, 29, "PerformWhiteCalibration")
        { }

        public void Run()
        {
            DoRun();
        }

        protected override void HandleResult(DataValueString result)
        {
            ThrowResultNOK(result);
        }
    }
}
