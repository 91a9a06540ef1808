/*
 * The tree root and folder nodes for standard templates. The root explicitly turns lazy loading
 * off and is scoped to Guid.Empty. Its label is built by formatting LiteralsResx.Z0Templates with
 * the customized literal for standard. It uses standard-template icons and the sample detail
 * control, and it keeps the base menu.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Selratia.Biz.Interfaces;
using Selratia.BusinessObject;
using Selratia.Domain.Constants;
using Selratia.Domain.Localization;
using Selratia.Localization.Abstractions;
using Selratia.DataBrowser.Explorer.DataView;
using Selratia.DataBrowser.Explorer.Interfaces;
using Selratia.Images;

namespace Selratia.DataBrowser.Explorer.DataModel;

class StandardTemplateFolderNode : FolderNode
{
    /// <summary>
    /// The false argument makes the root and all its children load eagerly.
    /// </summary>
    public StandardTemplateFolderNode() : base(null, new FolderCollectionImpl(FolderType.StandardTemplate, Guid.Empty), false)
    {
    }

    /// <summary>
    /// Used only by CreateFolderNode, so the type and mode carry down the tree.
    /// </summary>
    private StandardTemplateFolderNode(IFolder folder, FolderCollectionImpl folderCollection, bool lazyLoad) : base(folder, folderCollection, lazyLoad)
    {
    }

    public override FolderNode CreateFolderNode(IFolder folder)
    {
        return new StandardTemplateFolderNode(folder, folderCollection, lazyLoad);
    }

    /// <summary>
    /// Only the root, which has no folder, gets the formatted label. Real folders show their own
    /// name.
    /// </summary>
    public override string FolderName => Folder == null ? string.Format(LiteralsResx.Z0Templates, CustomizedLiterals.Standard) : base.FolderName;

    public override Image GetImage(bool open)
    {
        var loader = ImageLoader.Instance;
        if(!open)
            return loader.GetStandardTemplateClosedIcon();
        return loader.GetStandardTemplateOpenIcon();
    }
    public override void InitDetailControl()
    {
        SetDetailControl(new SampleDetailControl());
    }

    public override string ExplorerNodeType => "StandardTemplateFolderNode";
    public override List<IExplorerTreeCommand> GetPopupMenuIds()
    {
        // The base commands are returned unchanged.
        List<IExplorerTreeCommand> result = base.GetPopupMenuIds();
        return result;
    }
}
