using JH.CommBase;

namespace AlraLioSP68
{
    public partial class AlraLioSP68SpectroDriver
    {
        /// <summary>
        /// Opens the line to the instrument and checks that it is attached and switched on (CTS).
        /// Calibrate, Measure, InitLocalTrigger and CheckConnection call this first while
        /// IsInitialized is false; a line already open is closed first, and a new spectral dump
        /// starts with an empty buffer.
        /// </summary>
        private void InitInstrument()
        {
            port?.Dispose();
            port = new ComPort();
            responseCount = 0;
            meas = "";

            CheckConnected();
            IsInitialized = true;
        }
    }
}
