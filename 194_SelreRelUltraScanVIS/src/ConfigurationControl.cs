using System.Data;
using Selratia.Spectrometer.Windows.OnTheWayOut.UI;

namespace SelreRelUltraScanVIS
{
    /// <summary>
    /// The driver's settings panel. It works on the driver's live configuration dataset, which the
    /// driver hands in on every access of its ConfigurationControl.
    /// </summary>
    public class ConfigurationControl : ConfigurationControlBase
    {
        private readonly UltraScanVISConfigDS configuration;

        public ConfigurationControl(UltraScanVISConfigDS configuration)
        {
            this.configuration = configuration;
        }

        public override DataSet ConfigurationDS => configuration;
    }
}
