/*
 * Ties one instrument type to the shared base driver. MasterInstrumentType feeds both the base
 * constructor call and the DriverMasterInstrumentType override, so the two always report the same
 * type.
 */
using Selratia.Framework.DependencyInjection;
using Selratia.Permissions;
using Selratia.Spectrometer.Abstractions.Constants;
using AlraLioCi7xxxBase;

namespace AlraLioCi7810
{
    /// <summary>
    /// Driver of the AlraLio Ci7810, driven through Ci7810.dll.
    /// </summary>
    public class AlraLioCi7810SpectroDriver : AlraLioCi7xxxDllDriver
    {
        public static readonly InstrumentType MasterInstrumentType = InstrumentType.AlraLioCi7810;

        protected override InstrumentType DriverMasterInstrumentType => MasterInstrumentType;

        /// <summary>
        /// The type initializer sets MasterInstrumentType before any instance constructor runs, so
        /// the base call always receives a value that is already set.
        /// </summary>
        public AlraLioCi7810SpectroDriver(IObjectFactory objectFactory)
            : base(objectFactory, MasterInstrumentType, "Ci7810", Permission.AlralioCi7810)
        {
        }

        public static string DisplayName => MasterInstrumentType.DisplayName;
    }
}
