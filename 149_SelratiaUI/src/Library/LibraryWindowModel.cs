/*
 * Window model for the library: Initialize sets the title and creates a LibraryViewModel as root,
 * and SetAllowedFolderTypes forwards a folder-type list to that root along with all Colibri
 * modules.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Selratia.Domain.Constants;
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.Library.ViewModels;
using ObriLin.Core;
using Selratia.Framework.Collections;

namespace Selratia.Ui.Library;

public class LibraryWindowModel : RamphastosWindowModel
{
    private readonly IObjectFactory objectFactory;

    public LibraryWindowModel(IObjectFactory objectFactory)
    {
        this.objectFactory = objectFactory;
    }

    public async Task SetAllowedFolderTypes(IList<FolderType> newAllowedFolderTypes)
    {
        // The cast relies on RootViewModel being the LibraryViewModel that Initialize assigns.
        await ((LibraryViewModel)RootViewModel).SetColibriModuleAndFolderTypesAsync(ColibriModule.AllModules,
            new ImprovedObservableCollection<FolderType>(newAllowedFolderTypes)).ConfigureAwait(false);
    }

    protected override void Initialize()
    {
        WindowTitle = "Library";
        RootViewModel = objectFactory.Create<LibraryViewModel>();
    }
}
