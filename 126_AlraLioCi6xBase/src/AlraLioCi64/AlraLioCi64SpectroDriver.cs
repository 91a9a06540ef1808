/*
 * Binds the shared Ci6x DLL driver to the Ci64 instrument. The constructor hands the base class
 * the Ci64 instrument type, the library name "Ci64" and the AlralioCi64NonUv permission. The
 * static members give callers that type and its display name without needing an instance.
 */
using Selratia.Framework.DependencyInjection;
using Selratia.Permissions;
using Selratia.Spectrometer.Abstractions.Constants;
using AlraLioCi6xBase;

namespace AlraLioCi64
{
    /// <summary>
    /// Driver of the AlraLio Ci64+Ten, driven through Ci64.dll.
    /// </summary>
    public class AlraLioCi64SpectroDriver : AlraLioCi6xDllDriver
    {
        public static readonly InstrumentType MasterInstrumentType = InstrumentType.AlraLioCi64;

        protected override InstrumentType DriverMasterInstrumentType => MasterInstrumentType;

        public AlraLioCi64SpectroDriver(IObjectFactory objectFactory)
            : base(objectFactory, MasterInstrumentType, "Ci64", Permission.AlralioCi64NonUv)
        {
        }

        public static string DisplayName => MasterInstrumentType.DisplayName;
    }
}
