/*
 * Reads two boolean switches from configuration, one for classic mode and one for classic hybrid
 * mode. Each lookup passes false as the default.
 */
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui;

namespace Selratia.Ui.Forms.ApplicationUtils
{
    public class ColibriClassicUi : IColibriClassicUi
    {
        private readonly IConfigurationManager configurationManager;

        public ColibriClassicUi(IConfigurationManager configurationManager)
        {
            this.configurationManager = configurationManager;
        }

        /// <summary>
        /// This is a fresh configuration lookup on every call, so a changed setting is seen the
        /// next time either method is asked.
        /// </summary>
        public bool UseClassicMode()
        {
            return configurationManager.GetSettingAsBool("UseClassicMode", false);
        }

        public bool UseClassicHybridMode()
        {
            return configurationManager.GetSettingAsBool("UseClassicHybridMode", false);
        }
    }
}
