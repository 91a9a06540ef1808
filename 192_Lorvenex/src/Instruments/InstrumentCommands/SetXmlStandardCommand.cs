using Lorvenex.Conversion.Spectro2Guide;
using Lorvenex.Data;
using Lorvenex.Data.Model;

namespace Lorvenex.Instruments.InstrumentCommands
{
    /// <summary>
    /// Command to set a standard on a Spectro2 Guide from a standard xml.
    /// </summary>
    public class SetXmlStandardCommand : Spectro2GuideCompositeCommand
    {
        public SetXmlStandardCommand(Spectro2GuideInstrument instrument)
            : base(instrument, "SetXmlStandard") { }

        /// <summary>
        /// Run the command with the specified standard.
        /// </summary>
        /// <param name="standard">The standard.</param>
        public void Run(Standard standard)
        {
            // The model standard is first narrowed to the default individual form for the default
            // device families, then converted to the device structure before it is sent.
            Instrument.GetCommand<SetStandardCommand>().Run(
                Spectro2GuideCommandConverter.ToDeviceStandard(
                    StandardFascade.GetDefaultIndividualFascade(
                        standard, DeviceFamily.DefaultFamilies)));
        }
    }
}
