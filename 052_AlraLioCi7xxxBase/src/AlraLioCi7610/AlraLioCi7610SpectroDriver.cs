/*
 * Ties one instrument type to the shared base driver. MasterInstrumentType feeds both the base
 * constructor call and the DriverMasterInstrumentType override, so the two always report the same
 * type.
 */
using Selratia.Framework.DependencyInjection;
using Selratia.Permissions;
using Selratia.Spectrometer.Abstractions.Constants;
using AlraLioCi7xxxBase;

namespace AlraLioCi7610
{
    /// <summary>
    /// Driver of the AlraLio Ci7610, driven through Ci7610.dll.
    /// </summary>
    public class AlraLioCi7610SpectroDriver : AlraLioCi7xxxDllDriver
    {
        public static readonly InstrumentType MasterInstrumentType = InstrumentType.AlraLioCi7610;

        protected override InstrumentType DriverMasterInstrumentType => MasterInstrumentType;

        /// <summary>
        /// The type initializer sets MasterInstrumentType before any instance constructor runs, so
        /// the base call always receives a value that is already set.
        /// </summary>
        public AlraLioCi7610SpectroDriver(IObjectFactory objectFactory)
            : base(objectFactory, MasterInstrumentType, "Ci7610", Permission.AlralioCi7610)
        {
        }

        public static string DisplayName => MasterInstrumentType.DisplayName;
    }
}
