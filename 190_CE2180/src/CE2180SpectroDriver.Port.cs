using JH.CommBase;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Exceptions;

namespace CE2180
{
    public partial class CE2180SpectroDriver
    {
        /// <summary>
        /// Opens the line to the instrument and checks that it is attached and switched on (CTS).
        /// Calibrate, Measure and CheckConnection call this first while IsInitialized is false; a
        /// line already open is closed first.
        /// </summary>
        private void InitInstrument()
        {
            port?.Dispose();
            port = new ComPort();

            if (!port.CTS())
                throw new SpectrometerNotConnectedException(TextRes.InstrumentNotConnected);

            IsInitialized = true;
        }
    }
}
