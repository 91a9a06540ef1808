/*
 * Declares COM dual interfaces for the Spectro2Guide instrument. The instrument extends
 * IInstrument with a call that performs a measurement and returns its data. The factory builds an
 * instrument from an instrument manager and an instrument entry.
 */
using System;
using Lorvenex.Data;
using Lorvenex.Data.COM;
using Lorvenex.Data.Communication;
using System.Runtime.InteropServices;

namespace Lorvenex.Instruments.COM
{
    [ComVisible(true)]
    [Guid("6A83D878-F9CD-415A-B64A-8139B83386C0")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ISpectro2GuideInstrument : IInstrument
    {
        [DispId(1000)]
        Spectro2GuideMeasureData PerformMeasure();
    }

    [ComVisible(true)]
    [Guid("EB575DBF-9D98-4967-BA7D-FC962FFBDA39")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ISpectro2GuideInstrumentFactory
    {
        [DispId(1)]
        ISpectro2GuideInstrument CreateInstrument(InstrumentManager manager, InstrumentEntry entry);
    }
}
