/*
 * Lets the user choose the user group stored in DispenserUI.UserGroupForPriceCalcOid. Init sets
 * both IsEnabled and IsVisible from TintingAllowed. Execute checks that permission again, preloads
 * the lookup with the current group, and shows UserGroupSelectionForm as a modal dialog. It writes
 * the selected group back only when the dialog was not cancelled. Errors go to
 * MessageBoxHelper.FatalError.
 */
using System;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using System.ComponentModel;
using System.Windows.Forms;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Client.UI;
using Selratia.Dispenser;
using Selratia.Permissions;
using Microsoft.ApplicationBlocks.UIProcess;
using Microsoft.ApplicationBlocks.UIProcess.WinForms;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Framework;
using Selratia.Framework.Interfaces;
using Selratia.Ui.Message.Windows;

namespace Selratia.Client.MenuCommands
{
    public class SetPriceUserGroupCommand : AbstractCommand
    {
        #region Constructors

        /// <summary>
        /// A command of MainController's own list (not kept in UIP State): no state, no key, so it raises
        /// no state change events.
        /// </summary>
        public SetPriceUserGroupCommand() : this(null, null)
        {
        }

        /// <summary>
        /// The parameterless constructor chains here with null state and key.
        /// </summary>
        public SetPriceUserGroupCommand(State state, string key) : base(state, key) { }
        #endregion

        #region Private Members

        /// <summary>
        /// Shared static logger. Every call uses ?. because ObjectFactory or the logger may be
        /// null.
        /// </summary>
        private static readonly IColibriLogger Log = ObjectFactory?.Create<IColibriLogger>();

        #endregion

        #region Public Methods

        [TaskMethod(TaskTypes.ExecuteAction, "SetPriceUserGroupCommand.Execute")]
        public override void Init()
        {
            var principal = ObjectFactory.Create<IUserState>().Principal;
            // Both flags come from the same permission, so the item is either shown and enabled or
            // hidden and disabled.
            IsEnabled = principal.HasColibriPermission(Permission.TintingAllowed);
            IsVisible = principal.HasColibriPermission(Permission.TintingAllowed);
            Log?.DebugFormat("SetPriceUserGroupCommand.IsVisible = {0}", IsVisible);
        }

        [TaskEntry(TaskTypes.ExecuteAction)]
        public override void Execute(ControllerBase controller, BackgroundWorker worker) { }

        [TaskEntry(TaskTypes.ExecuteAction)]
        public void Execute(TaskArgumentsHolder args, bool showInTaskbar = false)
        {
            if (!ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.TintingAllowed))
                return;

            try
            {
                var userGroupSelectionForm = new UserGroupSelectionForm();
                
                
                // Seeding the lookup with the stored value makes the dialog open on the group
                // currently in use.
                userGroupSelectionForm.userGroupLookup.EditValue = DispenserUI.UserGroupForPriceCalcOid;


                if (showInTaskbar)
                    userGroupSelectionForm.ShowInTaskbar = true;
                
                
                Log?.Info("userGroupSelectionForm.Show");

                // The dialog is modal, so Execute waits here until it closes and can read the
                // selection right afterwards.
                var showDialogResult = userGroupSelectionForm.ShowDialog();

                // Every result except Cancel commits the choice: OK, Yes or Abort all write
                // selectedUserGroupOid back. Cancel leaves the stored group unchanged.
                if (showDialogResult != DialogResult.Cancel)
                {
                    Log?.Info("userGroupSelectionForm done" +
                                    userGroupSelectionForm.DialogResult.ToString() + " " +
                                    userGroupSelectionForm.selectedUserGroupOid.ToString());
                    // The shared DispenserUI value is replaced, so later readers of
                    // UserGroupForPriceCalcOid see the new group.
                    DispenserUI.UserGroupForPriceCalcOid = userGroupSelectionForm.selectedUserGroupOid;
                }
            }
            catch (Exception ex)
            {
                MessageBoxHelper.Instance.FatalError(ex);
            }
        }
        
        #endregion
    }
}
