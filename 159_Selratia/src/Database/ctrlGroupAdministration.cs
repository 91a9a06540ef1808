/*
 * Runs a user control for managing user groups: creating, renaming, labelling and deleting groups,
 * assigning roles, linking groups to directory groups, and editing the LDAP settings. Init starts
 * two background workers. One builds the GroupUserAdministration object, whose tables feed the
 * group list and every group-bound field through one shared sorted DataView. The other reads the
 * LDAP config and directory groups into configObject and configDs. The completion handlers update
 * controls, so Init must be called from the UI thread, and the button handlers read adminObject,
 * so they depend on userWorker having finished. Changes to groups and roles are made to rows in
 * adminObject's tables and persisted with SaveGroupAdministration, while group labels go through a
 * separately created service that is waited on synchronously.
 */
using System;
using DevExpress.XtraEditors;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data;
using System.Security.Principal;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Biz.Datasets;
using Selratia.DataLayer;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Constants;
using Selratia.Framework.SequentialGuids;
using Selratia.Ui.Message.Windows;
using Selratia.Localization.Abstractions;
using Language = Selratia.Localization.Abstractions.Literals;

namespace Selratia.Database
{
    public partial class ctrlGroupAdministration : XtraUserControl
    {
        /// <summary>
        /// True while the group bindings are being rebuilt. listBoxUser_SelectedValueChanged
        /// returns at once while it is set, so the selection events raised by assigning the data
        /// source don't load roles for a half-bound list.
        /// </summary>
        private bool init;
        /// <summary>
        /// Same role as init for the two directory group lists; it keeps
        /// listBoxADGroupsForPattern_SelectedValueChanged from overwriting the link boxes while
        /// those lists are rebound.
        /// </summary>
        private bool initAdsGroup;
        /// <summary>
        /// The group whose roles were last loaded. It starts as Guid.Empty, so the first real
        /// selection loads roles; re-running the handler for the same group only refreshes its
        /// label.
        /// </summary>
        private Guid lastSelectedValue;
        /// <summary>
        /// Assigned on the worker thread and null until userWorker has run.
        /// </summary>
        private GroupUserAdministration adminObject;
        private ConfigDO configObject;
        /// <summary>
        /// Set only by a successful directory worker run, together with configObject. While it is
        /// null, btnSetADSPattern_Click does nothing.
        /// </summary>
        private LDAPConfigDS configDs;

        private readonly Language lit = Language.Instance;
        private readonly MessageBoxHelper message = MessageBoxHelper.Instance;

