/*
 * Registers the Spectro2Guide family with the instrument factory so it can build
 * Spectro2GuideInstrument objects. It also defines the event data that carries a decoded sample
 * with the instrument's measurement events.
 */
using System;
using System.Runtime.InteropServices;
using Lorvenex.Data;
using Lorvenex.Instruments.Hardware;

namespace Lorvenex.Instruments
{
    public class Spectro2GuideInstrumentModule : InstrumentModule
    {
        public override void RegisterInstruments(InstrumentFactory factory)
        {
            // Maps the Spectro2Guide family to a lambda that hands the manager and entry straight
            // to the instrument constructor.
            factory.RegisterInstrumentConstructor(FamilyTypes.Spectro2Guide,
                (m, e) => new Spectro2GuideInstrument(m, e));

            // The returned sizes are discarded. These calls matter only because Marshal.SizeOf
            // throws for a type it cannot marshal, so a layout error surfaces at registration
            // rather than at the first binary transfer.
            Marshal.SizeOf(typeof(TSpectroGuideStandardHeader));
            Marshal.SizeOf(typeof(TSpectroGuideSpectrumOptions));
            Marshal.SizeOf(typeof(TSpectroGuideMeasurement31));
            Marshal.SizeOf(typeof(TSpectroGuideStandardSettings));
            Marshal.SizeOf(typeof(TSpectroGuideMeasurement31));
            Marshal.SizeOf(typeof(TSpectroGuideSpectrumOptions31));
            Marshal.SizeOf(typeof(TSpectroGuideSpectrumOptions43));
            Marshal.SizeOf(typeof(TSpectroGuideStandard));
            Marshal.SizeOf(typeof(TSpectroGuideColorValues));
            Marshal.SizeOf(typeof(TSpectroGuideColorStatistics));
            Marshal.SizeOf(typeof(TSpectroGuideSampleHeader));
            Marshal.SizeOf(typeof(TSpectroGuideSample));
            Marshal.SizeOf(typeof(TSpectroGuideTestSeriesHeader));
            Marshal.SizeOf(typeof(TSpectroGuideTestSeries));
        }
    }

    /// <summary>
    /// Payload for MeasureEndReached and ZoneNameChanged, holding the sample decoded from the
    /// event's result bytes.
    /// </summary>
    public class Spectro2GuideMeasureValueEventArgs : EventArgs
    {
        public Spectro2GuideMeasureValueEventArgs(TSpectroGuideSample sample)
        {
            Sample = sample;
        }

        public TSpectroGuideSample Sample { get; }
    }
}
