/*
 * Binds the shared Ci6x DLL driver to the Ci62 instrument. The constructor hands the base class
 * the Ci62 instrument type, the library name "Ci62" and the AlralioCi62 permission. The static
 * members give callers that type and its display name without needing an instance.
 */
using Selratia.Framework.DependencyInjection;
using Selratia.Permissions;
using Selratia.Spectrometer.Abstractions.Constants;
using AlraLioCi6xBase;

namespace AlraLioCi62
{
    /// <summary>
    /// Driver of the AlraLio Ci62+Ten, driven through Ci62.dll.
    /// </summary>
    public class AlraLioCi62SpectroDriver : AlraLioCi6xDllDriver
    {
        public static readonly InstrumentType MasterInstrumentType = InstrumentType.AlraLioCi62;

        protected override InstrumentType DriverMasterInstrumentType => MasterInstrumentType;

        public AlraLioCi62SpectroDriver(IObjectFactory objectFactory)
            : base(objectFactory, MasterInstrumentType, "Ci62", Permission.AlralioCi62)
        {
        }

        public static string DisplayName => MasterInstrumentType.DisplayName;
    }
}
