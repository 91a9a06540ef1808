/*
 * The tree root and folder nodes for QC job templates. The root uses the two-argument base
 * constructor, so it loads eagerly, unlike the job root. When Folder is null it shows a localized
 * label, and it uses QC-method icons and the job-template detail control. Its menu always appends
 * a paste-template command after the base commands, without a permission check of its own.
 */
using System.Collections.Generic;
using Selratia.Biz.Interfaces;
using Selratia.BusinessObject;
using Selratia.Domain.Constants;
using Selratia.Localization.Abstractions;
using Selratia.DataBrowser.Explorer.DataView;
using Selratia.DataBrowser.Explorer.Interfaces;
using Selratia.Images;
using Selratia.DataBrowser.Explorer.Commands;
using System.Drawing;

namespace Selratia.DataBrowser.Explorer.DataModel;

public class JobTemplateFolderNode : FolderNode
{
    /// <summary>
    /// The two-argument base constructor means lazy loading is off.
    /// </summary>
    public JobTemplateFolderNode() : base(null, new FolderCollectionImpl(FolderType.QcTemplateFolder))
    {
    }

    /// <summary>
    /// Only CreateFolderNode uses this constructor, so children stay template nodes and carry the
    /// parent's mode on.
    /// </summary>
    private JobTemplateFolderNode(IFolder folder, FolderCollectionImpl folderCollection, bool lazyLoad) : base(folder, folderCollection, lazyLoad)
    {
    }

        public override FolderNode CreateFolderNode(IFolder folder)
    {
        return new JobTemplateFolderNode(folder, folderCollection, lazyLoad);
        }

    public override string FolderName => Folder == null ? Literals.Instance.GetLiteral("QC_TEMPLATES") : base.FolderName;

    public override Image GetImage(bool open)
    {
        var loader = ImageLoader.Instance;
        if(!open)
            return loader.GetQcMethodClosedIcon();
        return loader.GetQcMethodOpenIcon();
    }
    public override void InitDetailControl()
    {
        SetDetailControl(new JobTemplateDetailControl());
    }

    public override string ExplorerNodeType => "JobTemplateFolderNode";

    public override List<IExplorerTreeCommand> GetPopupMenuIds()
    {
        List<IExplorerTreeCommand> result = base.GetPopupMenuIds();
        // Appended after Refresh for every user, whatever the folder permissions.
        result.Add(new PasteQCTemplateCommand());
        return result;
    }
}
