using Selratia.BrandAndDesign.Backend.Infrastructure.DbContext;
using Selratia.BrandAndDesign.Backend.Infrastructure.DbContext.Interfaces;
using Selratia.Framework.DependencyInjection;

namespace Selratia.BrandAndDesign.Backend.IotContainer;

/// <summary>
/// No connection strings in the configuration: each platform's databases are read from the settings
/// server (SQL Server).
/// </summary>
public class ProdBindings : ColibriDiBindings
{
    public override void Register(IContainer container)
    {
        container.Register<IConnectionStringProvider, SettingsServiceConnectionStringProvider>(LifeStyle.Scoped);
    }
}
