/*
 * Port-neutral handshake choices, which each wrapper maps onto its library's own enum.
 */
namespace Selratia.Spectrometer.Private.SpectroSerialPort.Interfaces;

public enum Handshake
{
    None = 0,
    Dtr = 1,
    DtrRts = 2,
    DtrRtsXOn = 3,
    DtrXOn = 4,
    Rts = 5,
    RtsXOn = 6,
    XOn = 7,
}
