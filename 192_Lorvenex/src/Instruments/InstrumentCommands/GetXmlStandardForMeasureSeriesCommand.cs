/*
 * Finds the standard that belongs to a measure series and converts it to a Data.Standard. The
 * series header decides where the standard comes from: the series itself, or a stored standard
 * that the header references.
 */
using System;
using System.Linq;
using Lorvenex.Conversion.Spectro2Guide;
using Lorvenex.Data;

namespace Lorvenex.Instruments.InstrumentCommands
{
    [InstrumentCommand(-1, RequiredProductLines = "Spectro2Guide")]
    public class GetXmlStandardForMeasureSeriesCommand : Spectro2GuideCompositeCommand
    {
        public GetXmlStandardForMeasureSeriesCommand( Spectro2GuideInstrument instrument )
            : base( instrument, "GetXmlStandardForMeasureSeries" )
        { }

        public Standard Run( Guid seriesId )
        {
            var headers = Spectro2GuideInstrument.GetTestSeriesInfos();
            // First throws InvalidOperationException when no header has seriesId, so an unknown
            // series fails before any standard is requested.
            var header = headers.First( t => t.Guid == seriesId );

            // With an absolute standard, the series id is passed on. Otherwise the header's
            // StandardGuid selects the stored standard.
            if( Spectro2GuideStructureHelper.HasAbsolutStandard(header))
            {
                var tspectrostandard = Spectro2GuideInstrument.GetStandardForMeasureSeries( seriesId );

                return Spectro2GuideCommandConverter.ToStandard( tspectrostandard, Spectro2GuideInstrument.InstrumentEntry.InstrumentInfo.CatalogNumber, Spectro2GuideInstrument.InstrumentEntry.InstrumentInfo.SerialNumber );
            }
            else
            {
                var tspectrostandard = Spectro2GuideInstrument.GetStandard( header.StandardGuid);

                return Spectro2GuideCommandConverter.ToStandard( tspectrostandard, Spectro2GuideInstrument.InstrumentEntry.InstrumentInfo.CatalogNumber, Spectro2GuideInstrument.InstrumentEntry.InstrumentInfo.SerialNumber );
            }

        }
    }
}
