/*
 * Sets up the 3D carousel widget by loading two stylesheets and importing the Bootstrap module. It
 * then bundles four script files (sanitize, swipe, the carousel library and the widget's own
 * controller) into an AngularJS module named "carousel3DApp", and maps Carousel3DViewModel to
 * Carousel3DView.
 */
using Selratia.Framework;
using Selratia.Ui.Widgets.Carousel3D.ViewModels;
using Selratia.Ui.Widgets.Carousel3D.Views;
using ObriLin.Core;
using ObriLin.Core.Files;

namespace Selratia.Ui.Widgets.Carousel3D.App
{
    public class Carousel3DModule : RamphastosModule
    {
        protected override void Configure()
        {
            LoadCssFile("Colibri.Ui", "style/angularCarousel3D/carousel-3d.min.css");
            LoadCssFile("Colibri.Ui", "Widgets/Carousel3D/style/carousel3DStyle.css");

            Import(new BootstrapModule());

            AngularJsModule ngModule = new AngularJsModule("carousel3DApp");
            ngModule.AddFile(new JsFile("Colibri.Ui", "js/angularSanitize/angular-sanitize.min.js"));
            ngModule.AddFile(new JsFile("Colibri.Ui", "js/angularSwipe/angular-swipe.min.js"));
            ngModule.AddFile(new JsFile("Colibri.Ui", "js/angularCarousel3D/carousel-3d.min.js"));
            ngModule.AddFile(new JsFile("Colibri.Ui", "Widgets/Carousel3D/js/carousel3DController.js"));
            AngularJsModules.Add(ngModule);

            // This mapping is how a Carousel3DViewModel, such as the root one created in
            // Carousel3DWindowModel, gets shown with Carousel3DView.
            DataTemplateManager.RegisterDataTemplate<Carousel3DViewModel, Carousel3DView>();
        }
    }

}
