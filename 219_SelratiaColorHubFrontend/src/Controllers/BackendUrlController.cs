using System.Threading.Tasks;
using Selratia.SettingsServer.Client;
using Microsoft.AspNetCore.Mvc;

namespace Selratia.ColorHub.Frontend.Controllers
{

    /// <summary>
    /// Provides a single value - the URL of the PosBackendUrl setting of the local platform
    /// </summary>
    [ApiController]
    [Route("[controller]")]
    public class BackendUrlController : ControllerBase
    {
        private readonly ISettingsServiceClient settingsServiceClient;
        
        /// <summary>
        /// Constructor. Will be injected
        /// </summary>
        /// <param name="settingsServiceClient">The settings service client</param>
        public BackendUrlController(ISettingsServiceClient settingsServiceClient)
        {
            this.settingsServiceClient = settingsServiceClient;
        }

        /// <summary>
        /// Returns the PosBackendUrl setting of the local platform
        /// </summary>
        /// <returns>The PosBackendUrl setting of the local platform</returns>
        [HttpGet]
        public async Task<string> Get()
        {
            // Always reads the "local" platform. The browser app uses the returned value as its
            // back-end address.
            var posBackendUrlSettingForDefaultPlatform = await settingsServiceClient.GetSetting("local", "PosBackendUrl", false);

            // The value is returned as-is. An unset setting value comes back to the browser as an
            // empty response.
            return posBackendUrlSettingForDefaultPlatform.Value;
        }
    }
}
