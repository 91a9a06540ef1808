/*
 * Reads diagnosis counters and temperature limits from the instrument as a keyed value collection
 * and copies them into a Spectro2GuideDiagnosisData.
 */
using Lorvenex.Data;
using Lorvenex.Internal;

namespace Lorvenex.Instruments.InstrumentCommands
{
    [InstrumentCommand(-1, RequiredProductLines = "Spectro2Guide")]
    internal class GetDiagnosisDataCommand : InstrumentXmlCommand<Spectro2GuideDiagnosisData, DataValueCollection>
    {
        public GetDiagnosisDataCommand(Instrument instrument)
            : base(instrument, 46, "GetDiagnosisData")
        { }

        public Spectro2GuideDiagnosisData Run()
        {
            return DoRun();
        }

        protected override Spectro2GuideDiagnosisData HandleResultReturn(DataValueCollection items)
        {
            // The Result item is checked first, so a reply that ThrowResultNOK rejects stops
            // before any counter is read.
            ThrowResultNOK(items.GetItem<DataValueString>("Result"));

            var data = new Spectro2GuideDiagnosisData();
            // Each of the nine values is looked up by key and unwrapped with .Value. If
            // GetValueInt32 yields a nullable and a key comes back empty, .Value throws
            // InvalidOperationException rather than leaving a default in the data object.
            data.TotalNoMeasurements = items.GetValueInt32("TotalNoMeasurements").Value;
            data.CustomerNoMeasurements = items.GetValueInt32("CustomerNoMeasurements").Value;
            data.OperatingCounter = items.GetValueInt32("OperatingCounter").Value;
            data.MeasureMaxTempLimit = items.GetValueInt32("MeasureMaxTempLimit").Value;
            data.MeasureMinTempLimit = items.GetValueInt32("MeasureMinTempLimit").Value;
            data.NoCalibrations = items.GetValueInt32("NoCalibrations").Value;
            data.NoBatteryDischargeCycles = items.GetValueInt32("NoBatteryDischargeCycles").Value;
            data.BatteryMaxTempLimit = items.GetValueInt32("BatteryMaxTempLimit").Value;
            data.BatteryMinTempLimit = items.GetValueInt32("BatteryMinTempLimit").Value;

            return data;
        }
    }
}
