/*
 * Supplies a fixed display name and a fixed short name for the application, and no measurement
 * application name.
 */
using Selratia.Domain.Interfaces.Services;

namespace Selratia.DORRORO.Colibri.Services.ApplicationUtils
{
    public class EvmeriaControlApplicationHelper : IApplicationHelper
    {
        public string ApplicationName => "Evmeria Control";

        public string SimpleApplicationName => "EvmeriaControl";

        public virtual string MeasurementApplicationName => null;
    }
}
