using Lorvenex.Conversion.Spectro2Guide;
using Lorvenex.Data;
using System;
using Lorvenex.Data.Model;

namespace Lorvenex.Instruments.InstrumentCommands
{
    /// <summary>
    /// Command to start online measurement on a Spectro2 Guide from a standard xml.
    /// </summary>
    public class XmlOnlineStartCommand : Spectro2GuideCompositeCommand
    {
        public XmlOnlineStartCommand(Spectro2GuideInstrument instrument)
            : base(instrument, "XmlOnlineStart") { }

        /// <summary>
        /// Run the command with the specified standard xml.
        /// </summary>
        /// <param name="standard">The standard</param>
        /// <param name="measureAbsoluteCheckZones">
        /// <para>If <c>true</c>, the application converts <paramref name="standard"/> to the internal Spectro2 Guide standard structure
        /// and sets the IsMeasured and IsAbsolute properties to <c>true</c> so that during online measurement,
        /// the 5 check zones get also measured like a normal spot.</para>
        /// <para>If <c>false</c>, the values pass unaltered to the Spectro2 Guide.</para>
        /// </param>
        /// <param name="opacityMode">If <c>true</c>, the application passes the Opacity flag to the measurement options.</param>
        /// <param name="measureStandard">
        /// If <c>true</c> then this measurement is a standard measurement. 
        /// Only one standard measurement per measurement series is allowed.
        /// Throws <see cref="ArgumentOutOfRangeException"/> if <paramref name="opacityMode"/> is also <c>true</c>.
        /// </param>
        /// <exception cref="ArgumentOutOfRangeException">If measureStandard is <c>true</c> and opacityMode is <c>true</c>.</exception>
        public void Run(Standard standard, bool measureAbsoluteCheckZones, bool opacityMode, bool measureStandard = false)
        {
            // Opacity and standard measurement cannot be combined; this is checked before any
            // conversion work is done.
            if (opacityMode && measureStandard)
            {
                throw new ArgumentOutOfRangeException("Can not specify both opacity and measureStandard at the same time");
            }

            var deviceStandard = Spectro2GuideCommandConverter.ToDeviceStandard(
                    StandardFascade.GetDefaultIndividualFascade(
                        standard, DeviceFamily.DefaultFamilies));
            // The check-zone flags are forced only for non-standard measurements; a standard
            // measurement keeps the converted values unchanged.
            if (measureAbsoluteCheckZones && (measureStandard == false))
            {
                deviceStandard.settings.IsMeasured = true;
                deviceStandard.settings.IsAbsolute = true;
            }

            // measureStandard is checked last, so it would take precedence, although opacityMode
            // and measureStandard are already exclusive at this point.
            TSpectroGuideMeasureType measureType = TSpectroGuideMeasureType.Online;
            if (opacityMode)
            {
                measureType = TSpectroGuideMeasureType.OpacityOnline;
            }
            if (measureStandard)
            {
                measureType = TSpectroGuideMeasureType.StandardOnline;
            }

            var startParams = TSpectroGuideOnlineStartParams.Create();
            startParams.standard = deviceStandard;
            startParams.options.measureTyp = measureType;
            // The converted standard and the chosen measure type are sent together in one online
            // start request.
            Spectro2GuideInstrument.OnlineStart(startParams);
        }
    }
}
