using Microsoft.ApplicationBlocks.UIProcess;

namespace Selratia.Spectrometer.Legacy.Biz;

public static class SpectroStatePersistenceConstants
{
    /// <summary>
    /// Stores all State Constants.
    /// </summary>
    public static class StateKey
    {
        /// <summary>
        /// Stores key for spectro-current instrument-dto State Object.
        /// </summary>
        public const string SpectroCurrentInstrumentKey = "CurrentInstrument";

        /// <summary>
        /// Stores key for spectro-configuration-dataset State Object.
        /// </summary>
        public const string SpectroConfigKey = "InstrumentConfigurationDS";

        /// <summary>
        /// Stores key for spectro-state State Object.
        /// </summary>
        public const string SpectroStateKey = "SpectroState";

        /// <summary>
        /// Stores key for spectro-driver State Object.
        /// </summary>
        public const string SpectroDriverKey = "Driver";

        /// <summary>
        /// Stores key for spectrum State Object.
        /// </summary>
        public const string SpectrumKey = "Spectrum";
    }

    /// <summary>
    /// Stores all State Values.
    /// </summary>
    public enum SpectroState
    {
        /// <summary>
        /// Starts at 1, so a default 0 never matches a defined state; Configured follows as 2.
        /// </summary>
        NotConfigured = 1,
        Configured
    }
}
