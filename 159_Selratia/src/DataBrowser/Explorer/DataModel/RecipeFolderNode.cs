/*
 * The tree root and folder nodes for recipes. The root is lazy and backed by a Result-type
 * collection scoped to Guid.Empty. When Folder is null it shows a localized label, and it uses
 * recipe icons and the recipe detail control. Its menu always appends a save-as-standard command
 * after the base commands.
 */
using System;
using System.Collections.Generic;
using Selratia.Biz.Interfaces;
using Selratia.BusinessObject;
using Selratia.Domain.Constants;
using Selratia.Localization.Abstractions;
using Selratia.DataBrowser.Explorer.DataView;
using Selratia.DataBrowser.Explorer.Interfaces;
using Selratia.Images;
using System.Drawing;
using Selratia.DataBrowser.Explorer.Commands;

namespace Selratia.DataBrowser.Explorer.DataModel;

public class RecipeFolderNode : FolderNode
{
    /// <summary>
    /// The collection type is FolderType.Result, and the root loads one level at a time.
    /// </summary>
    public RecipeFolderNode() : base(null, new FolderCollectionImpl(FolderType.Result, Guid.Empty), true)
    {
    }

    /// <summary>
    /// CreateFolderNode is the only caller, so every child is a RecipeFolderNode in lazy mode.
    /// </summary>
    private RecipeFolderNode(IFolder folder, FolderCollectionImpl folderCollection, bool lazyLoad) : base(folder, folderCollection, lazyLoad)
    {
        
    }

        public override FolderNode CreateFolderNode(IFolder folder)
    {
        return new RecipeFolderNode(folder, folderCollection, lazyLoad);
        }

    public override string FolderName => Folder == null ? Literals.Instance.GetLiteral("RECIPE") : base.FolderName;

    public override Image GetImage(bool open)
    {
        var loader = ImageLoader.Instance;
        if(!open)
            return loader.GetRecipeClosedIcon();
        return loader.GetRecipeOpenIcon();
    }

    public override void InitDetailControl()
    {
        SetDetailControl(new RecipeDetailControl());
    }

    public override string ExplorerNodeType => "RecipeFolderNode";

    public override List<IExplorerTreeCommand> GetPopupMenuIds()
    {
        List<IExplorerTreeCommand> result = base.GetPopupMenuIds();
        // Added for every user after Refresh. No permission is checked here.
        result.Add(new SaveAsStandardCommand());
        return result;
    }
}
