/*
 * Creates ClassicMainApplicationModel instances and, the first time a factory is constructed in
 * the process, registers a ClassicMainModule for ClassicMainWindowModel in
 * RamphastosModuleStorage.
 */
using ObriLin.Core;

namespace Selratia.Ui.ClassicMain.App;

using Selratia.Domain.Interfaces.Factory;
using Selratia.Framework.DependencyInjection;

public class ClassicMainApplicationModelFactory
{
    /// <summary>
    /// Static, so the flag is shared by every factory instance.
    /// </summary>
    static bool modulesRegistered;
    private readonly IObjectFactory objectFactory;
    
    public ClassicMainApplicationModelFactory(IObjectFactory objectFactory)
    {
        this.objectFactory = objectFactory;
        RegisterModules();

    }

    private void RegisterModules()
    {
        if (modulesRegistered)
        {
            return;
        }

        RamphastosModuleStorage.RegisterModule<ClassicMainWindowModel>(objectFactory.Create<ClassicMainModule>());

        // Set only after registration returns, so if registration throws, the next factory
        // constructed tries again.
        modulesRegistered = true;
    }

    public ClassicMainApplicationModel CreateApplicationModel()
    {
        return objectFactory.Create<ClassicMainApplicationModel>();
    }
}
