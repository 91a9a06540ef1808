/*
 * The tree root and folder nodes for standards. The root uses the two-argument base constructor,
 * so it loads eagerly. When Folder is null its label comes from the customized literal for
 * standards. It uses standard icons and the sample detail control, and it keeps the base menu.
 */
using Selratia.Domain.Localization;
using System.Drawing;
using Selratia.Biz.Interfaces;
using Selratia.BusinessObject;
using Selratia.Domain.Constants;
using Selratia.DataBrowser.Explorer.DataView;
using Selratia.Images;

namespace Selratia.DataBrowser.Explorer.DataModel;

public class StandardFolderNode : FolderNode
{
    /// <summary>
    /// Standard-type collection, with lazy loading off through the two-argument base constructor.
    /// </summary>
    public StandardFolderNode() : base(null, new FolderCollectionImpl(FolderType.Standard))
    {
    }

    /// <summary>
    /// Only CreateFolderNode calls this, so children keep this type and mode.
    /// </summary>
    private StandardFolderNode(IFolder folder, FolderCollectionImpl folderCollection, bool lazyLoad) : base(folder, folderCollection, lazyLoad)
    {
    }

    public override FolderNode CreateFolderNode(IFolder folder)
    {
        return new StandardFolderNode(folder, folderCollection, lazyLoad);
    }

    /// <summary>
    /// The root label comes from the customized literal for standards rather than from the shared
    /// literal table.
    /// </summary>
    public override string FolderName => Folder == null ? CustomizedLiterals.Standards : base.FolderName;

    public override Image GetImage(bool open)
    {
        var loader = ImageLoader.Instance;
        if(!open)
            return loader.GetStandardClosedIcon();
        return loader.GetStandardOpenIcon();
    }
    public override void InitDetailControl()
    {
        SetDetailControl(new SampleDetailControl());
    }

    public override string ExplorerNodeType => "StandardFolderNode";
}
