/*
 * Port-neutral parity choices; each wrapper maps them, defaulting to no parity.
 */
namespace Selratia.Spectrometer.Private.SpectroSerialPort.Interfaces;

public enum Parity
{
    None = 0,
    Even = 1,
    Odd = 2,
    Mark = 3,
    Space = 4,
}
