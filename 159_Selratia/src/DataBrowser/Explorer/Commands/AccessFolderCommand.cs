/*
 * Opens the access dialog for a folder node in the explorer tree and, when the dialog is
 * confirmed, saves the folder and refreshes the access views. In lazy-load mode each node's
 * collection holds only one tree level, so the data sets of all ancestor folders are gathered
 * first, handed to the dialog and saved afterwards. Whatever the dialog result, the affected part
 * of the tree is rebuilt and the folder is selected again by its GUID path. The command is enabled
 * only when the user has both the access-change permission and the permission for the node's
 * folder type.
 */
using System;
using System.Collections.Generic;
using System.Security.Claims;
using System.Windows.Forms;
using Selratia.Biz.Datasets;
using Selratia.BusinessObject;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.DataBrowser.Explorer.DataModel;
using Selratia.DataBrowser.Explorer.Interfaces;
using Selratia.Localization.Abstractions;
using Selratia.Permissions;

namespace Selratia.DataBrowser.Explorer.Commands;

public class AccessFolderCommand : IExplorerTreeCommand
{
    public string Name => "GROUP_ACCESS";

    public void Execute(TreeView treeView, IExplorerNode node)
    {
        // Root nodes carry no IFolder, so there is nothing whose access could be edited.
        if(node is FolderNode folderNode)
        {
            if(folderNode.Folder == null)
                return;



            IList<FolderDS> parentsNeeded = null;
            // The list is filled nearest parent first (parent, grandparent, …) and stops at the
            // root, whose Folder is null. In non-lazy mode it stays null.
            if(folderNode.IsLazyLoad())
            {
                parentsNeeded = new List<FolderDS>();
                FolderNode parentNode = (FolderNode)folderNode.Parent;
                while(parentNode != null && parentNode.Folder != null)
                {
                    parentsNeeded.Add((FolderDS)((FolderImpl)parentNode.Folder).FolderBO);
                    parentNode = (FolderNode)parentNode.Parent;
                }
            }

            var groupsDataSet = new UserGroupDS();
            // All user groups are loaded into the data set so the dialog can offer every group.
            new Selratia.DataLayer.UserGroupDO().GetUserGroups(groupsDataSet);
            var folderImpl = (FolderImpl)folderNode.Folder;
            var accessForm = new FolderAccessForm((FolderDS)folderImpl.FolderBO, groupsDataSet, folderImpl.FolderRow, parentsNeeded);
            // Nothing is saved on Cancel, but the tree is still rebuilt below.
            if(DialogResult.OK == accessForm.ShowDialog())
            {
                folderNode.Folder.Save();
                IDetailControl detailControl = folderNode.GetDetailControl();
                if(detailControl != null)
                    detailControl.UpdateFolderAccess();

                // The ancestor data sets that were handed to the dialog are saved as well, walking
                // up the same chain as above.
                if(folderNode.IsLazyLoad())
                {
                    FolderNode parentNode = (FolderNode) folderNode.Parent;
                    while(parentNode != null && parentNode.Folder != null)
                    {
                        parentNode.Folder.Save();
                        detailControl = parentNode.GetDetailControl();
                        if(detailControl != null)
                            detailControl.UpdateFolderAccess();
                        parentNode = (FolderNode) parentNode.Parent;
                    }
                }
            }

            // The root node has no FolderNode parent, so a root folder is not rebuilt or
            // reselected here.
            if(folderNode.Parent is FolderNode parent)
            {
                // A lazy node's parent holds only its own level, so the rebuild starts at the
                // topmost FolderNode. For a chain Root/A/B with B edited, Root reloads everything
                // below it.
                if(folderNode.IsLazyLoad())
                {
                    FolderNode finalParent = folderNode;
                    while (finalParent.Parent is FolderNode) finalParent = (FolderNode)finalParent.Parent;
                    finalParent.UpdateChildrenList(true);
                }
                else
                {
                    (folderNode.Parent as FolderNode).UpdateChildrenList(true);
                }

                // Rebuilding replaces the child nodes, so the edited folder is looked up again by
                // its OID path. Any exception from this selection is discarded.
                try
                {
                    IList<Guid> path = folderNode.Folder.GuidPath;
                    folderNode.GetExplorerTreeControl().SelectPath(path);
                }
                catch { }

            }
        }
    }

    public bool IsEnabled(IExplorerNode node)
    {
        if(node is FolderNode folderNode)
        {
            // The state object is created on each call, so the check always reflects the current
            // principal.
            var userState = ServiceLocator.ObjectFactory.Create<IUserState>();
            var principal = userState.Principal;
            if(folderNode.Folder != null && principal.HasColibriPermission(Permission.ChangeFolderAccess) && userState.HasColibriPermissionForFolderType(folderNode.FolderType))
                return true;
        }
        return false;
    }
}
