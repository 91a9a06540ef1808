/*
 * Returns the client bootstrap configuration. A freshly constructed bootstrap config is serialized
 * with the framework's client serializer, and the resulting string is wrapped in a JSON result.
 */
namespace ObriLin.Web.Controllers
{
    [Microsoft.AspNetCore.Mvc.Route("ramphastos/ramphastosBootstrap")]
    public class BootstrapController : Microsoft.AspNetCore.Mvc.ControllerBase
    {
        [Microsoft.AspNetCore.Mvc.HttpGet("")]
        public Microsoft.AspNetCore.Mvc.JsonResult Get()
        {
            string jsonResult = ObriLin.Core.Serialization.RamphastosSerializer.SerializeForClient(new ObriLin.Core.Configuration.RamphastosBootstrapConfig());

            return new Microsoft.AspNetCore.Mvc.JsonResult(jsonResult);
        }
    }
}
