using Selratia.BrandAndDesign.Backend.Infrastructure.DbContext;
using Selratia.BrandAndDesign.Backend.Infrastructure.DbContext.Interfaces;
using Selratia.Framework.DependencyInjection;

namespace Selratia.BrandAndDesign.Backend.IotContainer;

/// <summary>
/// Connection strings given in the configuration (ConnectionStrings:BrandAndDesignDatabase and
/// ConnectionStrings:SelratiaDatabase): the brand and design database is a SQLite file, the settings
/// server is not asked.
/// </summary>
public class DevEnvBindings : ColibriDiBindings
{
    private readonly string brandAndDesignConnectionString;
    private readonly string selratiaConnectionString;

    public DevEnvBindings(string brandAndDesignConnectionString, string selratiaConnectionString)
    {
        this.brandAndDesignConnectionString = brandAndDesignConnectionString;
        this.selratiaConnectionString = selratiaConnectionString;
    }

    public override void Register(IContainer container)
    {
        container.Register<IConnectionStringProvider>(LifeStyle.Singleton,
            () => new DevConnectionStringProvider(this.brandAndDesignConnectionString, this.selratiaConnectionString, DatabaseTypeEnum.SqLite));
    }
}
