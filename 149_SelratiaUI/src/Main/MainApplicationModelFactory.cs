namespace Selratia.Ui.Main;

using ApplicationSettings;
using ApplicationSettings.ApplicationModel;
using AutoUpdates.ViewModels;
using Constants;
using Selratia.Licensing.Abstractions;
using Selratia.Library.Backend.Service;
using Selratia.Permissions.Contracts;
using Colibri.Presentation;
using Preferences;
using ObriLin.Core;
using ObriLin.Core.Constants;
using ObriLin.Core.Serialization;
using Domain.SpectroAbstraction.Interfaces.V2;
using ObriLin.Core.Commands;
using Biz;
using Domain.Action;
using Domain.Action.MeasurementAction;
using Domain.Constants;
using Domain.Constants.ConfigOverwrite;
using Domain.Constants.ElectronWindows;
using Domain.Constants.EmeasMeasurementProtocol;
using Domain.Entities;
using Domain.Exceptions;
using Domain.Extensions;
using Domain.Interfaces.Action;
using Domain.Interfaces.Action.MeasurementAction;
using Domain.Interfaces.Biz;
using Domain.Interfaces.Biz.AppState;
using Domain.Interfaces.Persistence;
using Domain.Interfaces.Services;
using Domain.Interfaces.SpectroAbstraction;
using Domain.Interfaces.Ui;
using Newtonsoft.Json;
using Domain.Constants.Colibri_Communication;
using Domain.Recipe;
using App;
using Biz.ComCap.Manager;
using Domain.SpectroAbstraction.Dto;
using Framework;
using Framework.DependencyInjection;

public class MainApplicationModelFactory {
    private readonly IObjectFactory objectFactory;

    /// <summary>
    /// Static, so MainModule is registered only once per process no matter how many factories are
    /// made. It is not locked, so two factories built at the same moment on different threads may
    /// both register.
    /// </summary>
    private static bool modulesRegistered;

    private void RegisterModules() {
        if(modulesRegistered) {
            return;
        }
        RamphastosModuleStorage.RegisterModule<MainWindowModel>(objectFactory.Create<MainModule>(), null);
        // Set only after registration succeeds, so a failed registration is tried again by the
        // next factory.
        modulesRegistered = true;
    }    

    public MainApplicationModelFactory(IObjectFactory objectFactory) {
        this.objectFactory = objectFactory;
        // Registration runs before any application model can be created through this factory.
        RegisterModules();
    }

    public MainApplicationModel CreateApplicationModel() {
        return objectFactory.Create<MainApplicationModel>();
    }
}
