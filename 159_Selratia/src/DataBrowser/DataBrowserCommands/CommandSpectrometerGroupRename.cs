/*
 * Lets the user rename a spectrometer group folder in place in the tree. Execute remembers the
 * node's current text and the driver, hooks the tree's AfterLabelEdit event and starts label
 * editing. The handler then checks the new label, asks the driver to rename the group, and accepts
 * or rejects the edit based on the outcome. The tree's LabelEdit flag is shared between the two:
 * it is switched on to start the edit and off once the edit ends or setup fails.
 */
using System;
using Selratia.Domain.Abstractions.Factory;
using System.Windows.Forms;
using Selratia.Framework.Architecture;
using Selratia.Framework.Interfaces;
using Selratia.Localization.Abstractions;
using Selratia.Spectrometer.Legacy.Abstractions;
using Selratia.Ui.Message.Windows;

namespace Selratia.DataBrowser.DataBrowserCommands
{
    public class CommandSpectrometerGroupRename : CommandBase
    {
        private static readonly IColibriLogger Log =
            ServiceLocator.ObjectFactory?.Create<IColibriLogger>();

        private TreeView          treeView;
        private ISpectroDriverV2? spectroDriver;
        /// <summary>
        /// The label before editing, passed to the driver to name the group being renamed.
        /// </summary>
        private string            oldName;

        public CommandSpectrometerGroupRename(string name)
            : base(name)
        {
        }

        internal void Execute(SpectrometerNode selectedNode, ISpectroDriverV2? driver)
        {
            try
            {
                oldName          = selectedNode.Text;
                
                Log?.Info("CommandSpectrometerGroupRename " + selectedNode);

                this.spectroDriver = driver;

                this.treeView                     = selectedNode.TreeView;
                this.treeView.AfterLabelEdit += this.TreeView_AfterLabelEdit;

                this.treeView.LabelEdit = true;
                selectedNode.BeginEdit();
            }
            catch (Exception ex)
            {
                MessageBoxHelper.Instance.FatalError(ex);
                Log?.Error(this.Name, ex);
                this.treeView.LabelEdit = false;
            }
        }

        private void TreeView_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            // Edits that happen while LabelEdit is off were not started by Execute and are
            // ignored.
            if (!this.treeView.LabelEdit)
            {
                return;
            }

            // The edit is rejected unless every check passes. A null or empty label, a name a
            // sibling already uses, or a failed driver rename all keep the old text.
            bool cancelEdit = true;

            if (e.Node is SpectrometerNode selectedNode 
                && !String.IsNullOrEmpty(e.Label))
            {
                if (DataBrowserHelperWindows.NodeTextAlreadyExist(e.Node.Parent, e.Label))
                {
                    Message.Warning(LiteralsResx.NAME_ALREADY_EXIST);
                }
                else if (this.spectroDriver!.RenameGroupFolder(this.oldName, e.Label, out string newId))
                {
                    Log?.Info("CommandSpectrometerGroupRename -> " + e.Label);

                    cancelEdit    = false;
                    // The driver reports a new id for the renamed group, and it is stored as the
                    // node's Name.
                    selectedNode.Name = newId;
                }
            }

            e.CancelEdit = cancelEdit;
            this.treeView.LabelEdit = false;
        }
    }
}
