/*
 * Creates library window models. The first factory instance registers the library module for
 * LibraryWindowModel, guarded by a static flag; CreateWindowModelAsync then creates a window model
 * and awaits passing it the allowed folder types before returning it.
 */
using Selratia.Domain.Constants;
using Selratia.Framework.Collections;
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.Interfaces;
using ObriLin.Core;
using System.Threading.Tasks;

namespace Selratia.Ui.Library;

public class LibraryWindowModelFactory
{
    /// <summary>
    /// Static, so the flag is shared by every factory instance and registration runs once per
    /// process.
    /// </summary>
    private static bool modulesRegistered;

    private readonly IObjectFactory objectFactory;

    private void RegisterModules()
    {
        if (!modulesRegistered)
        {
            RamphastosModuleStorage.RegisterModule<LibraryWindowModel>(objectFactory.Create<ILibraryModule>() as RamphastosModule, null);
            modulesRegistered = true;
        }
    }

    public LibraryWindowModelFactory(IObjectFactory objectFactory)
    {
        this.objectFactory = objectFactory;
        RegisterModules();
    }

    /// <summary>
    /// allowedFolderTypes defaults to null and is forwarded unchanged to SetAllowedFolderTypes.
    /// </summary>
    public async Task<LibraryWindowModel> CreateWindowModelAsync(ImprovedObservableCollection<FolderType> allowedFolderTypes = null)
    {
        var windowModel = objectFactory.Create<LibraryWindowModel>();
        await windowModel.SetAllowedFolderTypes(allowedFolderTypes).ConfigureAwait(false);
        return windowModel;
    }
}
