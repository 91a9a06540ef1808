/*
 * Reads the calibration state from the instrument as a keyed value collection and maps it into a
 * Spectro2GuideCalibrationStatusInfo. The white calibration, color check and certification parts
 * are filled separately.
 */
using Lorvenex.Data;

namespace Lorvenex.Instruments.InstrumentCommands
{
    [InstrumentCommand(-1, RequiredProductLines="Spectro2Guide")]
    internal class GetCalibrationStatusCommand : InstrumentXmlCommand<Spectro2GuideCalibrationStatusInfo, DataValueCollection>
    {
        public GetCalibrationStatusCommand(Instrument instrument)
            : base(instrument, 31, "GetCalibrationStatus")
        { }

        public Spectro2GuideCalibrationStatusInfo Run()
        {
            return DoRun();
        }

        protected override Spectro2GuideCalibrationStatusInfo HandleResultReturn(DataValueCollection items)
        {
            var info = new Spectro2GuideCalibrationStatusInfo();

            var ok = "OK";

            // A status counts as passed only when its string equals "OK" exactly (ordinal,
            // case-sensitive); other text, other casing or null gives false.
            info.White.CalibrationStatus = items.GetValueString("CalibrationStatus")== ok;
            info.Color.CalibrationStatus = items.GetValueString("ColorCheckStatus") == ok;

            // White takes the CalibrationStatus and CalibrationDate keys, while Color takes the
            // ColorCheckStatus and ColorCheckDate keys.
            info.White.CalibrationDate = items.GetValueDateTime("CalibrationDate");
            info.Color.CalibrationDate = items.GetValueDateTime("ColorCheckDate");
            info.Certification.CertificationDate = items.GetValueDateTime("CertificationDate");
            info.Certification.CertificationDaysLeft = items.GetValueInt32("CertificationDaysLeft");

            return info;
        }
    }
}
