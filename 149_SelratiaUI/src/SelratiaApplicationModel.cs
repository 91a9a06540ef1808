using Selratia.Framework.DependencyInjection;
using ObriLin.Core;
using ObriLin.Core.Files;

namespace Selratia.Ui;

public class SelratiaApplicationModel : RamphastosApplicationModel
{
    protected readonly IObjectFactory ObjectFactory;

    public SelratiaApplicationModel(IObjectFactory objectFactory)
    {
        ObjectFactory = objectFactory;
    }

    /// <summary>
    /// Loads the UI texts from UiLiterals.json in the Selratia.Ui resources.
    /// </summary>
    public override void Initialize()
    {
        base.LoadJsonLiterals(new RamphastosResource("Selratia.Ui", "Selratia.Ui", "UiLiterals.json"));
    }
}
