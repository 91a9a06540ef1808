/*
 * Icon module that holds the shared OnlineCustomerIcon resource in a static field. Configuring the
 * module registers that resource, and IconResource returns the same instance.
 */
using Selratia.Ui.Interfaces;
using ObriLin.Core;
using ObriLin.Core.Files;
using static Selratia.Ui.MosaicModule;

namespace Selratia.Ui.Online
{
    public class OnlineIconModule : RamphastosModule, IIconModule
    {
        public RamphastosResource IconResource => iconResource;
        private static RamphastosResource iconResource = OnlineCustomerIcon;

        protected override void Configure()
        {
            AddAdditionalResource(iconResource);
        }
    }
}
