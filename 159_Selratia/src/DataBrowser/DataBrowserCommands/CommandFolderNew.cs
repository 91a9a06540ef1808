/*
 * Creates a child folder under the selected folder node, saves it with user groups inherited from
 * its parent, and then opens the new node's label for editing. The constructor hides the command
 * unless the user may create folders. Execute attaches Tree_AfterLabelEdit before adding the node
 * and sets tree.LabelEdit only after a successful save. The handler detaches itself on its first
 * call and reads that LabelEdit flag to decide whether to rename. It checks the label against
 * sibling nodes and other folders, saves the new name, and always clears LabelEdit at the end.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Biz.Datasets;
using Selratia.BusinessObject;
using Selratia.Data.DataBrowser;
using Selratia.DataBrowser;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Tuples;
using Selratia.Framework.SequentialGuids;
using Selratia.Localization.Abstractions;
using Selratia.Permissions;
using Selratia.Ui.Message.Windows;


namespace Selratia.DataBrowser.DataBrowserCommands
{
    public class CommandFolderNew : CommandBase
    {
        private static readonly Literals Lit = Literals.Instance;

        #region construction and destruction

        public CommandFolderNew(string name) : base(name)
        {
            // The command stays hidden when no object factory exists. Otherwise visibility is
            // fixed by the create permission at construction time.
            Visible = ServiceLocator.ObjectFactory != null && ServiceLocator.ObjectFactory.Create<Domain.Interfaces.Biz.AppState.IUserState>().Principal.HasColibriPermission(Permission.FolderCreateAllowed);
        }

        #endregion //construction and destruction
        #region public methods
        public void Execute(TreeView tree, SelratiaNode actualFolderNode)
        {
            var state = ServiceLocator.ObjectFactory.Create<Domain.Interfaces.Biz.AppState.IUserState>();
            var userPrincipal = state.Principal;
            // Both the general create permission and the permission for this folder type are
            // required. Without them the method does nothing and shows no message.
            if (userPrincipal.HasColibriPermission(Permission.FolderCreateAllowed) && state.HasColibriPermissionForFolderType(actualFolderNode.FolderType))
            {
                if (actualFolderNode.GetIsRootFolder() && !userPrincipal.HasColibriPermission(Permission.RootFolderAccess))
                {
                    MessageBoxHelper.Instance.Information(LiteralsResx.NotAllowed);
                    return;
                }


                try
                {
                    // The handler is attached here and removes itself on the next AfterLabelEdit,
                    // so it runs once per Execute.
                    tree.AfterLabelEdit += Tree_AfterLabelEdit; ;

                    NodeColibriFolder ncf = new NodeColibriFolder(actualFolderNode.MainBarManager, actualFolderNode.MainPopUp, actualFolderNode);
                    actualFolderNode.Nodes.Add(ncf);
                    tree.SelectedNode = ncf;

                    // The new folder sits at root level when its parent's OID equals the root
                    // folder OID of its folder type.
                    var isRootFolder = actualFolderNode.MyOID == ncf.FolderRow.GetFolderType().RootFolderOid;
                    if (isRootFolder && !userPrincipal.HasColibriPermission(Permission.RootFolderAccess))
                    {
                        MessageBoxHelper.Instance.Information(LiteralsResx.NotAllowed);
                        return;
                    }

                    // Under the root the new folder takes all groups. Elsewhere it gets only the
                    // groups the user and the parent folder share.
                    FolderCreationOption creationOption = isRootFolder
                        ? new FolderCreationOption(FolderCreationGroupInheritanceEnum.TakeAllGroups)
                        : new FolderCreationOption(FolderCreationGroupInheritanceEnum.IntersectionOfOwnGroupsAndGroupsFromParent);

                    FolderBO.AddFolderAccessFromParentFolder((FolderDS)ncf.FolderDataSet, ncf.FolderRow.Folder_OID, creationOption);
                    Folders.CheckAndCorrectUserGroups((FolderDS)ncf.FolderDataSet);

                    // If inheritance and correction leave no group, a Default group row with a new
                    // sequential GUID is added, so the saved folder has at least one group.
                    if (ncf.FolderRow.GetUserGroup_FolderRows().Length == 0)
                        ((FolderDS)ncf.FolderDataSet).UserGroup_Folder.AddUserGroup_FolderRow(SequentialGuidCreator.NewGuid(), USER_GROUP.Default, ncf.FolderRow, 0, false, "Default");

                    Folders.SaveFolders((FolderDS)ncf.FolderDataSet);

                    // LabelEdit is set before BeginEdit because the handler renames only while
                    // this flag is true.
                    tree.LabelEdit = true;
                    ncf.BeginEdit();
                }
                catch (Exception ex)
                {
                    MessageBoxHelper.Instance.FatalError(ex);
                    // Label editing is turned off after a failure, so the pending handler returns
                    // without renaming if it fires.
                    tree.LabelEdit = false;
                }
            }
        }

        private void Tree_AfterLabelEdit(object sender, NodeLabelEditEventArgs labelEditEventArgs)
        {
            // The handler detaches first so it runs once, even when it returns early below.
            labelEditEventArgs.Node.TreeView.AfterLabelEdit -= Tree_AfterLabelEdit;
            if (!labelEditEventArgs.Node.TreeView.LabelEdit)
            {
                return; //we’re not doing anything
            }
            if (labelEditEventArgs.Node is SelratiaNode n)
            {
                var fr = ((FolderDS.FolderRow)n.DataObject);
                // An empty label cancels the edit, and the folder keeps the name it was saved
                // with.
                if (string.IsNullOrEmpty(labelEditEventArgs.Label))
                {
                    labelEditEventArgs.CancelEdit = true;
                }
                else
                {
                    // Sibling nodes in the tree are checked first, with an information message.
                    // Then other folders are checked through Folders, with a warning.
                    if (DataBrowserHelperWindows.NodeTextAlreadyExist(labelEditEventArgs.Node.Parent, labelEditEventArgs.Label))
                    {
                        Message.Information(Lit.GetLiteral("NAME_ALREADY_EXIST"));
                        labelEditEventArgs.CancelEdit = true;
                    }
                    else if (Folders.IsThereAlreadySuchAFolder(fr, labelEditEventArgs.Label))
                    {
                        Message.Warning(Lit.GetLiteral("NAME_ALREADY_EXIST_OTHER_GROUP"));
                        labelEditEventArgs.CancelEdit = true;
                    }
                    else
                    {
                        string oldName = fr.Name;
                        try
                        {
                            fr.Name = labelEditEventArgs.Label;
                            fr.ModificationDate = DateTime.UtcNow;
                            Folders.SaveFolders((FolderDS)fr.Table.DataSet);
                        }
                        catch (Exception ex)
                        {
                            // If the save fails, the old name is restored so the row matches the
                            // label shown after the edit is cancelled.
                            fr.Name = oldName;
                            labelEditEventArgs.CancelEdit = true;
                            MessageBoxHelper.Instance.FatalError(ex);
                        }
                    }
                }
            }
            // LabelEdit is cleared after every handled edit, whether the edit was accepted,
            // cancelled or failed.
            labelEditEventArgs.Node.TreeView.LabelEdit = false;
        }

        #endregion //methods
    }
}
