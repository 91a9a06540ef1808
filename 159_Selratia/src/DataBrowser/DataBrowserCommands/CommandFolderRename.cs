/*
 * Renames a folder node in place in two steps. Execute switches on label editing, attaches the
 * AfterLabelEdit handler and starts the edit on the node. The handler then checks the label the
 * user typed, writes it to the node's FolderRow and saves the folder dataset. The treeView field
 * connects the two steps, because the handler reads and resets LabelEdit through it. A label is
 * rejected when it is empty, when a sibling already has that text, or when
 * IsThereAlreadySuchAFolder reports a match.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Selratia.Biz.Datasets;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Framework.Interfaces;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Message.Windows;

namespace Selratia.DataBrowser.DataBrowserCommands
{
	public class CommandFolderRename : CommandBase
    {
        /// <summary>
        /// May be null when ServiceLocator.ObjectFactory is null, so every use goes through the
        /// null-conditional operator.
        /// </summary>
        private static readonly IColibriLogger Log = ServiceLocator.ObjectFactory?.Create<IColibriLogger>();

        private TreeView treeView;

		public CommandFolderRename(string name) : base(name)
        {
			
        }
    

        public void Execute(TreeView tree, SelratiaNode selectedFolderNode)
            {
            try
                {
                Log?.Info("CommandFolderRename " + selectedFolderNode);
                treeView = tree;
                // The handler has to be attached before BeginEdit so that committing the edit
                // reaches TreeView_AfterLabelEdit.
                treeView.AfterLabelEdit += TreeView_AfterLabelEdit;
                tree.LabelEdit = true;
                selectedFolderNode.BeginEdit();
                }
            catch (Exception ex)
                {
                MessageBoxHelper.Instance.FatalError(ex);
                Log?.Error(Name, ex);
				// Switching label editing off here stops a half-started edit from staying open
				// after a failure.
				tree.LabelEdit = false;
                }
            }

        private void TreeView_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
            {
            // When label editing is off, the event is ignored and e.CancelEdit is left as the tree
            // set it.
            if (!treeView.LabelEdit)
                {
                return;
                }

            // Starts as true, so every failed check, an empty label or a failed save reverts the
            // node text to its old value.
            bool cancelEdit = true;
            if (e.Node is SelratiaNode node)
                {
                
                // Label is null when the user leaves the edit without a change; an empty or null
                // label falls through with the edit cancelled.
                if (node.DataObject is FolderDS.FolderRow row && string.IsNullOrEmpty(e.Label) is false)
                    {
                    if (DataBrowserHelperWindows.NodeTextAlreadyExist(e.Node.Parent, e.Label))
                        {
                        // To avoid two folder with the same name on the same level
                        Message.Warning(LiteralsResx.NAME_ALREADY_EXIST);
                        }
                    else if (Selratia.Data.DataBrowser.Folders.IsThereAlreadySuchAFolder(row, e.Label))
                        {
                        Message.Warning(LiteralsResx.NAME_ALREADY_EXIST_OTHER_GROUP);
                        }
                    else
                        {
                        // Kept so that the row can be put back if saving throws.
                        string oldName = row.Name;
                        try
                            {
                            row.Name = e.Label;
                            row.ModificationDate = DateTime.UtcNow;
            #pragma warning disable CS0612 // Type or member is obsolete
                            Log?.Info("CommandFolderRename -> SaveFolders " + row.Name);
                            Selratia.Data.DataBrowser.Folders.SaveFolders((FolderDS)row.Table.DataSet);

            #pragma warning restore CS0612 // Type or member is obsolete
                            cancelEdit = false;
                            }
                        catch (Exception ex)
                            {
                            // Restores the row so that the dataset matches the tree text, which
                            // reverts because cancelEdit stays true.
                            row.Name = oldName;
                            MessageBoxHelper.Instance.FatalError(ex);
                            Log?.Error(Name, ex);
                            }
                        }
                    }
                }

            // The edit is accepted only after SaveFolders has returned without an exception.
            e.CancelEdit = cancelEdit;
            // Turned off after every handled edit, so the user cannot rename again until Execute
            // runs again.
            treeView.LabelEdit = false;
            }
        }
}
