using JH.CommBase;

namespace AlraLio530;

public partial class AlraLio530SpectroDriver
{
    /// <summary>
    /// Opens the line to the instrument and checks that it is attached and switched on (CTS).
    /// The commands call this first while IsInitialized is false; a line already open is closed
    /// first.
    /// </summary>
    private void InitInstrument()
    {
        port?.Dispose();
        port = new ComPort();

        CheckConnected();
        IsInitialized = true;
    }
}
