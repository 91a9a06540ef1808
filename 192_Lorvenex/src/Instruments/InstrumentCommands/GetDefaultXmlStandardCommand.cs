/*
 * Converts the instrument's default standard into a Data.Standard. Run passes the result of
 * GetDefaultStandard, along with the instrument's catalog number and serial number, to
 * Spectro2GuideCommandConverter.ToStandard.
 */
namespace Lorvenex.Instruments.InstrumentCommands
{
    [InstrumentCommand(-1, RequiredProductLines = "Spectro2Guide")]
    public class GetDefaultXmlStandardCommand : Spectro2GuideCompositeCommand
    {
        public GetDefaultXmlStandardCommand( Spectro2GuideInstrument instrument )
            : base( instrument, "GetDefaultXmlStandard" )
        { }

        public Data.Standard Run()
        {
            return Conversion.Spectro2Guide.Spectro2GuideCommandConverter.ToStandard( Spectro2GuideInstrument.GetDefaultStandard(), Spectro2GuideInstrument.InstrumentEntry.InstrumentInfo.CatalogNumber, Spectro2GuideInstrument.InstrumentEntry.InstrumentInfo.SerialNumber );
        }
    }
}
