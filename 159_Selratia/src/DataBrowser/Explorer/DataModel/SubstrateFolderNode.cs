/*
 * The tree root and folder nodes for substrates, backed by the Backing folder type. The root uses
 * the two-argument base constructor, so it loads eagerly. When Folder is null it shows a localized
 * label. It uses backing icons and the sample detail control, and it keeps the base menu.
 */
using System.Drawing;
using Selratia.Biz.Interfaces;
using Selratia.BusinessObject;
using Selratia.Domain.Constants;
using Selratia.Localization.Abstractions;
using Selratia.DataBrowser.Explorer.DataView;
using Selratia.Images;

namespace Selratia.DataBrowser.Explorer.DataModel;

public class SubstrateFolderNode : FolderNode
{
    /// <summary>
    /// The collection type is FolderType.Backing, and lazy loading is off through the two-argument
    /// base constructor.
    /// </summary>
    public SubstrateFolderNode() : base(null, new FolderCollectionImpl(FolderType.Backing))
    {
    }

    /// <summary>
    /// CreateFolderNode is the only caller, so children stay SubstrateFolderNode instances with the
    /// same mode.
    /// </summary>
    private SubstrateFolderNode(IFolder folder, FolderCollectionImpl folderCollection, bool lazyLoad) : base(folder, folderCollection, lazyLoad)
    {
    }

    public override FolderNode CreateFolderNode(IFolder folder)
    {
        return new SubstrateFolderNode(folder, folderCollection, lazyLoad);
    }

    public override string FolderName => Folder == null ? Literals.Instance.GetLiteral("SUBSTRATES") : base.FolderName;

    public override Image GetImage(bool open)
    {
        var loader = ImageLoader.Instance;
        if(!open)
            return loader.GetBackingClosedIcon();
        return loader.GetBackingOpenIcon();
    }
    public override void InitDetailControl()
    {
        SetDetailControl(new SampleDetailControl());
    }

    public override string ExplorerNodeType => "SubstrateFolderNode";
}
