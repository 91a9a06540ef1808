/*
 * Port-neutral stop-bit choices; only the System.IO.Ports wrapper passes None through.
 */
namespace Selratia.Spectrometer.Private.SpectroSerialPort.Interfaces;

public enum StopBits
{
    One = 0,
    Two = 1,
    One5 = 2,
    None = 3,
}
