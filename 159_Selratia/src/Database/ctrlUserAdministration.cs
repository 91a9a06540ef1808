/*
 * Provides a user administration panel: a user list beside tabs that create, edit and delete users
 * and manage their group memberships and default groups. Init starts a background worker that
 * builds a GroupUserAdministration object. When the worker finishes, the user list and the name
 * boxes on every tab are bound to one sorted DataView, so selecting a user moves all of them
 * together. Each selection change reloads the member list, the available group list and the three
 * default group lookups. Edits go into the adminObject datasets and are written with
 * SaveUserAdministration. Default groups go to IUserState for the signed-in user, or to the group
 * settings stored under another user's name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Biz.Datasets;
using Selratia.Biz.LocalSettings.Windows;
using Selratia.Client;
using Selratia.Client.UI;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.Settings;
using Selratia.Domain.DbEntities.UserAggregate;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.RepositoryExtensions.Settings;
using Selratia.Framework.Interfaces;
using Selratia.Framework.SequentialGuids;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Message.DevExpressTranslation;
using Selratia.Ui.Message.Windows;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTab;
using Selratia.Domain.Abstractions.Factory;

namespace Selratia.Database
{
    /// <summary>
    /// Button handlers read adminObject, which stays null until the worker started by Init has
    /// completed.
    /// </summary>
    public class ctrlUserAdministration : XtraUserControl
    {
        /// <summary>
        /// Converts the trimmed password to ASCII bytes before hashing; any character outside ASCII
        /// is encoded as a '?' byte.
        /// </summary>
        private readonly ASCIIEncoding encoding;
        /// <summary>
        /// Hashes the password bytes; the Base64 text of the 20-byte digest is what gets stored in
        /// the Password column.
        /// </summary>
        private readonly System.Security.Cryptography.SHA1 sHhash;
        /// <summary>
        /// Eight spaces fill both edit password boxes to mean "unchanged"; btnSaveEdit_Click
        /// rehashes only when the password box no longer holds exactly this string.
        /// </summary>
        private const string MaskedPassword = "        ";
        readonly Literals lit = Literals.Instance;
        readonly MessageBoxHelper message = MessageBoxHelper.Instance;
        /// <summary>
        /// True while RunWorkerCompleted rebinds the user list, so that
        /// listBoxUser_SelectedValueChanged ignores the selection events raised by setting
        /// DataSource.
        /// </summary>
        private bool init;
        /// <summary>
        /// OID of the last user whose details were loaded. It starts as Guid.Empty, so the first
        /// real selection always loads, and repeated events for the same user are skipped.
        /// </summary>
        private Guid lastSelectedValue;
        /// <summary>
        /// Holds the users dataset, the membership rows and the available groups. It is created on
        /// the worker thread and used on the UI thread only after the worker completes.
        /// </summary>
        private GroupUserAdministration adminObject;
        private readonly BackgroundWorker userWorker;
        /// <summary>
        /// Supplied by the host; used to refresh the principal after the signed-in user's own
        /// default groups change.
        /// </summary>
        private MainController mainController;
        private readonly System.ComponentModel.Container components;

        /// <summary>
        /// Hidden from designer serialization, so the form designer never writes the controller
        /// into generated code.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public MainController MainController
        {
            get { return mainController; }
            set { mainController = value; }
        }

        /// <summary>
        /// Sets up the controls and keeps the three lookups out of translation. It tells the
        /// evaluation and ink match lookups which group settings field they represent and wires the
        /// worker; no data loads until Init is called.
        /// </summary>
        public ctrlUserAdministration()
        {
            InitializeComponent();
            LiteralsService.UntranslateLookUpEdits(this, defaultUserGroupLookup);
            LiteralsService.UntranslateLookUpEdits(this, evaluationGroupLookup);
            LiteralsService.UntranslateLookUpEdits(this, inkMatchGroupLookup);

            // GroupSelector picks which default-group OID of a group settings object each lookup
            // stands for; defaultUserGroupLookup is given no selector here.
            evaluationGroupLookup.GroupSelector = gs => gs.EvaluationDefaultGroupOid;
            inkMatchGroupLookup.GroupSelector = gs => gs.InkMatchDefaultGroupOid;
            encoding = new ASCIIEncoding();
            sHhash = System.Security.Cryptography.SHA1.Create();
            // One worker per control: DoWork builds the data, and RunWorkerCompleted binds it on
            // the UI thread.
            userWorker = new BackgroundWorker();
            userWorker.DoWork += userWorker_DoWork;
            userWorker.RunWorkerCompleted += userWorker_RunWorkerCompleted;
        }

        /// <summary>
        /// Builds GroupUserAdministration off the UI thread and touches no controls, since controls
        /// may only be used from the thread that created them.
        /// </summary>
        private void userWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            adminObject = new GroupUserAdministration();
        }

        /// <summary>
        /// Runs on the UI thread after DoWork has returned, so the freshly built dataset can now be
        /// bound to controls.
        /// </summary>
        private void userWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            init = true;
            // A single DataView sorted by name feeds the user list and all three name text boxes.
            // Because they share one currency manager, moving the selection in listBoxUser changes
            // what each text box shows.
            var dv = new DataView(adminObject.ColibriUsers.ColibriUser) {Sort = "Name Asc"};
            listBoxUser.BeginUpdate();
            listBoxUser.DataSource = dv;
            listBoxUser.DisplayMember = nameof(ColibriUserDS.ColibriUserRow.Name);
            listBoxUser.ValueMember = nameof(ColibriUserDS.ColibriUserRow.ColibriUser_OID);
            listBoxUser.EndUpdate();

            // DataSourceUpdateMode.Never means typing a new name does not write back to the row;
            // btnSaveEdit_Click copies the text into the row itself after checking for duplicates.
            textEditUserId_Edit.DataBindings.Clear();
            var binding = new System.Windows.Forms.Binding("Text", dv, nameof(ColibriUserDS.ColibriUserRow.Name))
            { DataSourceUpdateMode = System.Windows.Forms.DataSourceUpdateMode.Never };
            textEditUserId_Edit.DataBindings.Add(binding);

            // The delete and group tabs use the default update mode, but both boxes are read-only.
            textEditUserId_Delete.DataBindings.Clear();
            textEditUserId_Delete.DataBindings.Add("Text", dv, "Name");
            textEditUserId_UserGroup.DataBindings.Clear();
            textEditUserId_UserGroup.DataBindings.Add("Text", dv, "Name");

            // Starts the member list empty but with DisplayMember and ValueMember already set, so
            // UpdateUserGroupMemberList later only needs to swap DataSource.
            var userGroupMembers = new BindingList<UserGroupAssignment>();
            listBoxUserGroupMember.BeginUpdate();
            listBoxUserGroupMember.DataSource = userGroupMembers;
            listBoxUserGroupMember.DisplayMember = nameof(UserGroupAssignment.Name);
            listBoxUserGroupMember.ValueMember = nameof(UserGroupAssignment.GroupOid);
            listBoxUserGroupMember.EndUpdate();
            // Clears the flag, then loads the selected user by hand, since the events raised
            // during binding were ignored.
            init = false;
            listBoxUser_SelectedValueChanged(this, new EventArgs());
        }

        /// <summary>
        /// Call once after the control is created; calling it again while the worker is still busy
        /// makes RunWorkerAsync throw InvalidOperationException. The focus call returns before any
        /// data has loaded.
        /// </summary>
        public void Init()
        {
            userWorker.RunWorkerAsync();
            tabPageNewUser.Focus();
        }

        /// <summary>
        /// Copies the assignments, sorted by name, into a new BindingList and rebinds it, so the
        /// member list is rebuilt rather than edited in place. Empty input leaves the list empty.
        /// </summary>
        private void UpdateUserGroupMemberList(IReadOnlyList<UserGroupAssignment> userGroups)
        {
            var userGroupAssignments = new BindingList<UserGroupAssignment>();
            foreach (var assignment in userGroups.OrderBy(ug => ug.Name))
            {
                userGroupAssignments.Add(assignment);
            }
            listBoxUserGroupMember.BeginUpdate();
            listBoxUserGroupMember.DataSource = userGroupAssignments;
            listBoxUserGroupMember.EndUpdate();
        }

        /// <summary>
        /// Fires on every selection change, including those raised by rebinding. Full reloads
        /// happen only when the selected OID differs from lastSelectedValue.
        /// </summary>
        private void listBoxUser_SelectedValueChanged(object sender, EventArgs e)
        {
            if (init) return;
            // Skips states where SelectedValue is a DataRowView rather than the OID Guid that the
            // cast below needs.
            if (listBoxUser.SelectedValue is DataRowView) return;
            Guid selectedValue = (Guid)listBoxUser.SelectedValue;
            if (lastSelectedValue != selectedValue)
            {
                // The built-in administrator can be neither deleted nor renamed, so both the
                // delete tab and the name box are disabled for it.
                bool isAdmin = selectedValue == COLIBRI_USER.BuiltInAdministrator;
                tabPageDeleteUser.PageEnabled = !isAdmin;
                textEditUserId_Edit.Enabled = !isAdmin;

                var row = adminObject.ColibriUsers.ColibriUser.FindByColibriUser_OID(selectedValue);
                var userGroups = adminObject.GetColibriUserGroupForUser(row.ColibriUser_OID);
                UpdateUserGroupMemberList(userGroups);
                SetAvailableColibriUserGroups();
                // Resets both password boxes to the mask, so saving without typing keeps the
                // existing hash.
                textEditPassword_Edit.Text = MaskedPassword;
                textEditConfirm_Edit.Text = MaskedPassword;
                lastSelectedValue = selectedValue;
                ReloadDefaultUserGroupLookup(row);
            }
        }

        /// <summary>
        /// A null row means the user currently selected in the list; the add and remove handlers
        /// pass null. If no row exists for that OID, the lookups are left unchanged.
        /// </summary>
        private void ReloadDefaultUserGroupLookup(ColibriUserDS.ColibriUserRow colUserRow)
        {
            if (colUserRow is null)
            {
                Guid currentUserOid = (Guid)listBoxUser.SelectedValue;
                colUserRow = adminObject.ColibriUsers.ColibriUser.FindByColibriUser_OID(currentUserOid);
            }

            if (colUserRow is null)
                return;

            var userGroups = new List<Guid>();
            var currentUserOid2 = colUserRow.ColibriUser_OID;

            foreach (var ug in adminObject.GetColibriUserGroupForUser(currentUserOid2))
            {
                userGroups.Add(ug.GroupOid);
            }

            // Each lookup first receives the user's name, OID and group OIDs as a filter, and only
            // then its value. The value is set through SetValueSilently, and the EditValueChanged
            // handlers skip saving while a lookup reports UpdatingValue.
            defaultUserGroupLookup.UpdateUserFilter(colUserRow.Name, currentUserOid2, userGroups);
            evaluationGroupLookup.UpdateUserFilter(colUserRow.Name, currentUserOid2, userGroups);
            inkMatchGroupLookup.UpdateUserFilter(colUserRow.Name, currentUserOid2, userGroups);

            var ct = CancellationToken.None;

            // For the signed-in user the three values come from IUserState; for anyone else they
            // come from the group settings stored under that user's name.
            if (currentUserOid2 == ServiceLocator.ObjectFactory.Create<IUserState>().GetUserOid())
            {
                var userState = ServiceLocator.ObjectFactory.Create<IUserState>();
                var folderAccessGroup = userState.GetFolderAccessDefaultGroupOid(ServiceLocator.ObjectFactory.Create<IColibriLogger>());
                defaultUserGroupLookup.SetValueSilently(folderAccessGroup);
                evaluationGroupLookup.SetValueSilently(userState.GetEvaluationDefaultGroupOid(ct));
                inkMatchGroupLookup.SetValueSilently(userState.GetInkMatchDefaultGroupOid(ct));
            }
            else
            {
                var settingsRepository = ServiceLocator.ObjectFactory.Create<ISettingsRepository>();
                // The async load runs on the thread pool and is waited on with Result, so its
                // continuations never need the blocked UI thread. A failure arrives wrapped in an
                // AggregateException.
                var groupSettings = Task.Run(() => settingsRepository.LoadGroupSettingsAsync(colUserRow.Name, ct)).Result;
                var folderAccessGroup = groupSettings.FolderAccessGroupOid;
                defaultUserGroupLookup.SetValueSilently(folderAccessGroup);
                evaluationGroupLookup.SetValueSilently(groupSettings.EvaluationDefaultGroupOid);
                inkMatchGroupLookup.SetValueSilently(groupSettings.InkMatchDefaultGroupOid);
            }
        }

        /// <summary>
        /// Rebinds the all-groups list from AvailableColibriUserGroupsForUser, sorted by name. It
        /// is called after every selection change and every membership change.
        /// </summary>
        private void SetAvailableColibriUserGroups()
        {
            var dv = new DataView(adminObject.AvailableColibriUserGroupsForUser.ColibriUserGroup);
            dv.Sort = "Name Asc";
            listBoxAllUserGroup.BeginUpdate();
            listBoxAllUserGroup.DataSource = dv;
            listBoxAllUserGroup.DisplayMember = nameof(UserGroupDS.ColibriUserGroupRow.Name);
            listBoxAllUserGroup.ValueMember = nameof(UserGroupDS.ColibriUserGroupRow.ColibriUserGroup_OID);
            listBoxAllUserGroup.EndUpdate();
        }

        /// <summary>
        /// Checks run in this order: non-empty name, name not already used, password, confirmation,
        /// match. The first failure shows a message and returns with nothing changed. All checks
        /// use trimmed text, so " a " and "a" count as the same name.
        /// </summary>
        private void btnSaveNewUser_Click(object sender, EventArgs e)
        {
            if (textUserId_New.Text.Trim().Length == 0)
            {
                System.Windows.Forms.MessageBox.Show(lit.GetLiteral("ENTER_USER_ID"), lit.GetLiteral("ERROR"));
                textUserId_New.Focus();
                return;
            }

            // Doubling single quotes keeps a name such as O'Neil a valid filter literal, Name =
            // 'O''Neil'. The check runs against the rows held in memory.
            DataView dvUser = new DataView(adminObject.ColibriUsers.ColibriUser, "Name = '" + textUserId_New.Text.Trim().Replace("'", "''") + "' ", "Name", DataViewRowState.CurrentRows);
            if (dvUser.Count > 0)
            {
                System.Windows.Forms.MessageBox.Show(lit.GetLiteral("ENTER_EXIST"), lit.GetLiteral("ERROR"));
                textUserId_New.SelectAll();
                textUserId_New.Focus();
                return;
            }

            if (textPassword_New.Text.Trim().Length == 0)
            {
                System.Windows.Forms.MessageBox.Show(lit.GetLiteral("ENTER_PASSWORD"), lit.GetLiteral("ERROR"));
                textPassword_New.Focus();
                return;
            }

            if (textConfirmPassword_New.Text.Trim().Length == 0)
            {
                System.Windows.Forms.MessageBox.Show(lit.GetLiteral("CONFIRM_PASSWORD"), lit.GetLiteral("ERROR"));
                textConfirmPassword_New.Focus();
                return;
            }

            if ((textPassword_New.Text.Trim()) != (textConfirmPassword_New.Text.Trim()))
            {
                System.Windows.Forms.MessageBox.Show(lit.GetLiteral("CONFIRMATION_FAILED"), lit.GetLiteral("ERROR"));
                textConfirmPassword_New.Text = "";
                textPassword_New.Text = "";
                textPassword_New.Focus();
                return;
            }

            try
            {
                // Adds the user row and its membership row to the dataset, then saves both in one
                // call.
                var row = adminObject.ColibriUsers.ColibriUser.NewColibriUserRow();
                var newId = SequentialGuidCreator.NewGuid();
                row.ColibriUser_OID = newId;
                row.Name = textUserId_New.Text.Trim();
                // A password typed as " pw " is hashed as "pw"; the 20-byte digest becomes a
                // 28-character Base64 string.
                row.Password = Convert.ToBase64String(sHhash.ComputeHash(encoding.GetBytes(textPassword_New.Text.Trim())));
                adminObject.ColibriUsers.ColibriUser.AddColibriUserRow(row);
                // Every new user starts as a member of USER_GROUP.Default.
                adminObject.ColibriUsers.ColibriUserGroup_User.AddColibriUserGroup_UserRow(SequentialGuidCreator.NewGuid(), USER_GROUP.Default, row);
                // If saving throws, the new rows remain in the dataset and the typed values remain
                // in the boxes.
                adminObject.SaveUserAdministration();
                textUserId_New.Text = "";
                textPassword_New.Text = "";
                textConfirmPassword_New.Text = "";
                textUserId_New.Focus();
                message.Information(lit.GetLiteral("USER_ADDED"));
            }
            catch (Exception ex)
            {
                message.FatalError(ex);
            }
        }

        /// <summary>
        /// Renames the selected user and optionally resets the password, saves, then writes all
        /// three default groups. Any exception is shown as a fatal error.
        /// </summary>
        private void btnSaveEdit_Click(object sender, EventArgs e)
        {
            try
            {
                Guid selectedValue = (Guid)listBoxUser.SelectedValue;
                ColibriUserDS.ColibriUserRow row = adminObject.ColibriUsers.ColibriUser.FindByColibriUser_OID(selectedValue);
                // Compares the untrimmed new name, case-sensitively, with every other row, so a
                // duplicate is refused before the row changes.
                foreach (ColibriUserDS.ColibriUserRow colibriUserRow in adminObject.ColibriUsers.ColibriUser)
                {
                    if (colibriUserRow.ColibriUser_OID != selectedValue && colibriUserRow.Name == textEditUserId_Edit.Text)
                    {
                        System.Windows.Forms.MessageBox.Show(lit.GetLiteral("ENTER_EXIST"), lit.GetLiteral("ERROR"));
                        textEditUserId_Edit.Focus();
                        return;
                    }
                }

                row.Name = textEditUserId_Edit.Text;

                // Validation applies only once either box differs from the mask. Focusing a box
                // clears it, so entering a box and leaving it empty fails with ENTER_PASSWORD.
                if (textEditPassword_Edit.Text != MaskedPassword || textEditConfirm_Edit.Text != MaskedPassword)
                {
                    if (textEditPassword_Edit.Text.Trim().Length == 0)
                    {
                        System.Windows.Forms.MessageBox.Show(lit.GetLiteral("ENTER_PASSWORD"), lit.GetLiteral("ERROR"));
                        textEditPassword_Edit.Focus();
                        return;
                    }

                    if (textEditConfirm_Edit.Text.Trim().Length == 0)
                    {
                        System.Windows.Forms.MessageBox.Show(lit.GetLiteral("CONFIRM_PASSWORD"), lit.GetLiteral("ERROR"));
                        textEditConfirm_Edit.Focus();
                        return;
                    }

                    if (textEditPassword_Edit.Text.Trim() != textEditConfirm_Edit.Text.Trim())
                    {
                        System.Windows.Forms.MessageBox.Show(lit.GetLiteral("CONFIRMATION_FAILED"), lit.GetLiteral("ERROR"));
                        // A mismatch restores both boxes to the mask, which means "unchanged" on
                        // the next save.
                        textEditConfirm_Edit.Text = MaskedPassword;
                        textEditPassword_Edit.Text = MaskedPassword;
                        textEditPassword_Edit.Focus();
                        return;
                    }
                }

                // Only the password box decides whether to rehash; once past the checks above, its
                // trimmed text equals the confirmation.
                if (textEditPassword_Edit.Text != MaskedPassword)
                {
                    row.Password = Convert.ToBase64String(sHhash.ComputeHash(encoding.GetBytes(textEditPassword_Edit.Text.Trim())));
                }

                // Saves the rename as well, even when the password is unchanged.
                adminObject.SaveUserAdministration();
                textEditPassword_Edit.Text = MaskedPassword;
                textEditConfirm_Edit.Text = MaskedPassword;
                // Default groups are written only after the user row has been saved; each helper
                // decides between IUserState and the stored settings.
                SaveDefaultUserGroup();
                SaveEvaluationDefaultGroup();
                SaveInkMatchDefaultGroup();
                message.Information(lit.GetLiteral("USER_CHANGE_SUCCESSFUL"));
            }
            catch (Exception ex)
            {
                message.FatalError(ex);
            }
        }

        /// <summary>
        /// Refuses the built-in administrator; otherwise deletes the selected row and saves.
        /// </summary>
        private void btnDeleteUser_Click(object sender, EventArgs e)
        {
            if (COLIBRI_USER.BuiltInAdministrator == ((Guid)listBoxUser.SelectedValue))
            {
                MessageBoxHelper.Instance.Information("DELETE_ADMINISTRATOR_NOT_ALLOWED");
                return;
            }
            try
            {
                // Delete only marks the row; SaveUserAdministration removes it from storage. The
                // bound view shows current rows only, so the user drops out of the list.
                adminObject.ColibriUsers.ColibriUser.FindByColibriUser_OID((Guid)listBoxUser.SelectedValue).Delete();
                adminObject.SaveUserAdministration();
                message.Information(lit.GetLiteral("DELETE_SUCCESSFUL"));
            }
            catch (Exception ex)
            {
                message.FatalError(ex);
            }
        }

        /// <summary>
        /// Adds each selected group, saves once, then refreshes the available groups and the
        /// lookups. Any exception shows ADD_USERGROUP_FAILED and skips the refresh.
        /// </summary>
        private void btnAddUserGroup_Click(object sender, EventArgs e)
        {
            if (listBoxUser.SelectedValue is DataRowView || listBoxAllUserGroup.SelectedItem == null) return;
            try
            {
                // The all-groups list allows multi-extended selection, so several groups can be
                // added in one click.
                foreach (DataRowView drv in listBoxAllUserGroup.SelectedItems)
                {
                    UserGroupDS.ColibriUserGroupRow colibriUserGroupRow = (UserGroupDS.ColibriUserGroupRow)drv.Row;
                    AddUserGroup(colibriUserGroupRow);
                }
                adminObject.SaveUserAdministration();
            }
            catch (Exception)
            {
                message.Information(lit.GetLiteral("ADD_USERGROUP_FAILED"));
                listBoxAllUserGroup.Focus();
                return;
            }

            SetAvailableColibriUserGroups();
            ReloadDefaultUserGroupLookup(null);
        }

        /// <summary>
        /// Skips a group the user already belongs to, showing a message for each such group.
        /// Otherwise it adds the membership row and rebuilds the member list.
        /// </summary>
        private void AddUserGroup(UserGroupDS.ColibriUserGroupRow colibriUserGroupRow)
        {
            // Only current rows count, so a membership that was deleted but not yet saved does not
            // block adding it again.
            DataView dvExitUserGroup = new DataView(adminObject.ColibriUsers.ColibriUserGroup_User, "ColibriUser_OID = '" + ((Guid)listBoxUser.SelectedValue).ToString() + "' AND ColibriUserGroup_OID = '" + colibriUserGroupRow.ColibriUserGroup_OID.ToString() + "'", "", DataViewRowState.CurrentRows);
            if (dvExitUserGroup.Count > 0)
            {
                message.Information(lit.GetLiteral("USERGROUP_ALREADY_ASSIGNED"));
                listBoxAllUserGroup.Focus();
                return;
            }

            adminObject.ColibriUsers.ColibriUserGroup_User.AddColibriUserGroup_UserRow(SequentialGuidCreator.NewGuid(), colibriUserGroupRow.ColibriUserGroup_OID, (ColibriUserDS.ColibriUserRow)((DataRowView)listBoxUser.SelectedItem).Row);
            var selectedUserId = (Guid)listBoxUser.SelectedValue;
            var userGroups = adminObject.GetColibriUserGroupForUser(selectedUserId);
            UpdateUserGroupMemberList(userGroups);
        }

        /// <summary>
        /// Copies the selection first, because RemoveUserGroup rebinds listBoxUserGroupMember and
        /// that would change SelectedItems in the middle of the loop.
        /// </summary>
        private void btnRemoveUserGroup_Click(object sender, EventArgs e)
        {
            if (listBoxUser.SelectedValue is DataRowView) return;
            try
            {
                var selectedItems = new List<UserGroupAssignment>();
                foreach (var item in listBoxUserGroupMember.SelectedItems)
                {
                    if (item is UserGroupAssignment assignment)
                    {
                        selectedItems.Add(assignment);
                    }
                }
                foreach (var item in selectedItems)
                {
                    RemoveUserGroup(item);
                }
                adminObject.SaveUserAdministration();
            }
            catch (Exception)
            {
                message.Information(lit.GetLiteral("REMOVE_USERGROUP_FAILED"));
                listBoxUserGroupMember.Focus();
                return;
            }

            SetAvailableColibriUserGroups();
            ReloadDefaultUserGroupLookup(null);
        }

        /// <summary>
        /// Deletes every current membership row for this group and user, then rebuilds the member
        /// list from adminObject.
        /// </summary>
        private void RemoveUserGroup(UserGroupAssignment userGroup)
        {
            var groupOid = userGroup.GroupOid;
            DataView dvExitUserGroup = new DataView(adminObject.ColibriUsers.ColibriUserGroup_User, "ColibriUserGroup_OID = '" + groupOid + "' AND ColibriUser_OID = '" + ((Guid)listBoxUser.SelectedValue).ToString() + "'", "", DataViewRowState.CurrentRows);
            // Goes from the last index down, because each Delete drops a row from the view and
            // shifts later indexes. With two matches, index 1 is deleted first, then index 0.
            for (int i = dvExitUserGroup.Count; i > 0; i--)
            {
                dvExitUserGroup.Delete(i - 1);
            }

            var selectedUserId = (Guid)listBoxUser.SelectedValue;
            var userGroups = adminObject.GetColibriUserGroupForUser(selectedUserId);
            UpdateUserGroupMemberList(userGroups);
        }

        /// <summary>
        /// Fills both edit password boxes with the mask before any user is selected.
        /// </summary>
        private void ctrlUserAdministration_Load(object sender, EventArgs e)
        {
            textEditPassword_Edit.Text = MaskedPassword;
            textEditConfirm_Edit.Text = MaskedPassword;
        }

        /// <summary>
        /// Empties the box on focus so the user types into a blank field; the box then no longer
        /// matches the mask, which triggers validation on save.
        /// </summary>
        private void textEditPassword_Edit_Enter(object sender, EventArgs e)
        {
            textEditPassword_Edit.Text = "";
        }

        private void textEditConfirm_Edit_Enter(object sender, EventArgs e)
        {
            textEditConfirm_Edit.Text = "";
        }

        /// <summary>
        /// Does nothing when no group is chosen. The one chosen group is written to five settings:
        /// folder access, cost, tinting cost, tint strength and ingredient visibility.
        /// </summary>
        void SaveDefaultUserGroup()
        {
            if (defaultUserGroupLookup.EditValue != null)
            {
                var userToModify = (Guid)listBoxUser.SelectedValue;
                var ct = CancellationToken.None;
                var user = ServiceLocator.ObjectFactory.Create<IUserRepository>().GetSingle(userToModify, ct);
                var newDefaultGroup = (Guid)defaultUserGroupLookup.EditValue;
                var curr = ServiceLocator.ObjectFactory.Create<IUserState>();

                // For the signed-in user the values go to IUserState, the principal is refreshed
                // and the local UserSettings.DefaultGroup is saved. For other users the stored
                // group settings are loaded, changed and saved.
                if (userToModify == curr.GetUserOid())
                {
                    curr.SetFolderAccessDefaultGroupOid(newDefaultGroup, CancellationToken.None);
                    curr.SetCostDefaultGroupOid(newDefaultGroup, CancellationToken.None);
                    curr.SetTintingCostDefaultGroupOid(newDefaultGroup, CancellationToken.None);
                    curr.SetTintStrengthGroupOid(newDefaultGroup, CancellationToken.None);
                    curr.SetIngredientVisibilityGroupOid(newDefaultGroup, CancellationToken.None);
                    mainController.UpdatePrincipal();
                    UserSettings.Instance.DefaultGroup = curr.GetFolderAccessDefaultGroupOid(ServiceLocator.ObjectFactory.Create<IColibriLogger>());
                    UserSettings.Instance.Save();
                }
                else
                {
                    var settingsRepository = ServiceLocator.ObjectFactory.Create<ISettingsRepository>();
                    var groupSettings = Task.Run(() => settingsRepository.LoadGroupSettingsAsync(user.Name, ct)).Result;
                    groupSettings.FolderAccessGroupOid = newDefaultGroup;
                    groupSettings.CostGroupOid = newDefaultGroup;
                    groupSettings.TintingCostGroupOid = newDefaultGroup;
                    groupSettings.TintStrengthGroupOid = newDefaultGroup;
                    groupSettings.IngredientVisibilityGroupOid = newDefaultGroup;
                    if (!Task.Run(() => settingsRepository.SaveGroupSettingsAsync(groupSettings, user.Name, ct)).Result)
                    {
                        // A false result from SaveGroupSettingsAsync becomes an exception, which
                        // btnSaveEdit_Click shows as a fatal error.
                        throw new Exception("saving failed");
                    }
                }
            }
        }

        void SaveEvaluationDefaultGroup()
        {
            SaveOptionalDefaultGroup(
                evaluationGroupLookup,
                (userState, groupOid, ct) => userState.SetEvaluationDefaultGroupOid(groupOid, ct),
                (groupSettings, groupOid) => groupSettings.EvaluationDefaultGroupOid = groupOid);
        }

        void SaveInkMatchDefaultGroup()
        {
            SaveOptionalDefaultGroup(
                inkMatchGroupLookup,
                (userState, groupOid, ct) => userState.SetInkMatchDefaultGroupOid(groupOid, ct),
                (groupSettings, groupOid) => groupSettings.InkMatchDefaultGroupOid = groupOid);
        }

        /// <summary>
        /// Shared by the evaluation and ink match lookups; the two delegates say which field to set
        /// on IUserState or on GroupSettings. Unlike SaveDefaultUserGroup, a null EditValue is
        /// written as null, which clears that setting.
        /// </summary>
        void SaveOptionalDefaultGroup(
            DefaultUserGroupLookup lookup,
            Action<IUserState, Guid?, CancellationToken> setOnUserState,
            Action<GroupSettings, Guid?> setOnGroupSettings)
        {
            // Returns when SelectedValue is not a Guid, for example when nothing is selected or it
            // is a DataRowView.
            if (listBoxUser.SelectedValue is var obj && obj is Guid userId) { } else { return; }

            var ct = CancellationToken.None;
            var newValue = lookup.EditValue as Guid?;

            var curr = ServiceLocator.ObjectFactory.Create<IUserState>();

            if (userId == curr.GetUserOid())
            {
                setOnUserState(curr, newValue, ct);
                mainController.UpdatePrincipal();
            }
            else
            {
                var user = ServiceLocator.ObjectFactory.Create<IUserRepository>().GetSingle(userId, ct);
                var settingsRepository = ServiceLocator.ObjectFactory.Create<ISettingsRepository>();
                var groupSettings = Task.Run(() => settingsRepository.LoadGroupSettingsAsync(user.Name, ct)).Result;
                setOnGroupSettings(groupSettings, newValue);
                if (!Task.Run(() => settingsRepository.SaveGroupSettingsAsync(groupSettings, user.Name, ct)).Result)
                {
                    throw new Exception("saving failed");
                }
            }
        }

        /// <summary>
        /// Saves as soon as the user picks a value; changes made while UpdatingValue is true, as
        /// during a reload, are not saved.
        /// </summary>
        private void defaultUserGroupLookup_EditValueChanged(object sender, EventArgs e)
        {
            if (!defaultUserGroupLookup.UpdatingValue)
                SaveDefaultUserGroup();
        }

        private void evaluationGroupLookup_EditValueChanged(object sender, EventArgs e)
        {
            if (!evaluationGroupLookup.UpdatingValue)
                SaveEvaluationDefaultGroup();
        }

        private void inkMatchGroupLookup_EditValueChanged(object sender, EventArgs e)
        {
            if (!inkMatchGroupLookup.UpdatingValue)
                SaveInkMatchDefaultGroup();
        }

        /// <summary>
        /// Disposes the components container, if one exists, before the base control releases its
        /// child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ctrlUserAdministration));
            this.listBoxUser = new DevExpress.XtraEditors.ListBoxControl();
            this.tabPageNewUser = new DevExpress.XtraTab.XtraTabPage();
            this.UserIdLabel = new System.Windows.Forms.Label();
            this.btnSaveNewUser = new DevExpress.XtraEditors.SimpleButton();
            this.textConfirmPassword_New = new DevExpress.XtraEditors.TextEdit();
            this.textPassword_New = new DevExpress.XtraEditors.TextEdit();
            this.lblConfirmPasword_New = new DevExpress.XtraEditors.LabelControl();
            this.lblPassword_New = new DevExpress.XtraEditors.LabelControl();
            this.lblUserId_New = new DevExpress.XtraEditors.LabelControl();
            this.textUserId_New = new DevExpress.XtraEditors.TextEdit();
            this.tabPageEdit = new DevExpress.XtraTab.XtraTabPage();
            this.btnSaveResetPassword = new DevExpress.XtraEditors.SimpleButton();
            this.textEditConfirm_Edit = new DevExpress.XtraEditors.TextEdit();
            this.textEditPassword_Edit = new DevExpress.XtraEditors.TextEdit();
            this.label1 = new DevExpress.XtraEditors.LabelControl();
            this.label2 = new DevExpress.XtraEditors.LabelControl();
            this.label3 = new DevExpress.XtraEditors.LabelControl();
            this.textEditUserId_Edit = new DevExpress.XtraEditors.TextEdit();
            this.tabUserAdmin = new DevExpress.XtraTab.XtraTabControl();
            this.tabPageDeleteUser = new DevExpress.XtraTab.XtraTabPage();
            this.btnDeleteUser = new DevExpress.XtraEditors.SimpleButton();
            this.lblUserId_Delete = new DevExpress.XtraEditors.LabelControl();
            this.textEditUserId_Delete = new DevExpress.XtraEditors.TextEdit();
            this.tabUserGroup = new DevExpress.XtraTab.XtraTabPage();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.defaultUserGroupLookup = new Selratia.Client.UI.DefaultUserGroupLookup();
            this.evaluationGroupLookup = new Selratia.Client.UI.DefaultUserGroupLookup();
            this.inkMatchGroupLookup = new Selratia.Client.UI.DefaultUserGroupLookup();
            this.EvaluationGroupLbl = new System.Windows.Forms.Label();
            this.InkMatchGroupLbl = new System.Windows.Forms.Label();
            this.btnRemoveUserGroup = new DevExpress.XtraEditors.SimpleButton();
            this.btnAddUserGroup = new DevExpress.XtraEditors.SimpleButton();
            this.label6 = new DevExpress.XtraEditors.LabelControl();
            this.listBoxAllUserGroup = new DevExpress.XtraEditors.ListBoxControl();
            this.label5 = new DevExpress.XtraEditors.LabelControl();
            this.label4 = new DevExpress.XtraEditors.LabelControl();
            this.textEditUserId_UserGroup = new DevExpress.XtraEditors.TextEdit();
            this.listBoxUserGroupMember = new DevExpress.XtraEditors.ListBoxControl();
            this.PasswordLabel = new System.Windows.Forms.Label();
            this.ConfirmPasswordLabel = new System.Windows.Forms.Label();
            this.ConfPswLbl = new System.Windows.Forms.Label();
            this.PswEditLbl = new System.Windows.Forms.Label();
            this.UserIdEditLbl = new System.Windows.Forms.Label();
            this.UserIdLbl = new System.Windows.Forms.Label();
            this.MemberOfLbl = new System.Windows.Forms.Label();
            this.AvailableGroupsLbl = new System.Windows.Forms.Label();
            this.DefaultGroupLbl = new System.Windows.Forms.Label();
            this.UserIdDeleteLbl = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.listBoxUser)).BeginInit();
            this.tabPageNewUser.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textConfirmPassword_New.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textPassword_New.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textUserId_New.Properties)).BeginInit();
            this.tabPageEdit.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textEditConfirm_Edit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditPassword_Edit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditUserId_Edit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tabUserAdmin)).BeginInit();
            this.tabUserAdmin.SuspendLayout();
            this.tabPageDeleteUser.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textEditUserId_Delete.Properties)).BeginInit();
            this.tabUserGroup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.defaultUserGroupLookup.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.evaluationGroupLookup.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.inkMatchGroupLookup.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.listBoxAllUserGroup)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditUserId_UserGroup.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.listBoxUserGroupMember)).BeginInit();
            this.SuspendLayout();
            // 
            // listBoxUser
            // 
            this.listBoxUser.ItemHeight = 15;
            resources.ApplyResources(this.listBoxUser, "listBoxUser");
            this.listBoxUser.Name = "listBoxUser";
            this.listBoxUser.SelectedValueChanged += new System.EventHandler(this.listBoxUser_SelectedValueChanged);
            // 
            // tabPageNewUser
            // 
            this.tabPageNewUser.Controls.Add(this.ConfirmPasswordLabel);
            this.tabPageNewUser.Controls.Add(this.PasswordLabel);
            this.tabPageNewUser.Controls.Add(this.UserIdLabel);
            this.tabPageNewUser.Controls.Add(this.btnSaveNewUser);
            this.tabPageNewUser.Controls.Add(this.textConfirmPassword_New);
            this.tabPageNewUser.Controls.Add(this.textPassword_New);
            this.tabPageNewUser.Controls.Add(this.lblConfirmPasword_New);
            this.tabPageNewUser.Controls.Add(this.lblPassword_New);
            this.tabPageNewUser.Controls.Add(this.lblUserId_New);
            this.tabPageNewUser.Controls.Add(this.textUserId_New);
            this.tabPageNewUser.Name = "tabPageNewUser";
            resources.ApplyResources(this.tabPageNewUser, "tabPageNewUser");
            // 
            // UserIdLabel
            // 
            resources.ApplyResources(this.UserIdLabel, "UserIdLabel");
            this.UserIdLabel.Name = "UserIdLabel";
            // 
            // btnSaveNewUser
            // 
            this.btnSaveNewUser.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.btnSaveNewUser, "btnSaveNewUser");
            this.btnSaveNewUser.Name = "btnSaveNewUser";
            this.btnSaveNewUser.Click += new System.EventHandler(this.btnSaveNewUser_Click);
            // 
            // textConfirmPassword_New
            // 
            resources.ApplyResources(this.textConfirmPassword_New, "textConfirmPassword_New");
            this.textConfirmPassword_New.Name = "textConfirmPassword_New";
            this.textConfirmPassword_New.Properties.PasswordChar = '*';
            // 
            // textPassword_New
            // 
            resources.ApplyResources(this.textPassword_New, "textPassword_New");
            this.textPassword_New.Name = "textPassword_New";
            this.textPassword_New.Properties.PasswordChar = '*';
            // 
            // lblConfirmPasword_New
            // 
            resources.ApplyResources(this.lblConfirmPasword_New, "lblConfirmPasword_New");
            this.lblConfirmPasword_New.Name = "lblConfirmPasword_New";
            // 
            // lblPassword_New
            // 
            resources.ApplyResources(this.lblPassword_New, "lblPassword_New");
            this.lblPassword_New.Name = "lblPassword_New";
            // 
            // lblUserId_New
            // 
            resources.ApplyResources(this.lblUserId_New, "lblUserId_New");
            this.lblUserId_New.Name = "lblUserId_New";
            // 
            // textUserId_New
            // 
            resources.ApplyResources(this.textUserId_New, "textUserId_New");
            this.textUserId_New.Name = "textUserId_New";
            // 
            // tabPageEdit
            // 
            this.tabPageEdit.Controls.Add(this.ConfPswLbl);
            this.tabPageEdit.Controls.Add(this.PswEditLbl);
            this.tabPageEdit.Controls.Add(this.UserIdEditLbl);
            this.tabPageEdit.Controls.Add(this.btnSaveResetPassword);
            this.tabPageEdit.Controls.Add(this.textEditConfirm_Edit);
            this.tabPageEdit.Controls.Add(this.textEditPassword_Edit);
            this.tabPageEdit.Controls.Add(this.label1);
            this.tabPageEdit.Controls.Add(this.label2);
            this.tabPageEdit.Controls.Add(this.label3);
            this.tabPageEdit.Controls.Add(this.textEditUserId_Edit);
            this.tabPageEdit.Name = "tabPageEdit";
            resources.ApplyResources(this.tabPageEdit, "tabPageEdit");
            // 
            // btnSaveResetPassword
            // 
            this.btnSaveResetPassword.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.btnSaveResetPassword, "btnSaveResetPassword");
            this.btnSaveResetPassword.Name = "btnSaveResetPassword";
            this.btnSaveResetPassword.Click += new System.EventHandler(this.btnSaveEdit_Click);
            // 
            // textEditConfirm_Edit
            // 
            resources.ApplyResources(this.textEditConfirm_Edit, "textEditConfirm_Edit");
            this.textEditConfirm_Edit.Name = "textEditConfirm_Edit";
            this.textEditConfirm_Edit.Properties.PasswordChar = '*';
            this.textEditConfirm_Edit.Enter += new System.EventHandler(this.textEditConfirm_Edit_Enter);
            // 
            // textEditPassword_Edit
            // 
            resources.ApplyResources(this.textEditPassword_Edit, "textEditPassword_Edit");
            this.textEditPassword_Edit.Name = "textEditPassword_Edit";
            this.textEditPassword_Edit.Properties.PasswordChar = '*';
            this.textEditPassword_Edit.Enter += new System.EventHandler(this.textEditPassword_Edit_Enter);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // textEditUserId_Edit
            // 
            resources.ApplyResources(this.textEditUserId_Edit, "textEditUserId_Edit");
            this.textEditUserId_Edit.Name = "textEditUserId_Edit";
            this.textEditUserId_Edit.Properties.AllowFocused = false;
            // 
            // tabUserAdmin
            // 
            resources.ApplyResources(this.tabUserAdmin, "tabUserAdmin");
            this.tabUserAdmin.Name = "tabUserAdmin";
            this.tabUserAdmin.SelectedTabPage = this.tabPageNewUser;
            this.tabUserAdmin.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.tabPageNewUser,
            this.tabPageEdit,
            this.tabPageDeleteUser,
            this.tabUserGroup});
            // 
            // tabPageDeleteUser
            // 
            this.tabPageDeleteUser.Controls.Add(this.UserIdDeleteLbl);
            this.tabPageDeleteUser.Controls.Add(this.btnDeleteUser);
            this.tabPageDeleteUser.Controls.Add(this.lblUserId_Delete);
            this.tabPageDeleteUser.Controls.Add(this.textEditUserId_Delete);
            this.tabPageDeleteUser.Name = "tabPageDeleteUser";
            resources.ApplyResources(this.tabPageDeleteUser, "tabPageDeleteUser");
            // 
            // btnDeleteUser
            // 
            this.btnDeleteUser.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.btnDeleteUser, "btnDeleteUser");
            this.btnDeleteUser.Name = "btnDeleteUser";
            this.btnDeleteUser.Click += new System.EventHandler(this.btnDeleteUser_Click);
            // 
            // lblUserId_Delete
            // 
            resources.ApplyResources(this.lblUserId_Delete, "lblUserId_Delete");
            this.lblUserId_Delete.Name = "lblUserId_Delete";
            // 
            // textEditUserId_Delete
            // 
            resources.ApplyResources(this.textEditUserId_Delete, "textEditUserId_Delete");
            this.textEditUserId_Delete.Name = "textEditUserId_Delete";
            this.textEditUserId_Delete.Properties.AllowFocused = false;
            this.textEditUserId_Delete.Properties.ReadOnly = true;
            // 
            // tabUserGroup
            // 
            this.tabUserGroup.Controls.Add(this.InkMatchGroupLbl);
            this.tabUserGroup.Controls.Add(this.EvaluationGroupLbl);
            this.tabUserGroup.Controls.Add(this.inkMatchGroupLookup);
            this.tabUserGroup.Controls.Add(this.evaluationGroupLookup);
            this.tabUserGroup.Controls.Add(this.DefaultGroupLbl);
            this.tabUserGroup.Controls.Add(this.AvailableGroupsLbl);
            this.tabUserGroup.Controls.Add(this.MemberOfLbl);
            this.tabUserGroup.Controls.Add(this.UserIdLbl);
            this.tabUserGroup.Controls.Add(this.labelControl1);
            this.tabUserGroup.Controls.Add(this.defaultUserGroupLookup);
            this.tabUserGroup.Controls.Add(this.btnRemoveUserGroup);
            this.tabUserGroup.Controls.Add(this.btnAddUserGroup);
            this.tabUserGroup.Controls.Add(this.label6);
            this.tabUserGroup.Controls.Add(this.listBoxAllUserGroup);
            this.tabUserGroup.Controls.Add(this.label5);
            this.tabUserGroup.Controls.Add(this.label4);
            this.tabUserGroup.Controls.Add(this.textEditUserId_UserGroup);
            this.tabUserGroup.Controls.Add(this.listBoxUserGroupMember);
            this.tabUserGroup.Name = "tabUserGroup";
            resources.ApplyResources(this.tabUserGroup, "tabUserGroup");
            // 
            // labelControl1
            // 
            resources.ApplyResources(this.labelControl1, "labelControl1");
            this.labelControl1.Name = "labelControl1";
            // 
            // defaultUserGroupLookup
            // 
            resources.ApplyResources(this.defaultUserGroupLookup, "defaultUserGroupLookup");
            this.defaultUserGroupLookup.Name = "defaultUserGroupLookup";
            this.defaultUserGroupLookup.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("defaultUserGroupLookup.Properties.Buttons"))))});
            this.defaultUserGroupLookup.Properties.NullText = resources.GetString("defaultUserGroupLookup.Properties.NullText");
            this.defaultUserGroupLookup.EditValueChanged += new System.EventHandler(this.defaultUserGroupLookup_EditValueChanged);
            // 
            // evaluationGroupLookup
            // 
            resources.ApplyResources(this.evaluationGroupLookup, "evaluationGroupLookup");
            this.evaluationGroupLookup.Name = "evaluationGroupLookup";
            this.evaluationGroupLookup.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton((DevExpress.XtraEditors.Controls.ButtonPredefines)(-5)),
            new DevExpress.XtraEditors.Controls.EditorButton((DevExpress.XtraEditors.Controls.ButtonPredefines)10)});
            this.evaluationGroupLookup.Properties.NullText = resources.GetString("evaluationGroupLookup.Properties.NullText");
            this.evaluationGroupLookup.EditValueChanged += new System.EventHandler(this.evaluationGroupLookup_EditValueChanged);
            // 
            // inkMatchGroupLookup
            // 
            resources.ApplyResources(this.inkMatchGroupLookup, "inkMatchGroupLookup");
            this.inkMatchGroupLookup.Name = "inkMatchGroupLookup";
            this.inkMatchGroupLookup.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton((DevExpress.XtraEditors.Controls.ButtonPredefines)(-5)),
            new DevExpress.XtraEditors.Controls.EditorButton((DevExpress.XtraEditors.Controls.ButtonPredefines)10)});
            this.inkMatchGroupLookup.Properties.NullText = resources.GetString("inkMatchGroupLookup.Properties.NullText");
            this.inkMatchGroupLookup.EditValueChanged += new System.EventHandler(this.inkMatchGroupLookup_EditValueChanged);
            // 
            // btnRemoveUserGroup
            // 
            this.btnRemoveUserGroup.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.btnRemoveUserGroup, "btnRemoveUserGroup");
            this.btnRemoveUserGroup.Name = "btnRemoveUserGroup";
            this.btnRemoveUserGroup.Click += new System.EventHandler(this.btnRemoveUserGroup_Click);
            // 
            // btnAddUserGroup
            // 
            this.btnAddUserGroup.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.btnAddUserGroup, "btnAddUserGroup");
            this.btnAddUserGroup.Name = "btnAddUserGroup";
            this.btnAddUserGroup.Click += new System.EventHandler(this.btnAddUserGroup_Click);
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // listBoxAllUserGroup
            // 
            this.listBoxAllUserGroup.ItemHeight = 15;
            resources.ApplyResources(this.listBoxAllUserGroup, "listBoxAllUserGroup");
            this.listBoxAllUserGroup.Name = "listBoxAllUserGroup";
            this.listBoxAllUserGroup.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // textEditUserId_UserGroup
            // 
            resources.ApplyResources(this.textEditUserId_UserGroup, "textEditUserId_UserGroup");
            this.textEditUserId_UserGroup.Name = "textEditUserId_UserGroup";
            this.textEditUserId_UserGroup.Properties.AllowFocused = false;
            this.textEditUserId_UserGroup.Properties.ReadOnly = true;
            // 
            // listBoxUserGroupMember
            // 
            this.listBoxUserGroupMember.ItemHeight = 15;
            resources.ApplyResources(this.listBoxUserGroupMember, "listBoxUserGroupMember");
            this.listBoxUserGroupMember.Name = "listBoxUserGroupMember";
            this.listBoxUserGroupMember.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            // 
            // PasswordLabel
            // 
            resources.ApplyResources(this.PasswordLabel, "PasswordLabel");
            this.PasswordLabel.Name = "PasswordLabel";
            // 
            // ConfirmPasswordLabel
            // 
            resources.ApplyResources(this.ConfirmPasswordLabel, "ConfirmPasswordLabel");
            this.ConfirmPasswordLabel.Name = "ConfirmPasswordLabel";
            // 
            // ConfPswLbl
            // 
            resources.ApplyResources(this.ConfPswLbl, "ConfPswLbl");
            this.ConfPswLbl.Name = "ConfPswLbl";
            // 
            // PswEditLbl
            // 
            resources.ApplyResources(this.PswEditLbl, "PswEditLbl");
            this.PswEditLbl.Name = "PswEditLbl";
            // 
            // UserIdEditLbl
            // 
            resources.ApplyResources(this.UserIdEditLbl, "UserIdEditLbl");
            this.UserIdEditLbl.Name = "UserIdEditLbl";
            // 
            // UserIdLbl
            // 
            resources.ApplyResources(this.UserIdLbl, "UserIdLbl");
            this.UserIdLbl.Name = "UserIdLbl";
            // 
            // MemberOfLbl
            // 
            resources.ApplyResources(this.MemberOfLbl, "MemberOfLbl");
            this.MemberOfLbl.Name = "MemberOfLbl";
            // 
            // AvailableGroupsLbl
            // 
            resources.ApplyResources(this.AvailableGroupsLbl, "AvailableGroupsLbl");
            this.AvailableGroupsLbl.Name = "AvailableGroupsLbl";
            // 
            // DefaultGroupLbl
            // 
            resources.ApplyResources(this.DefaultGroupLbl, "DefaultGroupLbl");
            this.DefaultGroupLbl.Name = "DefaultGroupLbl";
            // 
            // EvaluationGroupLbl
            // 
            resources.ApplyResources(this.EvaluationGroupLbl, "EvaluationGroupLbl");
            this.EvaluationGroupLbl.Name = "EvaluationGroupLbl";
            // 
            // InkMatchGroupLbl
            // 
            resources.ApplyResources(this.InkMatchGroupLbl, "InkMatchGroupLbl");
            this.InkMatchGroupLbl.Name = "InkMatchGroupLbl";
            // 
            // UserIdDeleteLbl
            // 
            resources.ApplyResources(this.UserIdDeleteLbl, "UserIdDeleteLbl");
            this.UserIdDeleteLbl.Name = "UserIdDeleteLbl";
            // 
            // ctrlUserAdministration
            // 
            this.Controls.Add(this.listBoxUser);
            this.Controls.Add(this.tabUserAdmin);
            this.Name = "ctrlUserAdministration";
            resources.ApplyResources(this, "$this");
            this.Load += new System.EventHandler(this.ctrlUserAdministration_Load);
            ((System.ComponentModel.ISupportInitialize)(this.listBoxUser)).EndInit();
            this.tabPageNewUser.ResumeLayout(false);
            this.tabPageNewUser.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textConfirmPassword_New.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textPassword_New.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textUserId_New.Properties)).EndInit();
            this.tabPageEdit.ResumeLayout(false);
            this.tabPageEdit.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textEditConfirm_Edit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditPassword_Edit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditUserId_Edit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tabUserAdmin)).EndInit();
            this.tabUserAdmin.ResumeLayout(false);
            this.tabPageDeleteUser.ResumeLayout(false);
            this.tabPageDeleteUser.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textEditUserId_Delete.Properties)).EndInit();
            this.tabUserGroup.ResumeLayout(false);
            this.tabUserGroup.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.defaultUserGroupLookup.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.evaluationGroupLookup.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.inkMatchGroupLookup.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.listBoxAllUserGroup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditUserId_UserGroup.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.listBoxUserGroupMember)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// Its SelectedValue is the selected user's OID, the key that every handler in this control
        /// reads.
        /// </summary>
        private ListBoxControl listBoxUser;

        private TextEdit textConfirmPassword_New;
        private TextEdit textPassword_New;
        private LabelControl lblConfirmPasword_New;
        private LabelControl lblPassword_New;
        private LabelControl lblUserId_New;
        private TextEdit textUserId_New;

        private XtraTabPage tabPageEdit;
        private LabelControl label1;
        private LabelControl label2;
        private LabelControl label3;
        private XtraTabControl tabUserAdmin;
        private TextEdit textEditConfirm_Edit;
        private TextEdit textEditPassword_Edit;
        /// <summary>
        /// Shows the selected name through a one-way binding; btnSaveEdit_Click reads its Text as
        /// the new name.
        /// </summary>
        private TextEdit textEditUserId_Edit;
        private LabelControl lblUserId_Delete;
        private TextEdit textEditUserId_Delete;
        private XtraTabPage tabPageNewUser;
        private XtraTabPage tabPageDeleteUser;
        private SimpleButton btnSaveNewUser;
        /// <summary>
        /// Its Click event runs btnSaveEdit_Click, which saves both the rename and any password
        /// reset.
        /// </summary>
        private SimpleButton btnSaveResetPassword;
        private SimpleButton btnDeleteUser;

        private XtraTabPage tabUserGroup;
        /// <summary>
        /// Holds UserGroupAssignment items, with GroupOid as the value; it is rebuilt by
        /// UpdateUserGroupMemberList.
        /// </summary>
        private ListBoxControl listBoxUserGroupMember;
        private LabelControl label5;
        private LabelControl label4;
        private TextEdit textEditUserId_UserGroup;
        private LabelControl label6;
        /// <summary>
        /// Bound to a name-sorted view of the groups available to the selected user; supports
        /// multi-extended selection.
        /// </summary>
        private ListBoxControl listBoxAllUserGroup;
        private SimpleButton btnRemoveUserGroup;
        private SimpleButton btnAddUserGroup;
        private LabelControl labelControl1;
        /// <summary>
        /// Sets the folder access, cost, tinting cost, tint strength and ingredient visibility
        /// groups together.
        /// </summary>
        private DefaultUserGroupLookup defaultUserGroupLookup;
        /// <summary>
        /// Uses EvaluationDefaultGroupOid as its GroupSelector; it is saved through
        /// SaveOptionalDefaultGroup and may be cleared to null.
        /// </summary>
        private DefaultUserGroupLookup evaluationGroupLookup;
        private DefaultUserGroupLookup inkMatchGroupLookup;
        private System.Windows.Forms.Label EvaluationGroupLbl;
        private System.Windows.Forms.Label InkMatchGroupLbl;
        private System.Windows.Forms.Label UserIdLabel;
        private System.Windows.Forms.Label PasswordLabel;
        private System.Windows.Forms.Label ConfirmPasswordLabel;
        private System.Windows.Forms.Label ConfPswLbl;
        private System.Windows.Forms.Label PswEditLbl;
        private System.Windows.Forms.Label UserIdEditLbl;
        private System.Windows.Forms.Label MemberOfLbl;
        private System.Windows.Forms.Label UserIdLbl;
        private System.Windows.Forms.Label UserIdDeleteLbl;
        private System.Windows.Forms.Label DefaultGroupLbl;
        private System.Windows.Forms.Label AvailableGroupsLbl;
    }
}
