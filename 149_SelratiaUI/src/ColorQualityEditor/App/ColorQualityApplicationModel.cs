/*
 * Sets up the application model for the color quality editor. Initialize creates a
 * ColorQualityWindowModel through the injected object factory and stores it as the default window
 * model.
 */
using Selratia.Framework.DependencyInjection;
using ObriLin.Core;

namespace Selratia.Ui.ColorQualityEditor.App;

public class ColorQualityApplicationModel : SelratiaApplicationModel
{
	#region Construction

	public ColorQualityApplicationModel(IObjectFactory objectFactory)
		: base(objectFactory)
	{
	}
	#endregion

	#region Methods

	public override void Initialize()
	{
		DefaultWindowModel = (RamphastosWindowModel)ObjectFactory.Create<ColorQualityWindowModel>();
	}
	#endregion
}
