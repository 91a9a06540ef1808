/*
 * Loads the carousel stylesheet and registers a "carouselApp" AngularJS module. The module holds
 * hammer.min.js, the angular-carousel library and the carousel controller from the
 * ColorQualityEditor folder.
 */
using ObriLin.Core;
using ObriLin.Core.Files;

namespace Selratia.Ui;

public class CarouselModule : RamphastosModule
{
    protected override void Configure()
    {
        LoadCssFile("Colibri.Ui", "style/angularCarousel/angular-carousel.min.css");
        var angularJsModule = new AngularJsModule("carouselApp");
        angularJsModule.AddFile(new JsFile("Colibri.Ui", "js/angularCarousel/hammer.min.js"));
        angularJsModule.AddFile(new JsFile("Colibri.Ui", "js/angularCarousel/angular-carousel.min.js"));
        angularJsModule.AddFile(new JsFile("Colibri.Ui", "ColorQualityEditor/js/controllers/carouselController.js"));
        AngularJsModules.Add(angularJsModule);
    }
}
