/*
 * Imports AnimationModule first, so GSAP's Flip script from that module comes along. It then loads
 * the flip-animation stylesheet and registers a "flipAnimationApp" module containing
 * flipAnimation.js.
 */
using ObriLin.Core;
using ObriLin.Core.Exceptions;
using ObriLin.Core.Files;

namespace Selratia.Ui;

public class FlipAnimationModule : RamphastosModule
{
	protected override void Configure()
	{
		base.Import(new AnimationModule());
		base.LoadCssFile("Colibri.Ui", "style/utilities/flipAnimation.css");
		AngularJsModule angularJsModule = new("flipAnimationApp");
		angularJsModule.AddFile(new JsFile("Colibri.Ui", "js/utilities/flipAnimation.js"));
		AngularJsModules.Add(angularJsModule);
	}
}
