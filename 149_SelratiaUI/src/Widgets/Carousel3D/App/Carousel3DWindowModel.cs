/*
 * Hosts the carousel in a window. The constructor makes a Carousel3DViewModel the root view model,
 * and Initialize sets the window title.
 */
using Selratia.Framework.Interfaces;
using Selratia.Ui.Widgets.Carousel3D.ViewModels;
using ObriLin.Core;

namespace Selratia.Ui.Widgets.Carousel3D.App
{
    public class Carousel3DWindowModel : RamphastosWindowModel
    {
        public Carousel3DWindowModel(IColibriLogger logger)
        {
            RootViewModel = new Carousel3DViewModel(logger);
        }

        protected override void Initialize()
        {
            WindowTitle = "Carousel 3D";
        }
    }
}
