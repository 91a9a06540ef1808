/*
 * Two GET endpoints return fixed text. The bare route returns a framework greeting, and a path
 * segment is echoed after Hello, so /ramphastos/helloworld/earth returns Hello earth.
 */
namespace ObriLin.Web.Controllers
{
    [Microsoft.AspNetCore.Mvc.Route("ramphastos/helloworld")]
    public class HelloRamphastosController : Microsoft.AspNetCore.Mvc.ControllerBase
    {
        [Microsoft.AspNetCore.Mvc.HttpGet("")]
        public string Get()
        {
            return "Hello there. I'm ObriLin. I'm a HTML UI framework. If you want to build something awesome I'm your friend.";
        }

        [Microsoft.AspNetCore.Mvc.HttpGet("{world}")]
        public string Get(string world)
        {
            return "Hello " + world;
        }
    }
}
