/*
 * Exposes the read-only results of one measurement over a COM dual interface: status,
 * temperatures, light and dark spectrometer data, gloss, and raw and processed anode voltages.
 * Late-bound callers reach members by these DispIds, so the numbers must stay stable.
 */
using System;
using System.Runtime.InteropServices;
using Lorvenex.Data.Communication;

namespace Lorvenex.Data.COM
{
    [ComVisible(true), Guid("3DB1E460-12AF-4124-B5CC-E2FECBB2D244"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ISpectro2GuideMeasureData
    {
        [DispId(1)]
        int Status { get; } 
 
        [DispId(2)]
        IReadOnlyFloatArrayList TemperatureSpectro { get; }
 
        [DispId(3)]
        float Temperature4 { get; }

        [DispId(4)]
        IReadOnlyFloatArray2DList SpectrometerDataLight { get; }

        [DispId(5)]
        IReadOnlyFloatArray2DList SpectrometerDataDark { get; }

        [DispId(6)]
        float Gloss { get; } 

        [DispId(7)]
        IReadOnlyFloatArrayList AnodeVoltage { get; } 

        [DispId(8)]
        IReadOnlyFloatArrayList AnodeVoltageRaw { get; } 
    }
}