        public ctrlGroupAdministration()
        {
            // userWorker is a readonly field declared with the designer fields; assigning it in
            // the constructor is allowed. Nothing is loaded until Init is called.
            InitializeComponent();
            this.userWorker = new System.ComponentModel.BackgroundWorker();
            this.userWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.userWorker_DoWork);
            this.userWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.userWorker_RunWorkerCompleted);
        }

        private void userWorker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            // Builds the administration object off the UI thread; the completion handler below
            // reads its tables.
            this.adminObject = new GroupUserAdministration();
        }

        private void userWorker_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            // Suppresses the selection handler while the data source and bindings change below.
            this.init = true;

            //Alle Gruppen
            var bs1 = new DataView(this.adminObject.ColibriUserGroups.ColibriUserGroup, "", "Name Asc", DataViewRowState.CurrentRows);
            // bs1 is a Name-sorted view of the current group rows, and every binding below uses
            // this same view. All text boxes and the type combo therefore follow the row selected
            // in listBoxGroup through one shared currency position.
            this.listBoxGroup.BeginUpdate();
            this.listBoxGroup.DataSource = bs1;
            this.listBoxGroup.DisplayMember = "Name";
            this.listBoxGroup.ValueMember = "ColibriUserGroup_OID";
            this.listBoxGroup.EndUpdate();

            this.textEditGroup_Delete.DataBindings.Clear();
            this.textEditGroup_Delete.DataBindings.Add("Text", bs1, "Name");

            this.textEditGroupName.DataBindings.Clear();
            // Never keeps a typed name out of the row until simpleButtonEditSave_Click writes it,
            // after its duplicate-name check.
            this.textEditGroupName.DataBindings.Add("Text", bs1, "Name", false, DataSourceUpdateMode.Never);

            // Items are replaced with localized literals: index 0 is the default type and index 1
            // the partner type. SelectedIndex is bound to the Type column, and new groups get Type
            // 0.
            this.comboBoxGroupType.Properties.Items.Clear();
            this.comboBoxGroupType.Properties.Items.Add(this.lit.GetLiteral("FOLDER_TYPE_DEFAULT"));
            this.comboBoxGroupType.Properties.Items.Add(this.lit.GetLiteral("FOLDER_TYPE_PARTNER"));
            this.comboBoxGroupType.DataBindings.Clear();
            this.comboBoxGroupType.DataBindings.Add("SelectedIndex", bs1, "Type");

            this.comboBoxGroupLabel.Properties.Items.Clear();
            // The combo index is cast to and from ColibriUserGroupLabelType elsewhere.
            // Enum.GetValues returns the values in ascending numeric order, so position n matches
            // value n only when the values run 0, 1, 2 without gaps.
            foreach (ColibriUserGroupLabelType label in Enum.GetValues(typeof(ColibriUserGroupLabelType)))
            {
                this.comboBoxGroupLabel.Properties.Items.Add(label.ToString());
            }
            // Placeholder until the selection handler reads the stored label for the group.
            this.comboBoxGroupLabel.SelectedIndex = 0;
            this.textEditGroup_SetRole.DataBindings.Clear();
            this.textEditGroup_SetRole.DataBindings.Add("Text", bs1, "Name");

            this.textEditGroup_ADS.DataBindings.Clear();
            this.textEditGroup_ADS.DataBindings.Add("Text", bs1, "Name");

            this.textEditGroup_Link.DataBindings.Clear();
            this.textEditGroup_Link.DataBindings.Add("Text", bs1, "ExternalLink");

            this.textEditGroup_LinkName.DataBindings.Clear();
            // Never again, because btnADSAssignGroup_Click compares this box with the selected
            // directory group and saves it explicitly.
            this.textEditGroup_LinkName.DataBindings.Add("Text", bs1, "ExternalLinkName", false, DataSourceUpdateMode.Never);

            // Bound through a view of the table itself, so rows deleted in RemoveRole and loaded
            // in AddRole show up in the assigned list without rebinding.
            DataView dv = new DataView(this.adminObject.ColibriRolesForColibriUserGroups.Role);
            dv.Sort = "Name Asc";
            this.listBoxRoleAssigned.BeginUpdate();
            this.listBoxRoleAssigned.DataSource = dv;
            this.listBoxRoleAssigned.DisplayMember = "Name";
            this.listBoxRoleAssigned.ValueMember = "Role_OID";
            this.listBoxRoleAssigned.EndUpdate();

            this.init = false;
            // Events raised during binding were skipped, so the handler is run once by hand to
            // load roles and the label for the initially selected group.
            this.listBoxUser_SelectedValueChanged(this, new System.EventArgs());
        }

        public void Init()
        {
            // RunWorkerAsync throws InvalidOperationException if userWorker is still busy from an
            // earlier call. StartAdsWorker avoids this for its own worker by replacing it on each
            // call.
            this.userWorker.RunWorkerAsync();
            this.StartAdsWorker();
        }

        private void listBoxUser_SelectedValueChanged(object sender, System.EventArgs e)
        {
            if (this.init)
            {
                return;
            }
            // The list can yield the DataRowView itself instead of a Guid, which would make the
            // cast below throw.
            if (this.listBoxGroup.SelectedValue is DataRowView)
            {
                return;
            }

            Guid value = (Guid)this.listBoxGroup.SelectedValue;

            // Roles are reloaded only when the group changes.
            if (this.lastSelectedValue != value)
            {
                bool isBuiltInGroup = this.IsBuiltInGroup(value);

                // Built-in groups cannot be renamed or deleted: the name box and the delete tab
                // are disabled, and btnDeleteGroup_Click checks again.
                this.textEditGroupName.Enabled = !isBuiltInGroup;
                tabPageDeleteGroup.PageEnabled = !isBuiltInGroup;

                var userGroup = this.adminObject.ColibriUserGroups.ColibriUserGroup.FindByColibriUserGroup_OID(value);
                // Asks the administration object for this group's roles; the assigned list sees
                // them through its view, and SetAvailableRoles then rebinds the available list.
                this.adminObject.GetRoleForColibriUserGroup(userGroup.ColibriUserGroup_OID);

                this.SetAvailableRoles();
                this.lastSelectedValue = value;
            }

            try
            {
                var service = ServiceLocator.ObjectFactory?.Create<SelratiaUserGroupService>();
                if (service != null)
                {
                    // Task.Run moves the async call to the thread pool, so its continuation does
                    // not need the UI thread that .Result blocks. The returned label value is used
                    // directly as the combo index.
                    var label = Task.Run(() => service.GetLabelAsync(value, CancellationToken.None)).Result;
                    this.comboBoxGroupLabel.SelectedIndex = (int)label;
                }
            }
            catch (Exception exception)
            {
                // Failures, including the AggregateException thrown by .Result, are only logged,
                // and the combo keeps its previous label.
                ServiceLocator.ObjectFactory?.CreateLogger(typeof(ctrlGroupAdministration))?.Error(exception);
            }
        }

        private void SetAvailableRoles()
        {
            // A new view is built on every call, so the available list rebinds and loses its
            // selection.
            var dv = new DataView(this.adminObject.AvailableColibriRolesForColibriUserGroups.Role);
            dv.Sort = "Name Asc";
            this.listBoxRoleAvailable.BeginUpdate();
            this.listBoxRoleAvailable.DataSource = dv;
            this.listBoxRoleAvailable.DisplayMember = "Name";
            this.listBoxRoleAvailable.ValueMember = "Role_OID";
            this.listBoxRoleAvailable.EndUpdate();
        }

        private void btnSaveNewGroup_Click(object sender, System.EventArgs e)
        {
            // A name that is empty or only whitespace is rejected before any lookup.
            if (this.textGroup_New.Text.Trim().Length == 0)
            {
                MessageBox.Show(this.lit.GetLiteral("ENTER_COLIBRI_GROUP"), this.lit.GetLiteral("ERROR"));
                this.textGroup_New.Focus();
                return;
            }
            // Single quotes are doubled for the filter syntax: O'Neil becomes Name = 'O''Neil'.
            // Whether the match ignores case follows the table's CaseSensitive setting.
            var dv = new DataView(
                this.adminObject.ColibriUserGroups.ColibriUserGroup,
                "Name = '" + this.textGroup_New.Text.Trim().Replace("'", "''") + "' ",
                "Name", DataViewRowState.CurrentRows);

            if (dv.Count > 0)
            {
                MessageBox.Show(this.lit.GetLiteral("ENTER_EXIST"), this.lit.GetLiteral("ERROR"));
                this.textGroup_New.SelectAll();
                this.textGroup_New.Focus();
                return;
            }

            try
            {
                UserGroupDS.ColibriUserGroupRow userGroupRow = this.adminObject.ColibriUserGroups.ColibriUserGroup.NewColibriUserGroupRow();
                // Gets a sequential Guid as its key and Type 0, the first entry of the type combo.
                userGroupRow.ColibriUserGroup_OID = SequentialGuidCreator.NewGuid();
                userGroupRow.Name = this.textGroup_New.Text.Trim();
                userGroupRow.Type = 0;
                this.adminObject.ColibriUserGroups.ColibriUserGroup.AddColibriUserGroupRow(userGroupRow);
                this.adminObject.SaveGroupAdministration();
                this.textGroup_New.Text = "";
                // Selecting the saved row moves bs1 and every bound field to the new group and
                // raises the selection handler, which loads its roles.
                this.listBoxGroup.SelectedValue = userGroupRow.ColibriUserGroup_OID;
                this.message.Information(this.lit.GetLiteral("COLIBRIUSERGROUP_ADDED"));
            }
            catch (Exception ex)
            {
                this.message.FatalError(ex);
            }
        }

        private void btnDeleteGroup_Click(object sender, System.EventArgs e)
        {
            // Assumes a group is selected and its value is a Guid.
            var userGroupGuid = (Guid)this.listBoxGroup.SelectedValue;
            if (this.IsBuiltInGroup(userGroupGuid))
            {
                MessageBoxHelper.Instance.Information("DELETE_BUILT_IN_GROUPS_NOT_ALLOWED");
                return;
            }

            try
            {
                UserGroupDS.ColibriUserGroupRow data = this.adminObject.ColibriUserGroups.ColibriUserGroup.FindByColibriUserGroup_OID(userGroupGuid);

                FolderDS folders = new FolderDS();
                using (var folderDo = new FolderDO())
                {
                    // Collects the result folders owned by the group, so the user can be warned
                    // before deleting it.
                    folderDo.GetFolders(folders, FolderType.Result, userGroupGuid);
                }
                int folderCount = folders.Folder.Count;
                if (folderCount > 0)
                {
                    var sb = new StringBuilder(folderCount * 16);
                    const int MAX_FOLDER = 12;
                    var displayMax = MAX_FOLDER;
                    // MAX_FOLDER / 20 is 0 in integer division, so the threshold is 12. With 5
                    // folders all 5 names are listed; with 30, the first 12 are listed and an
                    // ellipsis is appended.
                    if (folderCount < MAX_FOLDER + MAX_FOLDER / 20)
                    {
                        displayMax = folderCount;
                    }
                    for (int i = 0; i < folderCount && i < displayMax; i++)
                    {
                        sb.Append(folders.Folder[i].Name);
                        if (i < folderCount - 1)
                        {
                            sb.Append(", ");
                        }
                        // A newline follows items 0, 4 and 8. Folders A to F render as "A, \nB, C,
                        // D, E, \nF".
                        if (i % 4 == 0)
                        {
                            sb.Append("\n");
                        }
                    }
                    if (folderCount > displayMax)
                    {
                        sb.Append("…");
                    }

                    // Any answer other than Yes cancels the deletion; Yes moves on to the member
                    // check.
                    var result = MessageBoxHelper.Instance.YesNoQuestion("GROUP_NOT_EMPTY_FOLDERS", folderCount, sb.ToString());
                    if (result != DialogResult.Yes)
                    {
                        return;
                    }
                }

                var sb1 = new StringBuilder();
                int cnt = 0;
                // Scans every group-user link row. For members X, Y and Z this builds "\nX, Y, Z,
                // " before the trailing separator is cut below.
                for (int i = 0; i < this.adminObject.ColibriUsers.ColibriUserGroup_User.Count; i++)
                {
                    if (userGroupGuid == this.adminObject.ColibriUsers.ColibriUserGroup_User[i].ColibriUserGroup_OID)
                    {
                        if (cnt < 10 && cnt % 4 == 0)
                        {
                            sb1.Append("\n");
                        }
                        var userGuid = this.adminObject.ColibriUsers.ColibriUserGroup_User[i].ColibriUser_OID;
                        // Throws if a link row names a user missing from ColibriUser; the catch
                        // below then reports it through FatalError.
                        var userName = this.adminObject.ColibriUsers.ColibriUser.FindByColibriUser_OID(userGuid).Name;
                        sb1.Append(userName);
                        ++cnt;
                        if (cnt <= 10)
                        {
                            sb1.Append(", ");
                        }
                        // At the tenth member the text ends with ", …".
                        if (cnt == 10)
                        {
                            sb1.Append("…");
                        }
                    }
                }
                // Cuts the separator left after the last name when fewer than ten members were
                // listed.
                if (sb1.ToString().EndsWith(", "))
                {
                    sb1.Length = sb1.Length - 2; // letztes ', ' entfernen
                }
                // A group with any member cannot be deleted. The user is shown the count,
                // formatted in the current culture, and the names, with no option to continue.
                if (cnt > 0)
                {
                    MessageBoxHelper.Instance.Information("GROUP_NOT_EMPTY_USERS", cnt.ToString(System.Globalization.CultureInfo.CurrentCulture), sb1.ToString());
                    return;
                }

                // Checks the link table once more, through a filter that compares the Guid column
                // with the Guid's string form.
                var dv1 = new DataView(
                    this.adminObject.ColibriUsers.ColibriUserGroup_User,
                    "ColibriUserGroup_OID = '" + userGroupGuid.ToString() + "'",
                    "", DataViewRowState.CurrentRows);
                if (dv1.Count != 0)
                {
                    MessageBoxHelper.Instance.Information("GROUP_DELETION_IMPOSSIBLE");
                    return;
                }
                // Delete only marks the row Deleted. bs1 shows current rows only, so the group
                // disappears from the list, and the save persists the deletion.
                data.Delete();
                this.adminObject.SaveGroupAdministration();
                this.message.Information(this.lit.GetLiteral("DELETE_SUCCESSFUL"));
            }
            catch (Exception ex)
            {
                this.message.FatalError(ex);
            }
        }

        private bool IsBuiltInGroup(Guid userGroupOid)
        {
            // A group is built-in when its key equals one of four fixed Guids.
            return USER_GROUP.Administrator == userGroupOid ||
                   USER_GROUP.Expert == userGroupOid ||
                   USER_GROUP.Standard == userGroupOid ||
                   USER_GROUP.Default == userGroupOid;
        }

        /// <summary>
        /// Wired to the remove-role button in the designer file.
        /// </summary>
        private void simpleButton1_Click(object sender, System.EventArgs e)
        {
            if (this.listBoxGroup.SelectedValue is DataRowView)
            {
                return;
            }

            try
            {
                // The selected rows are copied first because RemoveRole deletes rows from the
                // table listBoxRoleAssigned is bound to, which would change SelectedItems during
                // the loop.
                List<RoleDS.RoleRow> roles = new List<RoleDS.RoleRow>(this.listBoxRoleAssigned.SelectedItems.Count);
                foreach (DataRowView v in this.listBoxRoleAssigned.SelectedItems)
                {
                    roles.Add((RoleDS.RoleRow)v.Row);
                }

                foreach (RoleDS.RoleRow v in roles)
                {
                    this.RemoveRole(v);
                }

                // A single save covers all removals.
                this.adminObject.SaveGroupAdministration();
            }
            catch
            {
                // On any failure a message is shown and SetAvailableRoles is skipped.
                this.message.Information(this.lit.GetLiteral("REMOVE_USERGROUP_FAILED"));
                this.listBoxUserGroupMember.Focus();
                return;
            }

            this.SetAvailableRoles();
        }

        private void RemoveRole(RoleDS.RoleRow roleRow)
        {
            var roleGuid = roleRow.Role_OID;

            var dv = new DataView(
                this.adminObject.ColibriRoles.ColibriUserGroup_Role,
                "Role_OID = '" + roleGuid.ToString() +
                "' AND ColibriUserGroup_OID = '" + ((Guid)this.listBoxGroup.SelectedValue).ToString() + "'",
                "", DataViewRowState.CurrentRows);
            // The loop deletes backwards because each deletion drops the row from a CurrentRows
            // view and shifts the later indices. With two matches it deletes index 1, then index
            // 0.
            for (int i = dv.Count; i > 0; i--)
            {
                dv.Delete(i - 1);
            }

            var dv1 = new DataView(this.adminObject.ColibriRolesForColibriUserGroups.Role, "Role_OID = '" + roleGuid.ToString() + "'", "", DataViewRowState.CurrentRows);
            // Deletes only the first matching assigned-role row. An empty view makes Delete(0)
            // throw, which the caller's catch turns into its failure message.
            dv1.Delete(0);

        }

        /// <summary>
        /// Wired to the add-role button in the designer file.
        /// </summary>
        private void simpleButton2_Click(object sender, System.EventArgs e)
        {
            if (this.listBoxGroup.SelectedValue is DataRowView)
            {
                return;
            }
            // A null value means no available role is selected.
            if (this.listBoxRoleAvailable.SelectedValue == null)
            {
                return;
            }

            try
            {
                foreach (DataRowView v in this.listBoxRoleAvailable.SelectedItems)
                {
                    var roleRow = (RoleDS.RoleRow)v.Row;

                    // AddRole may skip an already assigned role with a message, and the loop then
                    // continues with the next role.
                    this.AddRole(roleRow);
                }

                this.adminObject.SaveGroupAdministration();
                // lastSelectedValue is unchanged here, so this re-run only re-reads the group's
                // label.
                this.listBoxUser_SelectedValueChanged(this, new EventArgs());
            }
            catch (Exception)
            {
                this.message.Information(this.lit.GetLiteral("ADD_ROLE_FAILED"));
                this.listBoxAllUserGroup.Focus();
                return;
            }

            this.SetAvailableRoles();
        }

        private void AddRole(RoleDS.RoleRow roleRow)
        {
            var dv = new DataView(
                this.adminObject.ColibriRoles.ColibriUserGroup_Role,
                "ColibriUserGroup_OID = '" + ((Guid)this.listBoxGroup.SelectedValue).ToString() +
                "' AND Role_OID = '" + roleRow.Role_OID.ToString() +
                "'", "", DataViewRowState.CurrentRows);
            // A link row for this group and role already exists, so no duplicate is added.
            if (dv.Count > 0)
            {
                this.message.Information(this.lit.GetLiteral("ROLE_ALREADY_ASSIGNED"));
                this.listBoxRoleAvailable.Focus();
                return;
            }

            // The typed add method takes the parent role row for the foreign key; the link row
            // gets a new sequential Guid.
            this.adminObject.ColibriRoles.ColibriUserGroup_Role.AddColibriUserGroup_RoleRow(
                SequentialGuidCreator.NewGuid(),
                (Guid)this.listBoxGroup.SelectedValue,
                roleRow);
            // With true, LoadDataRow updates a row that has the same primary key, or adds one, and
            // then accepts the change. The copy is therefore Unchanged yet appears in the assigned
            // list at once.
            this.adminObject.ColibriRolesForColibriUserGroups.Role.LoadDataRow(
                roleRow.ItemArray, true);
        }

        private void btnSetADSPattern_Click(object sender, System.EventArgs e)
        {
            // Clicks are ignored until the directory worker has succeeded once.
            if (this.configDs == null)
            {
                return;
            }
            // The first save creates the config row, and later saves edit it. Only row 0 is read
            // or written here.
            if (this.configDs.LDAPConfig.Count == 0)
            {
                this.configDs.LDAPConfig.AddLDAPConfigRow(
                    SequentialGuidCreator.NewGuid(),
                    this.textEditGroup_ADSRoot.Text.Trim(),
                    this.textEditGroup_ADSGroupPattern.Text.Trim(),
                    this.textEditDomainPrefix.Text.Trim(),
                    this.checkEditTokenAuthenticationOnly.Checked);
            }
            else
            {
                this.configDs.LDAPConfig[0].Root = this.textEditGroup_ADSRoot.Text.Trim();
                this.configDs.LDAPConfig[0].GroupPattern = this.textEditGroup_ADSGroupPattern.Text.Trim();
                this.configDs.LDAPConfig[0].DomainPrefix = this.textEditDomainPrefix.Text.Trim();
                this.configDs.LDAPConfig[0].TokenAuthenticationOnly = this.checkEditTokenAuthenticationOnly.Checked;
            }

            this.configObject.SaveLDAPConfig(this.configDs);
            // Restarts the worker so the directory groups are reloaded with the new root and
            // pattern. The message below appears before that reload finishes.
            this.StartAdsWorker();

            this.message.Information(this.lit.GetLiteral("CONFIG_SET_SUCCESSFUL"));
        }

        private void adsGroupWorker_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            // StartAdsWorker replaces the field, so a completion from an earlier worker is dropped
            // and cannot overwrite a newer result.
            if (sender != this.adsGroupWorker)
            {
                return;
            }
            // On success the new objects replace the old ones. On error with an earlier config,
            // the code falls through and rebinds the old data; with none, it only hides the
            // progress indicators.
            if (e.Error == null)
            {
                var result = (Tuple<ConfigDO, LDAPConfigDS>)e.Result;
                this.configObject = result.Item1;
                this.configDs = result.Item2;
            }
            else if (this.configDs == null)
            {
                this.HideDsLoadBar();
                return;
            }

            this.initAdsGroup = true;

            if (this.configDs.LDAPConfig.Count != 0)
            {
                this.textEditGroup_ADSRoot.Text = this.configDs.LDAPConfig[0].Root;
                this.textEditGroup_ADSGroupPattern.Text = this.configDs.LDAPConfig[0].GroupPattern;
                // The optional columns are checked for DBNull first, because the typed properties
                // throw StrongTypingException on null.
                if (!this.configDs.LDAPConfig[0].IsDomainPrefixNull())
                {
                    this.textEditDomainPrefix.Text = this.configDs.LDAPConfig[0].DomainPrefix;
                }
                if (!this.configDs.LDAPConfig[0].IsTokenAuthenticationOnlyNull())
                {
                    this.checkEditTokenAuthenticationOnly.Checked = this.configDs.LDAPConfig[0].TokenAuthenticationOnly;
                }
            }

            // Binding to a DataTable uses its DefaultView, so this sort applies to both lists.
            // Sharing one data source also gives both lists one currency position, which the
            // pattern-list handler relies on when it reads listBoxADGroups.
            this.configDs.ADGroup.DefaultView.Sort = "Name";
            this.listBoxADGroups.DataSource = this.configDs.ADGroup;
            this.listBoxADGroups.DisplayMember = this.configDs.ADGroup.NameColumn.ColumnName;
            this.listBoxADGroups.ValueMember = this.configDs.ADGroup.ADGroup_OIDColumn.ColumnName;

            this.listBoxADGroupsForPattern.DataSource = this.configDs.ADGroup;
            this.listBoxADGroupsForPattern.DisplayMember = this.configDs.ADGroup.NameColumn.ColumnName;
            this.listBoxADGroupsForPattern.ValueMember = this.configDs.ADGroup.ADGroup_OIDColumn.ColumnName;

            this.HideDsLoadBar();
            this.initAdsGroup = false;
        }

        private void adsGroupWorker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            // Works on local objects, so the fields change only on the UI thread in the completion
            // handler. Exceptions reach that handler through e.Error.
            var configObject = new ConfigDO();
            var configDs = new LDAPConfigDS();
            configObject.GetLDAPConfig(configDs);
            // Adds the directory groups, found for the current Windows account name, to configDs.
            Selratia.Security.ADSHelper.GetAllADUserGroupIDs(WindowsIdentity.GetCurrent().Name, configDs);
            e.Result = Tuple.Create(configObject, configDs);
        }

        private void btnADSRemoveGroup_Click(object sender, System.EventArgs e)
        {
            // Clears both link fields of the selected group. The link text boxes are bound to the
            // same row through bs1, so they show the cleared values.
            this.adminObject.ColibriUserGroups.ColibriUserGroup.FindByColibriUserGroup_OID(
                (Guid)this.listBoxGroup.SelectedValue).ExternalLink = "";
            this.adminObject.ColibriUserGroups.ColibriUserGroup.FindByColibriUserGroup_OID(
                (Guid)this.listBoxGroup.SelectedValue).ExternalLinkName = "";
            this.adminObject.SaveGroupAdministration();
        }

        private void btnADSAssignGroup_Click(object sender, System.EventArgs e)
        {
            if (this.listBoxADGroups.SelectedValue != null)
            {
                var linkName = this.listBoxADGroups.Text;
                // The directory group's key becomes the stored link. If "Sales" is selected and
                // the name box also says "Sales", the key is kept; if the box says "Sales EU", a
                // fresh Guid and "Sales EU" are stored instead.
                var linkLabel = this.listBoxADGroups.SelectedValue.ToString();
                // Only save a new group id if the display name has changed.
                // Otherwise keep if yet the same.
                if (linkName != this.textEditGroup_LinkName.Text)
                {
                    linkName = this.textEditGroup_LinkName.Text;
                    linkLabel = SequentialGuidCreator.NewGuid().ToString();
                }

                this.adminObject.ColibriUserGroups.ColibriUserGroup.FindByColibriUserGroup_OID(
                    (Guid)this.listBoxGroup.SelectedValue).ExternalLink = linkLabel;
                this.adminObject.ColibriUserGroups.ColibriUserGroup.FindByColibriUserGroup_OID(
                    (Guid)this.listBoxGroup.SelectedValue).ExternalLinkName = linkName;
                this.adminObject.SaveGroupAdministration();
            }
            else
            {
                // No directory group is selected: a non-empty typed name is stored with a new Guid
                // link, and an empty name does nothing.
                if (!String.IsNullOrEmpty(this.textEditGroup_LinkName.Text))
                {
                    var linkName = this.textEditGroup_LinkName.Text;
                    UserGroupDS.ColibriUserGroupRow userGroup = this.adminObject.ColibriUserGroups.ColibriUserGroup.FindByColibriUserGroup_OID((Guid)this.listBoxGroup.SelectedValue);
                    userGroup.ExternalLink = SequentialGuidCreator.NewGuid().ToString();
                    userGroup.ExternalLinkName = linkName;
                    this.adminObject.SaveGroupAdministration();
                }

            }
        }

        #region Indicators for Data download

        private void ShowAdsLoadBar()
        {
            // Shows the indicators on both directory tabs, since both depend on the same worker.
            this.lblADSLoad1.Visible = true;
            this.osProgressAds1.Visible = true;
            this.lblADSLoad2.Visible = true;
            this.osProgressAds2.Visible = true;
        }

        private void HideDsLoadBar()
        {
            this.lblADSLoad1.Visible = false;
            this.osProgressAds1.Visible = false;
            this.lblADSLoad2.Visible = false;
            this.osProgressAds2.Visible = false;
        }

        private void StartAdsWorker()
        {
            this.ShowAdsLoadBar();
            // A fresh worker per run means RunWorkerAsync never meets a busy worker. Disposing
            // does not stop a running one; its late result is dropped by the sender check.
            this.adsGroupWorker?.Dispose();

            this.adsGroupWorker = new System.ComponentModel.BackgroundWorker();
            this.adsGroupWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.adsGroupWorker_DoWork);
            this.adsGroupWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.adsGroupWorker_RunWorkerCompleted);
            this.adsGroupWorker.RunWorkerAsync();
        }

        #endregion

        private void simpleButtonEditSave_Click(object sender, EventArgs e)
        {
            Guid colibriUserGroupGuid = (Guid)this.listBoxGroup.SelectedValue;
            UserGroupDS.ColibriUserGroupRow ug =
                this.adminObject.ColibriUserGroups.ColibriUserGroup.FindByColibriUserGroup_OID(colibriUserGroupGuid);

            string newName = this.textEditGroupName.Text.Trim();

            // Uses exact ordinal string equality against every other group. The new-group path
            // matches through a DataView filter instead, which follows the table's CaseSensitive
            // setting.
            foreach (UserGroupDS.ColibriUserGroupRow row in this.adminObject.ColibriUserGroups.ColibriUserGroup)
            {
                if (row.ColibriUserGroup_OID != colibriUserGroupGuid)
                {
                    if (row.Name == newName)
                    {
                        MessageBox.Show(this.lit.GetLiteral("ENTER_EXIST"), this.lit.GetLiteral("ERROR"));
                        this.textEditGroupName.Focus();
                        return;
                    }
                }
            }

            try
            {
                // The label is saved first and waited on. A failure is only logged, and the name
                // and type are still saved below.
                var service = ServiceLocator.ObjectFactory?.Create<SelratiaUserGroupService>();
                if (service != null)
                {
                    int selectedIndex = this.comboBoxGroupLabel.SelectedIndex;
                    // Relies on the combo position equalling the enum's numeric value, as set up
                    // when the combo was filled.
                    ColibriUserGroupLabelType selectedLabel = (ColibriUserGroupLabelType)selectedIndex;
                    Task.Run(() => service.SaveLabelAsync(colibriUserGroupGuid, selectedLabel, CancellationToken.None)).Wait();
                }
            }
            catch (Exception exception)
            {
                ServiceLocator.ObjectFactory?.CreateLogger(typeof(ctrlGroupAdministration))?.Error(exception);
            }

            int curType = this.comboBoxGroupType.SelectedIndex;
            // Marks the row Modified even when the name and type are unchanged, so the save
            // includes it. DataRow.SetModified accepts only rows in the Unchanged state.
            ug.SetModified();
            ug.Name = newName;
            // Stores the combo index: 0 for the default type, 1 for the partner type.
            ug.Type = curType;
            this.adminObject.SaveGroupAdministration();
        }

        private void listBoxADGroupsForPattern_SelectedValueChanged(object sender, EventArgs e)
        {
            if (initAdsGroup)
            {
                return;
            }

            // Reads listBoxADGroups, which shares this list's data source and position, and copies
            // the selected group's name and key into the link boxes on the link tab.
            if (this.listBoxADGroups.SelectedValue != null)
            {
                this.textEditGroup_LinkName.Text = this.listBoxADGroups.Text;
                this.textEditGroup_Link.Text = this.listBoxADGroups.SelectedValue.ToString();
            }

        }
    }
}
