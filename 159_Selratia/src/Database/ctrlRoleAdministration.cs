/*
 * Provides a WinForms control for managing roles and their permissions: creating, renaming,
 * deleting, importing and exporting roles, and assigning permissions in a role-by-permission grid.
 * Init must be called first; it loads a RolePermAdministration on a background worker, and the
 * completion handler then binds the role list, the read-only delete-tab editors and the permission
 * grid to that object's datasets. Every edit handler first pushes pending grid edits into the
 * datasets with UpdateDataSource, then changes the role table, saves through
 * SaveRoleAdministration, and rebuilds the grid with BuildUpEverything. The permission filter is
 * rebuilt whenever the permission-group radio choice or the name filter text changes.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Selratia.BusinessObject;
using Selratia.Biz.Datasets;
using Selratia.Client;
using Selratia.Controls;
using Selratia.Controls.UI;
using Selratia.Domain;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Framework;
using Selratia.Framework.Interfaces;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Message.Windows;
using DevExpress.XtraEditors;
using Microsoft.ApplicationBlocks.UIProcess;
using Constants = Selratia.Domain.Constants;
using SequentialGuids = Selratia.Framework.SequentialGuids;

namespace Selratia.Database
{
    /// <summary>
    /// Summary description for ctrlRoleAdministration.
    /// </summary>
    public class ctrlRoleAdministration : XtraUserControl
    {
        /// <summary>
        /// Shared by all instances; stays null when no object factory is registered, so every use
        /// goes through the null-conditional operator.
        /// </summary>
        private static readonly IColibriLogger? Log = ServiceLocator.ObjectFactory?.Create<IColibriLogger>();
        private readonly MessageBoxHelper message = MessageBoxHelper.Instance;
        /// <summary>
        /// True only while the completion handler binds the role list, so that selection events
        /// raised by the binding are ignored.
        /// </summary>
        private bool init;
        private MainController mainController;
        /// <summary>
        /// Null until the background worker finishes, so any handler that runs before then would
        /// dereference null.
        /// </summary>
        private RolePermAdministration? adminObject;
        private readonly System.ComponentModel.BackgroundWorker userWorker;

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private readonly System.ComponentModel.Container components;
        /// <summary>
        /// View over every permission row; it becomes the grid's N source, and ApplyFilter limits
        /// it through the grid's NFilter.
        /// </summary>
        private System.Data.DataView allPermissionsDV;
        /// <summary>
        /// View over the permissions of the role-permission dataset; ApplyFilter gives it the same
        /// sort and filter as the grid.
        /// </summary>
        private System.Data.DataView rolePermissionDV;

        private SimpleButton btnAddNewRole;
        private SimpleButton btnAddUserGroup;
        private SimpleButton btnDeleteRole;
        private SimpleButton btnRemoveUserGroup;
        private SimpleButton btnSaveUserUserGroup;
        private SimpleButton buttonExportRole;
        private SimpleButton buttonImportRole;
        private SimpleButton buttonUpdateRole;
        private GenericNMGrid genericNMGrid;
        private LabelControl label4;
        private LabelControl label5;
        private LabelControl label6;
        private LabelControl label7;
        private LabelControl label8;
        private LabelControl labelControl1;
        private LabelControl lblUserId_Delete;
        private LabelControl lblUserId_New;
        private ListBoxControl listBoxAllUserGroup;
        private ListBoxControl listBoxRole;
        private ListBoxControl listBoxUserGroupMember;
        private MemoEdit memoEditDescription;
        private MemoEdit memoEditRole_Delete;
        private DevExpress.XtraEditors.RadioGroup radioGroupPermissionGroup;
        private DevExpress.XtraTab.XtraTabPage tabPageAssignPermission;
        private DevExpress.XtraTab.XtraTabPage tabPageDeleteRole;
        private DevExpress.XtraTab.XtraTabPage tabPageNewRole;
        private DevExpress.XtraTab.XtraTabControl tabUserAdmin;
        private TextEdit textEditNameFilter;
        private TextEdit textEditRole_Delete;
        private TextEdit textEditRole_New;
        private TextEdit textEditUserId_UserGroup;

        public ctrlRoleAdministration()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            // The worker is created after InitializeComponent and is only started by Init, so
            // constructing the control does not load any data.
            userWorker = new System.ComponentModel.BackgroundWorker();
            userWorker.DoWork += userWorker_DoWork;
            userWorker.RunWorkerCompleted += userWorker_RunWorkerCompleted;
        }

        /// <summary>
        /// Runs on a worker thread, so it only builds the administration object and touches no
        /// control.
        /// </summary>
        private void userWorker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            adminObject = new RolePermAdministration();
        }

        /// <summary>
        /// Runs after DoWork ends and does all the control binding; an error from DoWork is
        /// rethrown wrapped, and the rest of the handler does not run.
        /// </summary>
        private void userWorker_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                throw new Exception("User worker failed!", e.Error);
            }

            init = true;

            // One sorted view feeds the list box and the two delete-tab editors, so they all share
            // its current position and the editors follow the selected role.
            var role = new DataView(adminObject.ColibriRoles.Role) { Sort = "NAME Asc" };

            listBoxRole.BeginUpdate();
            listBoxRole.DataSource = role;
            listBoxRole.DisplayMember = "Name";
            listBoxRole.ValueMember = "Role_OID";
            listBoxRole.EndUpdate();

            textEditRole_Delete.DataBindings.Clear();
            textEditRole_Delete.DataBindings.Add("Text", role, "Name");

            memoEditRole_Delete.DataBindings.Clear();
            memoEditRole_Delete.DataBindings.Add("Text", role, "Description");

            allPermissionsDV = new DataView(adminObject.ColibriPermissions.Permission);
            rolePermissionDV = new DataView(adminObject.ColibriPermissionsForColibriRoles.Permission);

            // Needs both DataViews already created, because it sets the filter on rolePermissionDV
            // directly.
            ApplyFilter();

            init = false;

            // Binding was muted by init, so the selection handler is called once by hand to fill
            // the name and description editors for the first role.
            ListBoxRoles_SelectedValueChanged(this, new System.EventArgs());

            genericNMGrid.BeginUpdate();
            genericNMGrid.NDataSource = allPermissionsDV;
            genericNMGrid.MDataSource = adminObject.ColibriRoles;
            genericNMGrid.NMDataSource = adminObject.ColibriRoles;
            // The handler is hooked after the sources are set, inside the BeginUpdate/EndUpdate
            // pair.
            genericNMGrid.OnRowCreated += OnRowCreated;
            genericNMGrid.EndUpdate();
        }

        /// <summary>
        /// Each row the grid creates for the role-permission link gets a fresh sequential GUID as
        /// its key before it is stored.
        /// </summary>
        private static void OnRowCreated(object sender, DataRow dataRow)
        {
            dataRow["Role_Permission_OID"] = SequentialGuids.SequentialGuidCreator.NewGuid();
        }

        /// <summary>
        /// Builds one DataColumn row filter from the radio choice and the name text, then applies
        /// it with a description sort to both the grid's N side and rolePermissionDV. Usage is
        /// tested bit by bit with modulo: % 2 = 1 checks the lowest bit, % 4 &gt;= 2 the second, %
        /// 8 &gt;= 4 the third, and % 16 &lt; 8 means the fourth bit is clear. For example Usage 10
        /// gives 10 % 16 = 10, so that row passes only when Licensed is true; 10 % 4 = 2, so it
        /// matches choice 2 but not choice 1.
        /// </summary>
        private void ApplyFilter()
        {
            var filterExpression = "";
            // The designer gives the radio items the values 0, 1, 2 and 99; any value with no case
            // leaves the expression empty, so only the name filter, if any, applies.
            switch ((int)radioGroupPermissionGroup.EditValue)
            {
                case 0: filterExpression = "(Usage % 16 < 8 OR Licensed = true)";
                    break;
                case 1: filterExpression = "Usage % 2 = 1 AND (Usage % 16 < 8 OR Licensed = true)";
                    break;
                case 2: filterExpression = "(Usage % 4) >= 2 AND (Usage % 16 < 8 OR Licensed = true)";
                    break;
                case 4: filterExpression = "(Usage % 8) >= 4 AND (Usage % 16 < 8 OR Licensed = true)";
                    break;
                case 99: filterExpression = "Licensed = true";
                    break;
            }

            // An empty name box adds no condition; when a group filter exists the two are joined
            // with AND.
            if (textEditNameFilter.EditValue != null && textEditNameFilter.Text.Length > 0)
            {
                if (filterExpression.Length > 0)
                {
                    filterExpression += " AND ";
                }
                // The text is wrapped in * wildcards, so it matches anywhere in Name.
                filterExpression = filterExpression + "Name LIKE '*" + EscapeLikeValue(textEditNameFilter.Text) + "*'";
            }

            genericNMGrid.NSort = "Description Asc";
            genericNMGrid.NFilter = filterExpression;

            rolePermissionDV.Sort = "Description Asc";
            rolePermissionDV.RowFilter = filterExpression;

            genericNMGrid.UpdateEverything();
        }

        /// <summary>
        /// Escapes text for a DataColumn LIKE literal: the wildcards * and % and the brackets are
        /// wrapped in brackets so they match as plain characters, and a single quote is doubled so
        /// it cannot end the string. For example 50% becomes 50[%], and O'Neil becomes O''Neil.
        /// </summary>
        private static string EscapeLikeValue(string value)
        {
            var builder = new StringBuilder(value.Length);
            foreach (var ch in value)
            {
                switch (ch)
                {
                    case '[':
                    case ']':
                    case '*':
                    case '%':
                        builder.Append('[').Append(ch).Append(']');
                        break;
                    case '\'':
                        builder.Append("''");
                        break;
                    default:
                        builder.Append(ch);
                        break;
                }
            }

            return builder.ToString();
        }


        /// <summary>
        /// Inits this control.
        /// </summary>
        public void Init(MainController newMainController)
        {
            mainController = newMainController;

            // Starts the asynchronous load; BackgroundWorker throws InvalidOperationException if
            // Init is called again while the first load is still running.
            userWorker.RunWorkerAsync();
        }

        /// <summary>
        /// Copies the selected role's name and description into the edit tab's editors; a null
        /// database value clears the editor.
        /// </summary>
        private void ListBoxRoles_SelectedValueChanged(object sender, EventArgs e)
        {
            if (init)
            {
                return;
            }

            // The pattern skips any selection that is not a Guid, such as no selection at all.
            switch (listBoxRole.SelectedValue)
            {
                case System.Guid:
                    var oID = (System.Guid)listBoxRole.SelectedValue;

                    var role = adminObject.ColibriRoles.Role.FindByRole_OID(oID);

                    textEditRole_New.Text = role.IsNameNull() ? null : role.Name;
                    memoEditDescription.Text = role.IsDescriptionNull() ? null : role.Description;
                    break;
            }
        }

        private void BtnAddNewRole_Click(object sender, System.EventArgs e)
        {
            if(!IsRoleNameValid())
            {
                return;
            }

            // The trimmed name is checked against the roles already loaded, so adding a role with
            // a name already in use is refused before anything changes.
            if (!RolePermAdministration.IsUniqueRoleName(textEditRole_New.Text.Trim(), adminObject.ColibriRoles))
            {
                MessageBox.Show(LiteralsResx.ENTER_EXIST, LiteralsResx.ERROR);
                textEditRole_New.SelectAll();
                textEditRole_New.Focus();
                return;
            }

            try
            {
                // Pending grid edits are moved into the datasets first, so the save that follows
                // also stores them.
                genericNMGrid.UpdateDataSource();

                var userRow = adminObject.ColibriRoles.Role.AddRoleRow(SequentialGuids.SequentialGuidCreator.NewGuid(),
                    textEditRole_New.Text.Trim(), memoEditDescription.Text.Trim());

                adminObject.SaveRoleAdministration();

                // The grid is rebuilt after the save so that the new role is shown there as well.
                genericNMGrid.BuildUpEverything();

                textEditRole_New.Text = "";
                // Selecting the new row by its key also refills the editors through the selection
                // handler.
                listBoxRole.SelectedValue = userRow.Role_OID;

                message.Information(LiteralsResx.COLIBRIROLE_ADDED);
            }
            catch (Exception ex)
            {
                Log?.Error(ex.Message, ex);

                message.FatalError(ex);
            }
        }

        /// <summary>
        /// Only refuses a name that is empty or all whitespace; uniqueness is checked by the
        /// callers.
        /// </summary>
        private bool IsRoleNameValid()
        {
            if (textEditRole_New.Text.Trim().Length == 0)
            {
                MessageBox.Show(LiteralsResx.ENTER_COLIBRI_ROLE, LiteralsResx.ERROR);
                textEditRole_New.Focus();
                
                return false;
            }

            return true;
        }

        private void BtnDeleteRole_Click(object sender, System.EventArgs e)
        {
            // The cast expects a Guid selection; the three default roles are then refused before
            // any data changes.
            var selectedRoleId = (System.Guid)listBoxRole.SelectedValue;

            if (Constants.DefaultRole.Administrator == selectedRoleId ||
                Constants.DefaultRole.Expert == selectedRoleId ||
                Constants.DefaultRole.Standard == selectedRoleId)
            {
                message.Information("DELETE_BUILT_IN_ROLES_NOT_ALLOWED");
                return;
            }

            try
            {
                genericNMGrid.UpdateDataSource();

                RoleDS.RoleRow roleRow = adminObject.ColibriRoles.Role.FindByRole_OID(selectedRoleId);

                // Delete only marks the row as deleted, and the removal is stored by the save
                // below.
                roleRow.Delete();

                // The grid is rebuilt before the save here, while the add and update handlers save
                // first.
                genericNMGrid.BuildUpEverything();

                adminObject.SaveRoleAdministration();

                message.Information(LiteralsResx.DELETE_SUCCESSFUL);
            }
            catch (Exception ex)
            {
                Log?.Error(ex.Message, ex);

                message.FatalError(ex);
            }
        }

        private void buttonUpdateRole_Click(object sender, System.EventArgs e)
        {
            try
            {
                var selectedRoleId = (System.Guid)listBoxRole.SelectedValue;
                var roleRow = adminObject.ColibriRoles.Role.FindByRole_OID(selectedRoleId);

                if (Constants.DefaultRole.Administrator == selectedRoleId ||
                    Constants.DefaultRole.Expert == selectedRoleId ||
                    Constants.DefaultRole.Standard == selectedRoleId)
                {
                    message.Information("UPDATE_BUILT_IN_ROLES_NOT_ALLOWED");
                    return;
                }

                if(!IsRoleNameValid())
                {
                    return;
                }

                var newRoleName = textEditRole_New.Text.Trim();
                // The uniqueness check is skipped when the name is unchanged, so saving a role
                // under its own name is not reported as a duplicate.
                if (roleRow.Name != newRoleName && !RolePermAdministration.IsUniqueRoleName(newRoleName, adminObject.ColibriRoles))
                {
                    MessageBox.Show(LiteralsResx.ENTER_EXIST, LiteralsResx.ERROR);
                    textEditRole_New.SelectAll();
                    textEditRole_New.Focus();
                    return;
                }

                // Tracks whether either field really differs, so an update with no edits makes no
                // save and no grid rebuild.
                var changed = false;
                if (roleRow.IsNameNull() || roleRow.Name != newRoleName)
                {
                    roleRow.Name = newRoleName;
                    changed = true;
                }

                if (roleRow.IsDescriptionNull() || roleRow.Description != memoEditDescription.Text.Trim())
                {
                    roleRow.Description = memoEditDescription.Text.Trim();
                    changed = true;
                }

                if (changed)
                {
                    adminObject.SaveRoleAdministration();
                    genericNMGrid.UpdateDataSource();
                    genericNMGrid.BuildUpEverything();
                }

                // Puts the selection back on the edited role after the save and the rebuild.
                listBoxRole.SelectedValue = roleRow.Role_OID;
            }
            catch (Exception ex)
            {
                Log?.Error(ex.Message, ex);

                message.FatalError(ex);
            }
        }

        private void buttonImportRole_Click(object sender, System.EventArgs e)
        {

            var importDialog = new OpenFileDialog();
            importDialog.InitialDirectory = UIFormsBO.DefaultInstance.UISettingsSet.ExtendedSearchSavePath.Value;
            importDialog.ValidateNames = true;
            importDialog.Title = LiteralsResx.IMPORT_ROLES_SEARCH;
            importDialog.Filter = LiteralsResx.ALL_FILES + LiteralsResx.EXPORT_ROLES_FILEMASK;
            // Index 2 is one-based, so the second filter entry, the role file mask, is selected
            // first, after the all-files entry.
            importDialog.FilterIndex = 2;
            importDialog.DefaultExt = "*.xml";
            importDialog.AddExtension = true;
            importDialog.CheckPathExists = true;

            //Open file dialog
            if (DialogResult.OK == importDialog.ShowDialog(this))
            {
                genericNMGrid.UpdateDataSource();

                // The imported role goes into the loaded role dataset, and the key it returns is
                // used to select the new role after the save.
                var userId = RolePermAdministration.ImportRoleFromFile(adminObject.ColibriRoles, importDialog.FileName);
                adminObject.SaveRoleAdministration();
                listBoxRole.SelectedValue = userId;

                var path = Path.GetDirectoryName(importDialog.FileName);
                // The chosen folder is stored as the start folder of the next import or export
                // dialog.
                UIFormsBO.DefaultInstance.UISettingsSet.ExtendedSearchSavePath.Value = path;

                genericNMGrid.BuildUpEverything();
            }
        }


        /// <summary>
        /// Runs only when a Guid role is selected; it writes that role's permissions and key to the
        /// chosen file without saving any data.
        /// </summary>
        private void buttonExportRole_Click(object sender, EventArgs e)
        {
            switch (listBoxRole.SelectedValue)
            {
                case System.Guid:
                    var exportDialog = new SaveFileDialog
                    {
                        InitialDirectory = UIFormsBO.DefaultInstance.UISettingsSet.ExtendedSearchSavePath.Value,
                        ValidateNames = true,
                        Title = LiteralsResx.EXPORT_ROLES_SEARCH,
                        Filter = LiteralsResx.ALL_FILES + LiteralsResx.EXPORT_ROLES_FILEMASK,
                        FilterIndex = 2,
                        DefaultExt = "*.xml",
                        AddExtension = true,
                        CheckPathExists = true
                    };

                    var selectedRoleId = (System.Guid)listBoxRole.SelectedValue;

                    //Open file dialog
                    if (DialogResult.OK == exportDialog.ShowDialog(FindForm()))
                    {
                        // Export
                        RolePermAdministration.SaveSingleRoleToFile(
                            adminObject.GetPermissionForColibriRole(selectedRoleId), selectedRoleId, exportDialog.FileName);

                        var path = Path.GetDirectoryName(exportDialog.FileName);
                        UIFormsBO.DefaultInstance.UISettingsSet.ExtendedSearchSavePath.Value = path;
                    }
                    break;
            }
        }


        /// <summary>
        /// Internal, so it can be triggered from outside the control; it pushes grid edits first
        /// and saves only when the role dataset reports changes.
        /// </summary>
        internal void simpleButtonSave_Click(object sender, EventArgs e)
        {
            genericNMGrid.UpdateDataSource();

            if (adminObject.ColibriRoles.HasChanges())
            {
                adminObject.SaveRoleAdministration();
                ApplySettings(mainController);
            }
        }

        /// <summary>
        /// Takes the controller but only logs that changes apply after the next login.
        /// </summary>
        internal static void ApplySettings(MainController mainController)
        {
            Log?.InfoFormat("Users/UserGroups/Permissions have been changed and the changes will only take effect after re-login");
        }

        /// <summary>
        /// One role list is shared between the new-role and delete tabs by moving it into whichever
        /// of those two pages is shown.
        /// </summary>
        private void tabUserAdmin_SelectedPageChanged(object sender, DevExpress.XtraTab.TabPageChangedEventArgs e)
        {
            if (tabUserAdmin.SelectedTabPage == tabPageDeleteRole)
            {
                tabPageNewRole.Controls.Remove(listBoxRole);
                tabPageDeleteRole.Controls.Add(listBoxRole);
            }
            else if (tabUserAdmin.SelectedTabPage == tabPageNewRole)
            {
                tabPageDeleteRole.Controls.Remove(listBoxRole);
                tabPageNewRole.Controls.Add(listBoxRole);
            }

            // Leaving the permission tab pushes the grid's pending edits into the datasets.
            if (tabUserAdmin.SelectedTabPage != tabPageAssignPermission)
            {
                genericNMGrid.UpdateDataSource();
            }
        }

        private void radioGroupPermissionGroup_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Grid edits are pushed before the filter changes, so rows about to be hidden keep
            // their changes.
            genericNMGrid.UpdateDataSource();
            ApplyFilter();
        }

        private void textEditNameFilter_EditValueChanged(object sender, EventArgs e)
        {
            // Same order as the radio handler: push pending edits, then refilter.
            genericNMGrid.UpdateDataSource();
            ApplyFilter();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only designer-created components are disposed here; the worker and the DataViews are
            // not disposed in this method.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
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
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(ctrlRoleAdministration));
            var radioGroupItem1 = new DevExpress.XtraEditors.Controls.RadioGroupItem();
            var radioGroupItem2 = new DevExpress.XtraEditors.Controls.RadioGroupItem();
            var radioGroupItem3 = new DevExpress.XtraEditors.Controls.RadioGroupItem();
            var radioGroupItem4 = new DevExpress.XtraEditors.Controls.RadioGroupItem();
            this.lblUserId_New = new DevExpress.XtraEditors.LabelControl();
            this.label7 = new DevExpress.XtraEditors.LabelControl();
            this.label8 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.listBoxRole = new DevExpress.XtraEditors.ListBoxControl();
            this.tabPageNewRole = new DevExpress.XtraTab.XtraTabPage();
            this.buttonUpdateRole = new DevExpress.XtraEditors.SimpleButton();
            this.memoEditDescription = new DevExpress.XtraEditors.MemoEdit();
            this.btnAddNewRole = new DevExpress.XtraEditors.SimpleButton();
            this.textEditRole_New = new DevExpress.XtraEditors.TextEdit();
            this.tabUserAdmin = new DevExpress.XtraTab.XtraTabControl();
            this.tabPageDeleteRole = new DevExpress.XtraTab.XtraTabPage();
            this.buttonImportRole = new DevExpress.XtraEditors.SimpleButton();
            this.buttonExportRole = new DevExpress.XtraEditors.SimpleButton();
            this.memoEditRole_Delete = new DevExpress.XtraEditors.MemoEdit();
            this.btnDeleteRole = new DevExpress.XtraEditors.SimpleButton();
            this.lblUserId_Delete = new DevExpress.XtraEditors.LabelControl();
            this.textEditRole_Delete = new DevExpress.XtraEditors.TextEdit();
            this.tabPageAssignPermission = new DevExpress.XtraTab.XtraTabPage();
            this.textEditNameFilter = new DevExpress.XtraEditors.TextEdit();
            this.radioGroupPermissionGroup = new DevExpress.XtraEditors.RadioGroup();
            this.genericNMGrid = new Selratia.Controls.UI.GenericNMGrid();
            this.btnRemoveUserGroup = new DevExpress.XtraEditors.SimpleButton();
            this.btnAddUserGroup = new DevExpress.XtraEditors.SimpleButton();
            this.label6 = new DevExpress.XtraEditors.LabelControl();
            this.listBoxAllUserGroup = new DevExpress.XtraEditors.ListBoxControl();
            this.label5 = new DevExpress.XtraEditors.LabelControl();
            this.label4 = new DevExpress.XtraEditors.LabelControl();
            this.textEditUserId_UserGroup = new DevExpress.XtraEditors.TextEdit();
            this.btnSaveUserUserGroup = new DevExpress.XtraEditors.SimpleButton();
            this.listBoxUserGroupMember = new DevExpress.XtraEditors.ListBoxControl();
            ((System.ComponentModel.ISupportInitialize)(this.listBoxRole)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.memoEditDescription.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditRole_New.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tabUserAdmin)).BeginInit();
            this.tabUserAdmin.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.memoEditRole_Delete.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditRole_Delete.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditNameFilter.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radioGroupPermissionGroup.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.listBoxAllUserGroup)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditUserId_UserGroup.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.listBoxUserGroupMember)).BeginInit();
            this.SuspendLayout();
            // 
            // lblUserId_New
            //
            Selratia.Client.UI.Winforms.LimitedResourceApplication.ApplyResourcesWithDefaultLayout(resources, this.lblUserId_New, "lblUserId_New");
            this.lblUserId_New.Name = "lblUserId_New";
            // 
            // label7
            //
            Selratia.Client.UI.Winforms.LimitedResourceApplication.ApplyResourcesWithDefaultLayout(resources, this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // label8
            //
            Selratia.Client.UI.Winforms.LimitedResourceApplication.ApplyResourcesWithDefaultLayout(resources, this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // labelControl1
            //
            Selratia.Client.UI.Winforms.LimitedResourceApplication.ApplyResourcesWithDefaultLayout(resources, this.labelControl1, "labelControl1");
            this.labelControl1.Name = "labelControl1";
            // 
            // listBoxRole
            //
            Selratia.Client.UI.Winforms.LimitedResourceApplication.ApplyResourcesWithDefaultLayout(resources, this.listBoxRole, "listBoxRole");
            this.listBoxRole.Name = "listBoxRole";
            this.listBoxRole.SelectedValueChanged += new System.EventHandler(this.ListBoxRoles_SelectedValueChanged);
            // 
            // tabPageNewRole
            //
            this.tabPageNewRole.Controls.Add(this.listBoxRole);
            this.tabPageNewRole.Controls.Add(this.buttonUpdateRole);
            this.tabPageNewRole.Controls.Add(this.memoEditDescription);
            this.tabPageNewRole.Controls.Add(this.label7);
            this.tabPageNewRole.Controls.Add(this.btnAddNewRole);
            this.tabPageNewRole.Controls.Add(this.lblUserId_New);
            this.tabPageNewRole.Controls.Add(this.textEditRole_New);
            Selratia.Client.UI.Winforms.LimitedResourceApplication.ApplyResourcesWithDefaultLayout(resources, this.tabPageNewRole, "tabPageNewRole");
            this.tabPageNewRole.Name = "tabPageNewRole";
            // 
            // buttonUpdateRole
            //
            Selratia.Client.UI.Winforms.LimitedResourceApplication.ApplyResourcesWithDefaultLayout(resources, this.buttonUpdateRole, "buttonUpdateRole");
            this.buttonUpdateRole.Name = "buttonUpdateRole";
            this.buttonUpdateRole.Click += new System.EventHandler(this.buttonUpdateRole_Click);
            // 
            // memoEditDescription
            //
            Selratia.Client.UI.Winforms.LimitedResourceApplication.ApplyResourcesWithDefaultLayout(resources, this.memoEditDescription, "memoEditDescription");
            this.memoEditDescription.Name = "memoEditDescription";
            this.memoEditDescription.Properties.ScrollBars = System.Windows.Forms.ScrollBars.None;
            // 
            // btnAddNewRole
            //
            Selratia.Client.UI.Winforms.LimitedResourceApplication.ApplyResourcesWithDefaultLayout(resources, this.btnAddNewRole, "btnAddNewRole");
            this.btnAddNewRole.Name = "btnAddNewRole";
            this.btnAddNewRole.Click += new System.EventHandler(this.BtnAddNewRole_Click);
            // 
            // textEditRole_New
            //
            Selratia.Client.UI.Winforms.LimitedResourceApplication.ApplyResourcesWithDefaultLayout(resources, this.textEditRole_New, "textEditRole_New");
            this.textEditRole_New.Name = "textEditRole_New";
            // 
            // tabUserAdmin
            //
            Selratia.Client.UI.Winforms.LimitedResourceApplication.ApplyResourcesWithDefaultLayout(resources, this.tabUserAdmin, "tabUserAdmin");
            this.tabUserAdmin.Name = "tabUserAdmin";
            this.tabUserAdmin.SelectedTabPage = this.tabPageNewRole;
            this.tabUserAdmin.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.tabPageNewRole,
            this.tabPageDeleteRole,
            this.tabPageAssignPermission});
            this.tabUserAdmin.SelectedPageChanged += new DevExpress.XtraTab.TabPageChangedEventHandler(this.tabUserAdmin_SelectedPageChanged);
            // 
            // tabPageDeleteRole
            //
            this.tabPageDeleteRole.Controls.Add(this.buttonImportRole);
            this.tabPageDeleteRole.Controls.Add(this.buttonExportRole);
            this.tabPageDeleteRole.Controls.Add(this.memoEditRole_Delete);
            this.tabPageDeleteRole.Controls.Add(this.label8);
            this.tabPageDeleteRole.Controls.Add(this.btnDeleteRole);
            this.tabPageDeleteRole.Controls.Add(this.lblUserId_Delete);
            this.tabPageDeleteRole.Controls.Add(this.textEditRole_Delete);
            Selratia.Client.UI.Winforms.LimitedResourceApplication.ApplyResourcesWithDefaultLayout(resources, this.tabPageDeleteRole, "tabPageDeleteRole");
            this.tabPageDeleteRole.Name = "tabPageDeleteRole";
            // 
            // buttonImportRole
            //
            Selratia.Client.UI.Winforms.LimitedResourceApplication.ApplyResourcesWithDefaultLayout(resources, this.buttonImportRole, "buttonImportRole");
            this.buttonImportRole.Name = "buttonImportRole";
            this.buttonImportRole.Click += new System.EventHandler(this.buttonImportRole_Click);
            // 
            // buttonExportRole
            //
            Selratia.Client.UI.Winforms.LimitedResourceApplication.ApplyResourcesWithDefaultLayout(resources, this.buttonExportRole, "buttonExportRole");
            this.buttonExportRole.Name = "buttonExportRole";
            this.buttonExportRole.Click += new System.EventHandler(this.buttonExportRole_Click);
            // 
            // memoEditRole_Delete
            //
            Selratia.Client.UI.Winforms.LimitedResourceApplication.ApplyResourcesWithDefaultLayout(resources, this.memoEditRole_Delete, "memoEditRole_Delete");
            this.memoEditRole_Delete.Name = "memoEditRole_Delete";
            this.memoEditRole_Delete.Properties.ReadOnly = true;
            this.memoEditRole_Delete.Properties.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.memoEditRole_Delete.TabStop = false;
            // 
            // btnDeleteRole
            //
            Selratia.Client.UI.Winforms.LimitedResourceApplication.ApplyResourcesWithDefaultLayout(resources, this.btnDeleteRole, "btnDeleteRole");
            this.btnDeleteRole.Name = "btnDeleteRole";
            this.btnDeleteRole.Click += new System.EventHandler(this.BtnDeleteRole_Click);
            // 
            // lblUserId_Delete
            //
            Selratia.Client.UI.Winforms.LimitedResourceApplication.ApplyResourcesWithDefaultLayout(resources, this.lblUserId_Delete, "lblUserId_Delete");
            this.lblUserId_Delete.Name = "lblUserId_Delete";
            // 
            // textEditRole_Delete
            //
            Selratia.Client.UI.Winforms.LimitedResourceApplication.ApplyResourcesWithDefaultLayout(resources, this.textEditRole_Delete, "textEditRole_Delete");
            this.textEditRole_Delete.Name = "textEditRole_Delete";
            this.textEditRole_Delete.Properties.ReadOnly = true;
            this.textEditRole_Delete.TabStop = false;
            // 
            // tabPageAssignPermission
            //
            this.tabPageAssignPermission.Controls.Add(this.textEditNameFilter);
            this.tabPageAssignPermission.Controls.Add(this.labelControl1);
            this.tabPageAssignPermission.Controls.Add(this.radioGroupPermissionGroup);
            this.tabPageAssignPermission.Controls.Add(this.genericNMGrid);
            Selratia.Client.UI.Winforms.LimitedResourceApplication.ApplyResourcesWithDefaultLayout(resources, this.tabPageAssignPermission, "tabPageAssignPermission");
            this.tabPageAssignPermission.Name = "tabPageAssignPermission";
            // 
            // textEditNameFilter
            //
            Selratia.Client.UI.Winforms.LimitedResourceApplication.ApplyResourcesWithDefaultLayout(resources, this.textEditNameFilter, "textEditNameFilter");
            this.textEditNameFilter.Name = "textEditNameFilter";
            this.textEditNameFilter.EditValueChanged += new System.EventHandler(this.textEditNameFilter_EditValueChanged);
            // 
            // radioGroupPermissionGroup
            //
            Selratia.Client.UI.Winforms.LimitedResourceApplication.ApplyResourcesWithDefaultLayout(resources, this.radioGroupPermissionGroup, "radioGroupPermissionGroup");
            this.radioGroupPermissionGroup.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            this.radioGroupPermissionGroup.Name = "radioGroupPermissionGroup";
            this.radioGroupPermissionGroup.Properties.Columns = 2;
            resources.ApplyResources(radioGroupItem1, "radioGroupItem1");
            radioGroupItem1.Value = 0;
            resources.ApplyResources(radioGroupItem2, "radioGroupItem2");
            radioGroupItem2.Value = 1;
            resources.ApplyResources(radioGroupItem3, "radioGroupItem3");
            radioGroupItem3.Value = 2;
            resources.ApplyResources(radioGroupItem4, "radioGroupItem4");
            radioGroupItem4.Value = 99;
            this.radioGroupPermissionGroup.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            radioGroupItem1,
            radioGroupItem2,
            radioGroupItem3,
            radioGroupItem4});
            this.radioGroupPermissionGroup.SelectedIndexChanged += new System.EventHandler(this.radioGroupPermissionGroup_SelectedIndexChanged);
            // 
            // genericNMGrid
            //
            Selratia.Client.UI.Winforms.LimitedResourceApplication.ApplyResourcesWithDefaultLayout(resources, this.genericNMGrid, "genericNMGrid");
            this.genericNMGrid.MDataMember = "Role";
            this.genericNMGrid.MDisplayMember = "Name";
            this.genericNMGrid.MKeyMember = "Role_OID";
            this.genericNMGrid.MSort = "Name Asc";
            this.genericNMGrid.Name = "genericNMGrid";
            this.genericNMGrid.NDataMember = "Permission";
            this.genericNMGrid.NDisplayMember = "Description";
            this.genericNMGrid.NKeyMember = "Permission_OID";
            this.genericNMGrid.NMDataMember = "Role_Permission";
            this.genericNMGrid.NMMKeyMember = "Role_OID";
            this.genericNMGrid.NMNKeyMember = "Permission_OID";
            this.genericNMGrid.NMValueMember = "";
            this.genericNMGrid.NSort = "Name Asc";
            // 
            // btnRemoveUserGroup
            //
            this.btnRemoveUserGroup.DialogResult = System.Windows.Forms.DialogResult.OK;
            Selratia.Client.UI.Winforms.LimitedResourceApplication.ApplyResourcesWithDefaultLayout(resources, this.btnRemoveUserGroup, "btnRemoveUserGroup");
            this.btnRemoveUserGroup.Name = "btnRemoveUserGroup";
            // 
            // btnAddUserGroup
            //
            this.btnAddUserGroup.DialogResult = System.Windows.Forms.DialogResult.OK;
            Selratia.Client.UI.Winforms.LimitedResourceApplication.ApplyResourcesWithDefaultLayout(resources, this.btnAddUserGroup, "btnAddUserGroup");
            this.btnAddUserGroup.Name = "btnAddUserGroup";
            // 
            // label6
            //
            Selratia.Client.UI.Winforms.LimitedResourceApplication.ApplyResourcesWithDefaultLayout(resources, this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // listBoxAllUserGroup
            //
            Selratia.Client.UI.Winforms.LimitedResourceApplication.ApplyResourcesWithDefaultLayout(resources, this.listBoxAllUserGroup, "listBoxAllUserGroup");
            this.listBoxAllUserGroup.Name = "listBoxAllUserGroup";
            // 
            // label5
            //
            Selratia.Client.UI.Winforms.LimitedResourceApplication.ApplyResourcesWithDefaultLayout(resources, this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // label4
            //
            Selratia.Client.UI.Winforms.LimitedResourceApplication.ApplyResourcesWithDefaultLayout(resources, this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // textEditUserId_UserGroup
            //
            Selratia.Client.UI.Winforms.LimitedResourceApplication.ApplyResourcesWithDefaultLayout(resources, this.textEditUserId_UserGroup, "textEditUserId_UserGroup");
            this.textEditUserId_UserGroup.Name = "textEditUserId_UserGroup";
            // 
            // btnSaveUserUserGroup
            //
            this.btnSaveUserUserGroup.DialogResult = System.Windows.Forms.DialogResult.OK;
            Selratia.Client.UI.Winforms.LimitedResourceApplication.ApplyResourcesWithDefaultLayout(resources, this.btnSaveUserUserGroup, "btnSaveUserUserGroup");
            this.btnSaveUserUserGroup.Name = "btnSaveUserUserGroup";
            // 
            // listBoxUserGroupMember
            //
            Selratia.Client.UI.Winforms.LimitedResourceApplication.ApplyResourcesWithDefaultLayout(resources, this.listBoxUserGroupMember, "listBoxUserGroupMember");
            this.listBoxUserGroupMember.Name = "listBoxUserGroupMember";
            // 
            // ctrlRoleAdministration
            //
            this.Controls.Add(this.tabUserAdmin);
            this.Name = "ctrlRoleAdministration";
            Selratia.Client.UI.Winforms.LimitedResourceApplication.ApplyResourcesWithDefaultLayout(resources, this, "$this");
            ((System.ComponentModel.ISupportInitialize)(this.listBoxRole)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.memoEditDescription.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditRole_New.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tabUserAdmin)).EndInit();
            this.tabUserAdmin.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.memoEditRole_Delete.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditRole_Delete.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditNameFilter.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radioGroupPermissionGroup.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.listBoxAllUserGroup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditUserId_UserGroup.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.listBoxUserGroupMember)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
