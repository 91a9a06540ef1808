/*
 * Top-level playground module. Its configuration imports a MainModule created by the injected
 * object factory, and then a new PlaygroundSubModule, in that order.
 */
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.Main;
using ObriLin.Core;
using static Selratia.Ui.MosaicModule;

namespace Selratia.Ui.Playground.App
{
    public class PlaygroundModule : RamphastosModule
    {
        private readonly IObjectFactory objectFactory;

        public PlaygroundModule(IObjectFactory objectFactory)
        {
            this.objectFactory = objectFactory;
        }

        protected override void Configure()
        {
            Import(objectFactory.Create<MainModule>());
            Import(new PlaygroundSubModule());
        }
    }
}
