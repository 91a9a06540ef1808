/*
 * Creates monitor window models with a culture applied. Its static constructor registers the
 * monitor module for the window model type once, before the first factory instance is built.
 */
using System.Security.Principal;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.AppState;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Framework.DependencyInjection;
using ObriLin.Core;

namespace Selratia.Ui.BatchCalculationMonitor;

public class BatchCalculationMonitorWindowModelFactory
{
    private readonly IObjectFactory objectFactory;

    static BatchCalculationMonitorWindowModelFactory()
    {
        RamphastosModuleStorage.RegisterModule<BatchCalculationMonitorWindowModel>(ServiceLocator.ObjectFactory.Create<BatchCalculationMonitorModule>());
    }

    public BatchCalculationMonitorWindowModelFactory(IObjectFactory objectFactory)
    {
        this.objectFactory = objectFactory;
    }

    public BatchCalculationMonitorWindowModel CreateWindowModel()
    {
        var windowModel = objectFactory.Create<BatchCalculationMonitorWindowModel>();
        // The culture is read from the principal supplied by IColibriClaimsPrincipalProvider and
        // set on the application model before the window model is returned.
        windowModel.ApplicationModel.Culture = objectFactory.Create<IColibriClaimsPrincipalProvider>().ClaimsPrincipal.TryGetCultureOrDefault();

        return windowModel;
    }
}
