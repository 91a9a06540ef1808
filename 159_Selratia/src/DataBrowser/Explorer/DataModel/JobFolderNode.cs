/*
 * The tree root and folder nodes for QC jobs. The root starts in lazy mode with a job-folder
 * collection scoped to Guid.Empty. When Folder is null it shows a localized label, and it uses
 * QC-method icons and a job detail control. Its menu adds a paste-job entry after the base
 * commands, under the same permissions that gate folder creation.
 */
using System;
using System.Collections.Generic;
using Selratia.Biz.Interfaces;
using Selratia.BusinessObject;
using Selratia.Domain.Constants;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Localization.Abstractions;
using Selratia.DataBrowser.Explorer.DataView;
using Selratia.DataBrowser.Explorer.Interfaces;
using Selratia.Permissions;
using Selratia.Images;
using Selratia.DataBrowser.Explorer.Commands;
using System.Drawing;
using Selratia.Auth.Infrastructure.Extensions;

namespace Selratia.DataBrowser.Explorer.DataModel;

public class JobFolderNode : FolderNode
{
    /// <summary>
    /// The public constructor builds the root: no folder, QcJobFolder type, and lazy loading on.
    /// </summary>
    public JobFolderNode() : base(null, new FolderCollectionImpl(FolderType.QcJobFolder, Guid.Empty), true)
    {
    }


    /// <summary>
    /// Used only by CreateFolderNode, so every child keeps this type and the lazy mode.
    /// </summary>
    private JobFolderNode(IFolder folder, FolderCollectionImpl folderCollection, bool lazyLoad) : base(folder, folderCollection, lazyLoad)
	{
	}

	public override FolderNode CreateFolderNode(IFolder folder)
    {
        return new JobFolderNode(folder, folderCollection, lazyLoad);
    }

    public override string FolderName => Folder == null ? Literals.Instance.GetLiteral("QC_JOBS") : base.FolderName;

    public override Image GetImage(bool open)
    {
        var loader = ImageLoader.Instance;
        if(!open)
            return loader.GetQcMethodClosedIcon();
        return loader.GetQcMethodOpenIcon();
    }
    public override void InitDetailControl()
    {
        SetDetailControl(new JobDetailControl());
    }

    public override string ExplorerNodeType => "JobFolderNode";

    public override List<IExplorerTreeCommand> GetPopupMenuIds()
    {
        // The base list already ends with Refresh, so the paste entry comes after it.
        List<IExplorerTreeCommand> result = base.GetPopupMenuIds();
        IUserState state = ServiceLocator.ObjectFactory.Create<IUserState>();
        var principal = state.Principal;

        // A fresh user state is read on each call. Paste is offered only with both the folder-type
        // permission and the folder-create permission.
        if(state.HasColibriPermissionForFolderType(FolderType))
        {
            if(principal.HasColibriPermission(Permission.FolderCreateAllowed))
                result.Add(new PasteQCJobCommand());
        }
        return result;
    }
}
