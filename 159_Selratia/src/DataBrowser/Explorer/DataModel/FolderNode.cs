/*
 * A tree node that stands for one folder, or for the root of a folder type when it carries no
 * IFolder, and builds its children from a folder collection. In eager mode every node shares one
 * collection and UpdateChildrenList fills the whole subtree recursively. In lazy mode each node
 * gets its own collection scoped to its OID and only one level is built per call. Open-folder
 * state is kept per folder type in OpenFoldersKeeper: SetOpenFolder records the path to a node,
 * and Init and ExpandOpenFolders read that path back to restore expansion. Subclasses override
 * CreateFolderNode so children keep the subclass's icons, detail control and menu.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Security.Claims;
using System.Windows.Forms;
using Selratia.Biz.Interfaces;
using Selratia.BusinessObject;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Constants;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.DataBrowser.Explorer.Commands;
using Selratia.DataBrowser.Explorer.Interfaces;
using Selratia.Specify.Infrastructure;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Images;
using Selratia.Permissions;

namespace Selratia.DataBrowser.Explorer.DataModel;

public class FolderNode : ExplorerNode
{
    public FolderNode(IFolder folder, FolderCollectionImpl folderCollection) : this(folder, folderCollection, false)
    {
    }

    public FolderNode(IFolder folder, FolderCollectionImpl folderCollection, bool lazyLoad)
    {
        // The folder is stored in Tag and read back through the Folder property. The root node
        // passes null.
        Tag = folder;

        this.lazyLoad = lazyLoad;

        if(lazyLoad)
        {
            // A lazy node gets its own collection of the same type, scoped to this folder's OID,
            // or to Guid.Empty for the root. Only the type of the passed collection is used.
            this.folderCollection = new FolderCollectionImpl(folderCollection.FolderType, folder == null ? Guid.Empty : folder.OID);

            // The placeholder child gives the node an expand glyph before its real children are
            // loaded.
            Nodes.Add("Expanding...");
        }
        else
        {
            this.folderCollection = folderCollection;
        }
    }

    public override void Init()
    {
        base.Init();
        // FolderName dereferences Folder here. Subclasses override it to return a localized label
        // when Folder is null.
        Text = FolderName;

        if(OpenFoldersKeeper.Instance.IsFolderOpen(folderCollection.FolderType, OID))
        {
            Expand();
        }
    }

      public override string ExplorerNodeType => "FolderNode";

      public override string FolderName => Folder.Name;

      public override string Rename(string newName)
    {
          // A root node or a null name leaves the name unchanged and returns the current one.
          if(Folder == null)
              return FolderName;

          if(newName == null)
              return FolderName;

          Folder.Name = newName;
          Folder.Save();
          // The name is returned as read back after Save.
          return Folder.Name;
    }

    public IFolder Folder => Tag as IFolder;

    /// <summary>
    /// The root yields Guid.Empty, the same id the root's lazy collection is scoped to.
    /// </summary>
    public override Guid OID => Folder == null ? Guid.Empty : Folder.OID;

    public override List<IExplorerTreeCommand> GetPopupMenuIds()
    {
        // The four editing commands need the folder-type permission plus their own permission
        // each. Refresh is always added, and added last, so subclasses append their entries after
        // it.
        var result = new List<IExplorerTreeCommand>();
        var userState = ServiceLocator.ObjectFactory.Create<IUserState>();
        var principal = userState.Principal;
        if(userState.HasColibriPermissionForFolderType(FolderType))
        {
                if(principal.HasColibriPermission(Permission.FolderCreateAllowed))
                    result.Add(new NewFolderCommand());
                if(principal.HasColibriPermission(Permission.FolderRenameAllowed))
                    result.Add(new RenameFolderCommand());
                if(principal.HasColibriPermission(Permission.FolderDeleteAllowed))
                    result.Add(new DeleteFolderCommand());
                if(principal.HasColibriPermission(Permission.ChangeFolderAccess))
                    result.Add(new AccessFolderCommand());
        }

        result.Add(new RefreshFolderCommand());

        return result;
    }
    public virtual FolderNode CreateFolderNode(IFolder folder)
    {
        // This passes this node's collection and mode on. In lazy mode the child's constructor
        // replaces the collection with one scoped to the child.
        return new FolderNode(folder, folderCollection, lazyLoad);
    }
    public override void UpdateChildrenList(bool force)
    {
        // Only an explicit force reloads from the data source. The recursive calls below pass
        // false so a shared collection is loaded only once per refresh.
        if(force)
            folderCollection.Reload();
        // Clearing also removes the "Expanding..." placeholder of a lazy node.
        Nodes.Clear();

        var nodes = new List<ExplorerNode>();

        var folders = new List<IFolder>();
        folderCollection.GetChildrenOfFolder(folders, OID);
        foreach(IFolder folder in folders)
        {
            FolderNode node = CreateFolderNode(folder);
            // Init runs before the node is added to the tree. It sets the label and may expand the
            // node if the folder was recorded as open.
            node.Init();
            node.SetExplorerTreeControl(explorerTreeControl);
            nodes.Add(node);
        }

        Nodes.AddRange(nodes.ToArray());

        if(!lazyLoad)
        {
            // Eager mode builds the whole subtree now. Every child shares the already-loaded
            // collection.
            foreach(FolderNode node in Nodes)
            {
                node.UpdateChildrenList(false);
            }
        }

        IDetailControl detailControl = GetDetailControl();
        if(detailControl != null)
            detailControl.UpdateData();
    }
    public override Image GetImage(bool open)
    {
        return null;
    }
    public IFolder CreateSubFolder(string name)
    {
        return folderCollection.CreateSubFolder(OID, name);
    }
    /// <summary>
    /// Unknown when no collection is set.
    /// </summary>
    public FolderType FolderType => folderCollection == null ? FolderType.Unknown : folderCollection.FolderType;

    protected bool lazyLoad;

    public bool IsLazyLoad()
    {
        return lazyLoad;
    }

    /// <summary>
    /// Only lazy mode records anything. The old open set of this type is cleared, then this folder
    /// and each ancestor are marked open up to the root. For a selected C under A/B, the set
    /// becomes {C, B, A}.
    /// </summary>
    public void SetOpenFolder()
    {
        if(Folder == null) return;
        if(IsLazyLoad())
        {
            FolderType folderType = FolderType;
            OpenFoldersKeeper.Instance.ClearOpenFoldersOfType(folderType);
            FolderNode node = this;
            while(node != null && node.Folder != null)
            {
                OpenFoldersKeeper.Instance.SetFolderOpen(folderType, node.Folder.OID);
                if(node.Parent is FolderNode parent)
                {
                    node = parent;
                }
                else
                {
                    node = null;
                }
            }
        }
    }

    protected FolderCollectionImpl folderCollection;

    /// <summary>
    /// The root, any folder recorded as open and the last selected folder are expanded, and only
    /// their children are visited. The method returns the node whose OID equals lastSelected, or
    /// null when none is reached. A match on this node is assigned after the loop, so it replaces
    /// any match found among the children.
    /// </summary>
    public FolderNode ExpandOpenFolders(OpenFoldersKeeper keeper, Guid lastSelected)
    {
        FolderNode lastExpandedNode = null;
        IFolder folder = Folder;

        if(folder == null || keeper.IsFolderOpen(FolderType, folder.OID)
           || folder.OID == lastSelected)
        {
            Expand();

            foreach (FolderNode node in Nodes)
            {
                FolderNode n = node.ExpandOpenFolders(keeper, lastSelected);

                if(n != null)
                {
                    lastExpandedNode = n;
                }
            }

            if(folder != null && folder.OID == lastSelected)
            {
                lastExpandedNode = this;
            }
        }

        return lastExpandedNode;
    }
}
