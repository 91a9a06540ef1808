/*
 * Loads the animate.css stylesheet and three animation scripts with LoadJsFile, then also puts
 * those same three scripts into an AngularJS module named "animationsApp". FlipAnimationModule
 * imports this module to get these files.
 */
using ObriLin.Core;
using ObriLin.Core.Files;

namespace Selratia.Ui;

public class AnimationModule : RamphastosModule
{
    protected override void Configure()
    {
        base.LoadCssFile("Colibri.Ui", "style/animate/animate.min.css");
		base.LoadJsFile("Colibri.Ui", "js/angularAnimate/angular-animate.min.js");
		base.LoadJsFile("Colibri.Ui", "js/GSAP/gsap.min.js");
		base.LoadJsFile("Colibri.Ui", "js/GSAP/Flip.min.js");
		AngularJsModule angularJsModule = new("animationsApp");
		angularJsModule.AddFile(new JsFile("Colibri.Ui", "js/angularAnimate/angular-animate.min.js"));
		angularJsModule.AddFile(new JsFile("Colibri.Ui", "js/GSAP/gsap.min.js"));
		angularJsModule.AddFile(new JsFile("Colibri.Ui", "js/GSAP/Flip.min.js"));
        // This is the only script that goes into the module alone and is not also loaded through
        // LoadJsFile.
        angularJsModule.AddFile(new JsFile("Colibri.Ui", "js/utilities/animations.js"));
		AngularJsModules.Add(angularJsModule);
    }
}
