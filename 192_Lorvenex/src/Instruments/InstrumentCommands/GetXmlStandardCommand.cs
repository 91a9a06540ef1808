/*
 * Reads a standard from the instrument and converts it to a Data.Standard that carries the
 * instrument's catalog number and serial number.
 */
using Lorvenex.Data;
using System;
using Lorvenex.Conversion.Spectro2Guide;

namespace Lorvenex.Instruments.InstrumentCommands
{
    [InstrumentCommand(-1, RequiredProductLines = "Spectro2Guide")]
    public class GetXmlStandardCommand : Spectro2GuideCompositeCommand
    {
        public GetXmlStandardCommand( Spectro2GuideInstrument instrument )
            : base( instrument, "GetXmlStandard" )
        { }

        public Standard Run(Guid standardId, bool absoluteStandard)
        {
            // absoluteStandard chooses the lookup: true sends standardId to
            // GetStandardForMeasureSeries, false sends it to GetStandard. Both results go through
            // the same ToStandard conversion.
            if(absoluteStandard)
            {
                var tspectrostandard = Spectro2GuideInstrument.GetStandardForMeasureSeries(standardId);
                return Spectro2GuideCommandConverter.ToStandard(tspectrostandard, Spectro2GuideInstrument.InstrumentEntry.InstrumentInfo.CatalogNumber, Spectro2GuideInstrument.InstrumentEntry.InstrumentInfo.SerialNumber);
            }
            var tspectrostandard2 = Spectro2GuideInstrument.GetStandard(standardId);
            return Spectro2GuideCommandConverter.ToStandard(tspectrostandard2, Spectro2GuideInstrument.InstrumentEntry.InstrumentInfo.CatalogNumber, Spectro2GuideInstrument.InstrumentEntry.InstrumentInfo.SerialNumber);
        }
    }
}
