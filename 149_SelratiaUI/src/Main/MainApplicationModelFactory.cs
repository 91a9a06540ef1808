/*
 * Builds the main application model through the injected object factory. The first construction
 * registers MainModule for MainWindowModel in a static module store, so later factories skip that
 * step.
 */
namespace Selratia.Ui.Main;

using Selratia.Licensing.Abstractions;
using ObriLin.Core;
using ObriLin.Core.Serialization;
using Domain.SpectroAbstraction.Interfaces.V2;
using ObriLin.Core.Commands;
using Biz;
using Domain.Constants;
using Domain.Exceptions;
using Domain.Extensions;
using Domain.Interfaces.Biz;
using Domain.Interfaces.Biz.AppState;
using Domain.Interfaces.Persistence;
using Domain.Interfaces.Services;
using Domain.Interfaces.Ui;
using Newtonsoft.Json;
using App;
using Domain.SpectroAbstraction.Dto;
using Framework;
using Framework.DependencyInjection;

public class MainApplicationModelFactory {
    private readonly IObjectFactory objectFactory;

    private static bool modulesRegistered;

    private void RegisterModules() {
        if(modulesRegistered) {
            return;
        }
        RamphastosModuleStorage.RegisterModule<MainWindowModel>(objectFactory.Create<MainModule>(), null);
        // The flag is set only after RegisterModule returns, so if registration throws, the next
        // factory that is built tries again.
        modulesRegistered = true;
    }    

    public MainApplicationModelFactory(IObjectFactory objectFactory) {
        this.objectFactory = objectFactory;
        RegisterModules();
    }

    public MainApplicationModel CreateApplicationModel() {
        return objectFactory.Create<MainApplicationModel>();
    }
}
