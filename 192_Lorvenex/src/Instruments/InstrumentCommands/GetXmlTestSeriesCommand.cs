/*
 * Reads a test series together with its samples and converts it to a MeasureSeries. The series is
 * paired with the standard it was measured against and with the instrument's catalog number and
 * serial number.
 */
using System;
using Lorvenex.Conversion.Spectro2Guide;
using Lorvenex.Data;

namespace Lorvenex.Instruments.InstrumentCommands
{
    [InstrumentCommand(-1, RequiredProductLines = "Spectro2Guide")]
    public class GetXmlTestSeriesCommand : Spectro2GuideCompositeCommand
    {
        public GetXmlTestSeriesCommand( Spectro2GuideInstrument instrument )
            : base( instrument, "GetXmlTestSeries" )
        { }

        public MeasureSeries Run(Guid seriesId)
        {
            var tspectroTestSeries = Spectro2GuideInstrument.GetTestSeries(seriesId);

            TSpectroGuideStandard standard;
            // For an absolute standard, no extra request is made: a new TSpectroGuideStandard gets
            // only its settings, taken from the series' absoluteStandard field. Otherwise the
            // stored standard named by the header's StandardGuid is fetched.
            if(Data.Spectro2GuideStructureHelper.HasAbsolutStandard(tspectroTestSeries.Item1.header))
            {
                standard = new TSpectroGuideStandard();
                standard.settings = tspectroTestSeries.Item1.absoluteStandard;
            }
            else
            {
                standard = Spectro2GuideInstrument.GetStandard(tspectroTestSeries.Item1.header.StandardGuid);
            }
            return Spectro2GuideCommandConverter.ToMeasureSeries(standard, tspectroTestSeries, Spectro2GuideInstrument.InstrumentEntry.InstrumentInfo.CatalogNumber, Spectro2GuideInstrument.InstrumentEntry.InstrumentInfo.SerialNumber);
        }
    }
}
