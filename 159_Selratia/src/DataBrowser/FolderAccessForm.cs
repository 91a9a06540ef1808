/*
 * A dialog that edits which user groups may reach one folder, working on in-memory DataSets. The
 * left list binds a freshly built set of groups not yet linked to the folder, and the right list
 * binds a filtered view of the folder's UserGroup_Folder link rows. Adding or removing a group
 * changes folderDs, then spreads the change into lazily loaded datasets: the folder's direct
 * content, the content of its sub-folders and, on removal with child propagation, every descendant
 * folder. LoadJobs must run before the populate helpers, since they take its datasets and do
 * nothing when those are null. Save writes only those lazily loaded datasets, never folderDs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using Selratia.BusinessObject;
using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;
using Selratia.Controls.UI;
using Selratia.Data.DataBrowser;
using Selratia.DataLayer;
using Selratia.Domain.Constants;
using Selratia.Framework;
using Selratia.Framework.SequentialGuids;
using Selratia.Localization.Abstractions;
using Selratia.Ui;
using Selratia.Ui.Message.Windows;

namespace Selratia.DataBrowser;

public class FolderAccessForm : RootForm2 {
    public FolderAccessForm()
        : this(new FolderDS(), new UserGroupDS(), null) {
    }

    public FolderAccessForm(FolderDS folderDs, UserGroupDS groupDs, FolderDS.FolderRow? actualFolderRow) : this(
        folderDs, groupDs, actualFolderRow, null) {
    }

    /// <summary>
    /// When set, the child-propagation checkbox is disabled, and PopulateAccessToParentFolders
    /// takes one dataset from this list per ancestor level it climbs.
    /// </summary>
    private readonly IList<FolderDS>? parentFolderDsList;
    /// <summary>
    /// Stays null when no folder row is given; it is bound to the assigned-groups list and read by
    /// the remove handler.
    /// </summary>
    private readonly DataView? folderFolderDv;
    private readonly FolderDS folderDs;
    private readonly UserGroupDS groupDs;
    private readonly FolderDS.FolderRow? actualFolderRow;
    /// <summary>
    /// Content rows directly under the folder, filled on first use by LoadJobs.
    /// </summary>
    private FolderDS? directJobsDs;
    /// <summary>
    /// Content rows of all sub-folders, filled by LoadJobs; stays null for folder types other than
    /// the two QC folder types.
    /// </summary>
    private FolderDS? subFolderJobsDs;
    /// <summary>
    /// Every descendant folder, loaded only when a group is removed with child propagation checked.
    /// </summary>
    private FolderDS? allSubFoldersDs;
    private readonly Literals lit = Literals.Instance;


    public FolderAccessForm(FolderDS folderDs, UserGroupDS groupDs, FolderDS.FolderRow? actualFolderRow,
        IList<FolderDS>? parentFolderDsList) {
        this.folderDs = folderDs;
        this.groupDs = groupDs;
        this.actualFolderRow = actualFolderRow;
        this.parentFolderDsList = parentFolderDsList;

        // Each link row must point to a group present in groupDs, because the lookup result is
        // read without a null check.
        foreach (FolderDS.UserGroup_FolderRow x in folderDs.UserGroup_Folder)
            x.GroupName = groupDs.ColibriUserGroup.FindByColibriUserGroup_OID(x.ColibriUserGroup_OID).Name;

        InitializeComponent();

        // The property builds a new dataset on each read, so the three reads here yield three
        // separate datasets; only the first is bound, and the later two just supply column names.
        // It reads actualFolderRow, so binding needs a non-null folder row.
        this.listBoxAllGroups.DataSource = this.AvailableColibriUserGroupsForFolder.ColibriUserGroup;
        this.listBoxAllGroups.ValueMember = this.AvailableColibriUserGroupsForFolder.ColibriUserGroup
            .ColibriUserGroup_OIDColumn.ColumnName;
        this.listBoxAllGroups.DisplayMember = this.AvailableColibriUserGroupsForFolder.ColibriUserGroup
            .NameColumn.ColumnName;

        // The view keeps only current rows of this folder sorted by GroupName, so rows deleted by
        // RemoveGroup drop out of the list and rows added by AddGroup appear in it.
        if (actualFolderRow != null)
            this.folderFolderDv = new DataView(this.folderDs.UserGroup_Folder,
                "Folder_OID = '" + this.actualFolderRow!.Folder_OID + "'", "GroupName ASC",
                DataViewRowState.CurrentRows);
        this.listBoxAssignedGroups.DataSource = this.folderFolderDv;
        this.listBoxAssignedGroups.ValueMember = this.folderDs.UserGroup_Folder.ColibriUserGroup_OIDColumn.ColumnName;
        this.listBoxAssignedGroups.DisplayMember = this.folderDs.UserGroup_Folder.GroupNameColumn.ColumnName;

        if (this.parentFolderDsList != null)
            this.checkPopulateToChildFolders.Enabled = false;
    }

    /// <summary>
    /// Brings the dialog to the front once it is visible.
    /// </summary>
    protected override void OnShown(EventArgs e) {
        base.OnShown(e);
        TopMost = true;
        Focus();
    }


    public FolderAccessForm(FolderBO folderBo, UserGroupDS userGroupDs, IFolder folder)
        : this((FolderDS)folderBo, userGroupDs, folder.FolderRow) {
    }

    /// <summary>
    /// Adds every selected group, then rebuilds the left list so the added groups leave it.
    /// </summary>
    private void btnAddGroup_Click(object sender, EventArgs e) {
        Cursor = Cursors.WaitCursor;
        foreach (DataRowView x in this.listBoxAllGroups.SelectedItems) {
            UserGroupDS.ColibriUserGroupRow usergroupRow = (UserGroupDS.ColibriUserGroupRow)x.Row;
            this.AddGroup(usergroupRow);
        }

        SetColibriUserGroups();
        Cursor = Cursors.Default;
    }

    /// <summary>
    /// Each group gets at most one current link row per folder; a second add only shows a warning.
    /// The new row takes a sequential GUID, 0 and false as its other values, and the group name
    /// with a suffix: " (*)" when access spreads to children, " (+)" when it does not. For example,
    /// adding group G to folder F with the box unchecked gives one row "G (+)" for F in folderDs,
    /// plus a row for G on each folder in directJobsDs under F, recursively.
    /// </summary>
    private void AddGroup(UserGroupDS.ColibriUserGroupRow colibriUserGroupRow) {
        DataView dv = new DataView(folderDs.UserGroup_Folder,
            "ColibriUserGroup_OID = '" + colibriUserGroupRow.ColibriUserGroup_OID + "'" +
            " AND Folder_OID = '" + actualFolderRow!.Folder_OID + "' ", "", DataViewRowState.CurrentRows);
        if (dv.Count == 0) {
            FolderDS.UserGroup_FolderRow groupFolderRow = folderDs.UserGroup_Folder.AddUserGroup_FolderRow(
                SequentialGuidCreator.NewGuid(),
                colibriUserGroupRow.ColibriUserGroup_OID, actualFolderRow, 0, false,
                colibriUserGroupRow.Name);
            if (checkPopulateToChildFolders.Checked)
                groupFolderRow.GroupName += " (*)";
            else
                groupFolderRow.GroupName += " (+)";

            // Loads the content datasets before they are passed on; for other folder types they
            // stay null and the populate calls return at once.
            LoadJobs();

            // With propagation, descendant folders inside folderDs and every folder row in
            // subFolderJobsDs also get the group.
            if (checkPopulateToChildFolders.Checked) {
                PopulateAccessToChildFolders(folderDs, colibriUserGroupRow.ColibriUserGroup_OID,
                    colibriUserGroupRow.Name,
                    actualFolderRow);
                PopulateAccessToChildJobs(subFolderJobsDs, colibriUserGroupRow.ColibriUserGroup_OID,
                    colibriUserGroupRow.Name);
            }

            PopulateAccessToChildFolders(directJobsDs, colibriUserGroupRow.ColibriUserGroup_OID,
                colibriUserGroupRow.Name,
                actualFolderRow);
        }
        else
            MessageBoxHelper.Instance.Warning(lit.GetLiteral("USERGROUP_ALREADY_ASSIGNED"));
    }

    /// <summary>
    /// Returns at once when nothing is selected, and refuses a selection that covers every assigned
    /// row, so a folder always keeps at least one group.
    /// </summary>
    private void btnRemoveGroup_Click(object sender, EventArgs e) {
        Cursor = Cursors.WaitCursor;
        if (this.listBoxAssignedGroups.SelectedValue == null) {
            Cursor = Cursors.Default;
            return;
        }

        if (this.folderFolderDv!.Count == this.listBoxAssignedGroups.SelectedItems.Count) {
            MessageBoxHelper.Instance.Warning("ZERO_GROUPS_NOT_POSSIBLE");
            Cursor = Cursors.Default;
            return;
        }

        // The selected rows are copied into a list first, because deleting a row changes the bound
        // view behind SelectedItems while it would be enumerated.
        List<FolderDS.UserGroup_FolderRow> selectedUserGroupFolderRows =
            new List<FolderDS.UserGroup_FolderRow>(this.listBoxAssignedGroups.SelectedItems.Count);
        foreach (DataRowView dataRowView in this.listBoxAssignedGroups.SelectedItems) {
            selectedUserGroupFolderRows.Add((FolderDS.UserGroup_FolderRow)dataRowView.Row);
        }

        foreach (FolderDS.UserGroup_FolderRow userGroupFolderRow in selectedUserGroupFolderRows) {
            this.RemoveGroup(userGroupFolderRow);
        }

        SetColibriUserGroups();
        Cursor = Cursors.Default;
    }

    /// <summary>
    /// Deletes the first current link row of the group on this folder, then removes the group from
    /// the direct content rows. With propagation it also strips the group from all sub-folder
    /// content, and loads every descendant folder to strip it there too. Unlike AddGroup, it does
    /// not touch descendant folders held in folderDs.
    /// </summary>
    private void RemoveGroup(FolderDS.UserGroup_FolderRow userGroupFolderRow) {
        Guid groupOid = userGroupFolderRow.ColibriUserGroup_OID;
        DataView dv = new DataView(folderDs.UserGroup_Folder,
            "ColibriUserGroup_OID = '" + groupOid + "'" + " AND Folder_OID = '" + actualFolderRow!.Folder_OID +
            "' ", "", DataViewRowState.CurrentRows);
        if (dv.Count > 0)
            dv[0].Delete();

        LoadJobs();
        PopulateDenyAccessToChildFolders(directJobsDs, groupOid, actualFolderRow);
        if (checkPopulateToChildFolders.Checked) {
            PopulateDenyAccessToChildJobs(subFolderJobsDs, groupOid);
            LoadAllFolders();
            PopulateDenyAccessToChildFolders(allSubFoldersDs, groupOid, actualFolderRow);
        }
    }

    /// <summary>
    /// Saves each dataset that add or remove loaded; ones never loaded are still null and skipped,
    /// so a dialog with no edits writes nothing here.
    /// </summary>
    public void Save() {
        using (FolderDO folderDO = new FolderDO(FolderType.GetFolderType(actualFolderRow!.FolderType))) {
            if (this.directJobsDs != null)
                folderDO.SaveFolders(this.directJobsDs);
            if (this.subFolderJobsDs != null)
                folderDO.SaveFolders(this.subFolderJobsDs);
            if (this.allSubFoldersDs != null)
                folderDO.SaveFolders(this.allSubFoldersDs);
        }
    }

    #region Folders

    /// <summary>
    /// Loads at most once per dialog; later removals reuse the same dataset.
    /// </summary>
    private void LoadAllFolders() {
        if (this.allSubFoldersDs != null)
            return;

        FolderType folderType = FolderType.GetFolderType(actualFolderRow!.FolderType);
        allSubFoldersDs = new FolderDS();
        this.LoadSubFolders(actualFolderRow.Folder_OID, folderType);
    }

    /// <summary>
    /// Depth-first: each level's children are fetched, merged into allSubFoldersDs, then queried in
    /// turn until a level returns no rows. With F having children A and B, and A having C, the
    /// queries run for F, A, C, then B.
    /// </summary>
    private void LoadSubFolders(Guid parentFolderOid, FolderType folderType) {
        FolderDS workingFolderDs = new FolderDS();
        using (FolderDO folderDO = new FolderDO(folderType)) {
            folderDO.GetFolders(parentFolderOid, workingFolderDs, false, folderType);
        }

        this.allSubFoldersDs!.Merge(workingFolderDs);
        foreach (FolderDS.FolderRow folderRow in workingFolderDs.Folder) {
            this.LoadSubFolders(folderRow.Folder_OID, folderType);
        }
    }

    /// <summary>
    /// The directJobsDs check makes this a one-time load for the two QC folder types; for any other
    /// type nothing is loaded, and the check passes again on each call.
    /// </summary>
    private void LoadJobs() {
        if (directJobsDs != null)
            return;

        FolderType folderType = FolderType.GetFolderType(this.actualFolderRow!.FolderType);
        if (folderType == FolderType.QcJobFolder || folderType == FolderType.QcTemplateFolder) {
            // Template folders hold templates and job folders hold jobs; this content type is
            // passed to every query.
            FolderType contentType = folderType == FolderType.QcTemplateFolder
                ? FolderType.QcTemplate
                : FolderType.QcJob;

            directJobsDs = new FolderDS();
            using (FolderDO folderDO = new FolderDO(folderType)) {
                folderDO.GetFolders(actualFolderRow.Folder_OID, directJobsDs, false, contentType);
            }

            subFolderJobsDs = new FolderDS();
            // Sub-folder content is found by walking the folder tree built from folderDs under the
            // current folder, not by querying the store for sub-folders.
            Folder tree = Folder.CreateFolderTree(folderDs, folderType);
            Folder specifiedFolder = tree.SearchChild(actualFolderRow.Folder_OID);

            foreach (Folder childFolder in specifiedFolder.Children)
                LoadJobs(childFolder, contentType);
        }
    }

    /// <summary>
    /// Adds the content of this folder to subFolderJobsDs, then recurses into each child folder in
    /// the tree.
    /// </summary>
    private void LoadJobs(Folder folder, FolderType contentType) {
        using (FolderDO folderDO = new FolderDO()) {
            folderDO.GetFolders(folder.FolderRow.Folder_OID, subFolderJobsDs, false, contentType);
        }

        foreach (Folder childFolder in folder.Children)
            this.LoadJobs(childFolder, contentType);
    }

    /// <summary>
    /// Climbs from the current folder toward the top level, giving the group a link on each
    /// ancestor that has none. With a list, each step moves the enumerator and looks up the parent
    /// in that step's dataset, stopping when the list runs out. Without one, it climbs within
    /// folderDs, mapping a missing parent id to Guid.Empty, and stops when a lookup finds no row.
    /// </summary>
    private void PopulateAccessToParentFolders(Guid userGroupOid, string groupName) {
        FolderDS.FolderRow? parentFolderRow = this.folderDs.Folder.FindByFolder_OID(actualFolderRow!.Folder_OID);

        if (this.parentFolderDsList != null) {
            IEnumerator<FolderDS> enFolderDs = this.parentFolderDsList.GetEnumerator();
            if (enFolderDs == null)
                throw new Exception("enFolderDs is null!");

            while (parentFolderRow != null && !parentFolderRow.IsTopLevelFolder()) {
                if (!enFolderDs.MoveNext())
                    break;

                FolderDS parentFolderDs = enFolderDs.Current;
                parentFolderRow = parentFolderDs.Folder.FindByFolder_OID(parentFolderRow.Parent_Folder_OID);
                if (!GroupAccessExist(parentFolderRow.GetUserGroup_FolderRows(), userGroupOid)) {
                    parentFolderDs.UserGroup_Folder.AddUserGroup_FolderRow(SequentialGuidCreator.NewGuid(),
                        userGroupOid,
                        parentFolderRow, 0, false, groupName);
                }
            }
        }
        else {
            while (parentFolderRow != null && !parentFolderRow.IsTopLevelFolder()) {
                Guid parentGuid = parentFolderRow.GetParentFolderOid() ?? Guid.Empty;
                parentFolderRow = folderDs.Folder.FindByFolder_OID(parentGuid);
                if (parentFolderRow != null &&
                    !GroupAccessExist(parentFolderRow.GetUserGroup_FolderRows(), userGroupOid)) {
                    this.folderDs.UserGroup_Folder.AddUserGroup_FolderRow(
                        SequentialGuidCreator.NewGuid(),
                        userGroupOid,
                        parentFolderRow, 0, false, groupName);
                }
            }
        }
    }

    /// <summary>
    /// Recurses down the parent links inside one dataset: each folder whose Parent_Folder_OID is
    /// actFolderRow gets the group if it has no link for it yet, then its own children are visited.
    /// A null or empty dataset does nothing.
    /// </summary>
    private static void PopulateAccessToChildFolders(FolderDS? workingFolderDs, Guid userGroupOid, string groupName,
        FolderDS.FolderRow actFolderRow) {
        if (workingFolderDs == null || workingFolderDs.Folder.Count == 0)
            return;

        DataView dv = new DataView(workingFolderDs.Folder,
            "Parent_Folder_OID = '" + actFolderRow.Folder_OID + "' ", "", DataViewRowState.CurrentRows);
        for (int i = 0; i < dv.Count; i++) {
            FolderDS.FolderRow folderRow = (FolderDS.FolderRow)dv[i].Row;

            if (!GroupAccessExist(folderRow.GetUserGroup_FolderRows(), userGroupOid))
                workingFolderDs.UserGroup_Folder.AddUserGroup_FolderRow(
                    SequentialGuidCreator.NewGuid(),
                    userGroupOid,
                    folderRow, 0, false, groupName);

            PopulateAccessToChildFolders(workingFolderDs, userGroupOid, groupName, folderRow);
        }
    }

    /// <summary>
    /// Flat pass over every folder row in the dataset, whatever its depth, adding the group where
    /// no link for it exists.
    /// </summary>
    private static void PopulateAccessToChildJobs(FolderDS? workingFolderDs, Guid userGroupOid, string groupName) {
        if (workingFolderDs == null || workingFolderDs.Folder.Count == 0)
            return;

        foreach (FolderDS.FolderRow folderRow in workingFolderDs.Folder) {
            if (!GroupAccessExist(folderRow.GetUserGroup_FolderRows(), userGroupOid))
                workingFolderDs.UserGroup_Folder.AddUserGroup_FolderRow(
                    SequentialGuidCreator.NewGuid(),
                    userGroupOid,
                    folderRow, 0, false, groupName);
        }
    }

    /// <summary>
    /// The mirror of PopulateAccessToChildFolders: walks the same parent links and deletes every
    /// link row of the group on each descendant. GetUserGroup_FolderRows returns an array snapshot,
    /// so deleting while looping over it is fine. By DataRow.Delete rules, rows added in this
    /// session are removed outright, and loaded rows stay marked as deleted until saved.
    /// </summary>
    private static void PopulateDenyAccessToChildFolders(FolderDS? workingFolderDs, Guid userGroupOid,
        FolderDS.FolderRow actFolderRow) {
        if (workingFolderDs == null || workingFolderDs.Folder.Count == 0)
            return;

        DataView dv = new DataView(workingFolderDs.Folder,
            "Parent_Folder_OID = '" + actFolderRow.Folder_OID + "' ", "", DataViewRowState.CurrentRows);
        for (int i = 0; i < dv.Count; i++) {
            FolderDS.FolderRow folderRow = (FolderDS.FolderRow)dv[i].Row;

            FolderDS.UserGroup_FolderRow[] userGroupFolderRows = folderRow.GetUserGroup_FolderRows();
            for (int j = userGroupFolderRows.Length - 1; j >= 0; j--) {
                FolderDS.UserGroup_FolderRow userGroupFolderRow = userGroupFolderRows[j];
                if (userGroupFolderRow.ColibriUserGroup_OID == userGroupOid &&
                    userGroupFolderRow.Folder_OID == folderRow.Folder_OID)
                    userGroupFolderRow.Delete();
            }

            PopulateDenyAccessToChildFolders(workingFolderDs, userGroupOid, folderRow);
        }
    }

    /// <summary>
    /// Deletes the group's links on every folder row, then also runs the recursive removal below
    /// each row in the same dataset.
    /// </summary>
    private static void PopulateDenyAccessToChildJobs(FolderDS? workingFolderDs, Guid userGroupOid) {
        if (workingFolderDs == null || workingFolderDs.Folder.Count == 0)
            return;

        foreach (FolderDS.FolderRow folderRow in workingFolderDs.Folder) {
            FolderDS.UserGroup_FolderRow[] userGroupFolderRows = folderRow.GetUserGroup_FolderRows();
            for (int j = userGroupFolderRows.Length - 1; j >= 0; j--) {
                FolderDS.UserGroup_FolderRow userGroupFolderRow = userGroupFolderRows[j];
                if (userGroupFolderRow.ColibriUserGroup_OID == userGroupOid &&
                    userGroupFolderRow.Folder_OID == folderRow.Folder_OID)
                    userGroupFolderRow.Delete();
            }

            PopulateDenyAccessToChildFolders(workingFolderDs, userGroupOid, folderRow);
        }
    }

    /// <summary>
    /// True when any link row names the group, whatever its other columns hold.
    /// </summary>
    private static bool GroupAccessExist(IEnumerable<FolderDS.UserGroup_FolderRow> groupFolderRows, Guid groupOid) {
        foreach (FolderDS.UserGroup_FolderRow groupFolderRow in groupFolderRows) {
            if (groupFolderRow.ColibriUserGroup_OID == groupOid)
                return true;
        }

        return false;
    }

    #endregion

    #region prop

    /// <summary>
    /// Returns a new dataset holding copies of every group in groupDs that has no link row on the
    /// current folder.
    /// </summary>
    public UserGroupDS AvailableColibriUserGroupsForFolder {
        get {
            UserGroupDS usergroupDs = new UserGroupDS();
            foreach (UserGroupDS.ColibriUserGroupRow usergroupRow in groupDs.ColibriUserGroup) {
                bool positionFound = false;
                foreach (FolderDS.UserGroup_FolderRow usergroupFolderRow in actualFolderRow!
                             .GetUserGroup_FolderRows())
                    if (usergroupFolderRow.ColibriUserGroup_OID == usergroupRow.ColibriUserGroup_OID) {
                        positionFound = true;
                        break;
                    }

                if (!positionFound)
                    usergroupDs.ColibriUserGroup.ImportRow(usergroupRow);
            }

            return usergroupDs;
        }
    }

    /// <summary>
    /// Rebinds the left list to a name-sorted view; BeginUpdate and EndUpdate keep the list from
    /// repainting while the source and members change.
    /// </summary>
    private void SetColibriUserGroups() {
        var view = new DataView(this.AvailableColibriUserGroupsForFolder.ColibriUserGroup) {
            Sort = "Name Asc"
        };
        this.listBoxAllGroups.BeginUpdate();
        this.listBoxAllGroups.DataSource = view;
        this.listBoxAllGroups.ValueMember = this.AvailableColibriUserGroupsForFolder.ColibriUserGroup
            .ColibriUserGroup_OIDColumn.ColumnName;
        this.listBoxAllGroups.DisplayMember = this.AvailableColibriUserGroupsForFolder.ColibriUserGroup
            .NameColumn.ColumnName;
        this.listBoxAllGroups.EndUpdate();
    }

    #endregion

    #region designer

    /// <summary>
    /// OK and Cancel carry DialogResult values, so either button closes the dialog with that
    /// result. Both list boxes allow extended multi-selection, which the add and remove handlers
    /// iterate.
    /// </summary>
    private void InitializeComponent() {
        ComponentResourceManager resources = new ComponentResourceManager(typeof(FolderAccessForm));
        this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
        this.btnOk = new DevExpress.XtraEditors.SimpleButton();
        this.panelSample = new DevExpress.XtraEditors.PanelControl();
        this.checkPopulateToChildFolders = new DevExpress.XtraEditors.CheckEdit();
        this.btnRemoveGroup = new DevExpress.XtraEditors.SimpleButton();
        this.btnAddGroup = new DevExpress.XtraEditors.SimpleButton();
        this.listBoxAllGroups = new DevExpress.XtraEditors.ListBoxControl();
        this.listBoxAssignedGroups = new DevExpress.XtraEditors.ListBoxControl();
        this.lblAllGroups = new DevExpress.XtraEditors.LabelControl();
        this.lblAssignedGroups = new DevExpress.XtraEditors.LabelControl();
        ((ISupportInitialize)(this.panelSample)).BeginInit();
        this.panelSample.SuspendLayout();
        ((ISupportInitialize)(this.checkPopulateToChildFolders.Properties)).BeginInit();
        ((ISupportInitialize)(this.listBoxAllGroups)).BeginInit();
        ((ISupportInitialize)(this.listBoxAssignedGroups)).BeginInit();
        this.SuspendLayout();
        // 
        // btnCancel
        // 
        resources.ApplyResources(this.btnCancel, "btnCancel");
        this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        this.btnCancel.Name = "btnCancel";
        // 
        // btnOk
        // 
        resources.ApplyResources(this.btnOk, "btnOk");
        this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
        this.btnOk.Name = "btnOk";
        // 
        // panelSample
        // 
        resources.ApplyResources(this.panelSample, "panelSample");
        this.panelSample.Controls.Add(this.checkPopulateToChildFolders);
        this.panelSample.Controls.Add(this.btnRemoveGroup);
        this.panelSample.Controls.Add(this.btnAddGroup);
        this.panelSample.Controls.Add(this.listBoxAllGroups);
        this.panelSample.Controls.Add(this.listBoxAssignedGroups);
        this.panelSample.Controls.Add(this.lblAllGroups);
        this.panelSample.Controls.Add(this.lblAssignedGroups);
        this.panelSample.Name = "panelSample";
        // 
        // checkPopulateToChildFolders
        // 
        resources.ApplyResources(this.checkPopulateToChildFolders, "checkPopulateToChildFolders");
        this.checkPopulateToChildFolders.AutoSizeInLayoutControl = true;
        this.checkPopulateToChildFolders.Name = "checkPopulateToChildFolders";
        this.checkPopulateToChildFolders.Properties.Caption =
            resources.GetString("checkPopulateToChildFolders.Properties.Caption");
        // 
        // btnRemoveGroup
        // 
        resources.ApplyResources(this.btnRemoveGroup, "btnRemoveGroup");
        this.btnRemoveGroup.Name = "btnRemoveGroup";
        this.btnRemoveGroup.Click += new System.EventHandler(this.btnRemoveGroup_Click);
        // 
        // btnAddGroup
        // 
        resources.ApplyResources(this.btnAddGroup, "btnAddGroup");
        this.btnAddGroup.Name = "btnAddGroup";
        this.btnAddGroup.Click += new System.EventHandler(this.btnAddGroup_Click);
        // 
        // listBoxAllGroups
        // 
        resources.ApplyResources(this.listBoxAllGroups, "listBoxAllGroups");
        this.listBoxAllGroups.ItemHeight = 15;
        this.listBoxAllGroups.Name = "listBoxAllGroups";
        this.listBoxAllGroups.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
        // 
        // listBoxAssignedGroups
        // 
        resources.ApplyResources(this.listBoxAssignedGroups, "listBoxAssignedGroups");
        this.listBoxAssignedGroups.ItemHeight = 15;
        this.listBoxAssignedGroups.Name = "listBoxAssignedGroups";
        this.listBoxAssignedGroups.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
        // 
        // lblAllGroups
        // 
        resources.ApplyResources(this.lblAllGroups, "lblAllGroups");
        this.lblAllGroups.Name = "lblAllGroups";
        // 
        // lblAssignedGroups
        // 
        resources.ApplyResources(this.lblAssignedGroups, "lblAssignedGroups");
        this.lblAssignedGroups.Name = "lblAssignedGroups";
        // 
        // FolderAccessForm
        // 
        this.AcceptButton = this.btnOk;
        this.CancelButton = this.btnCancel;
        resources.ApplyResources(this, "$this");
        this.ControlBox = false;
        this.Controls.Add(this.panelSample);
        this.Controls.Add(this.btnOk);
        this.Controls.Add(this.btnCancel);
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = "FolderAccessForm";
        this.ShowInTaskbar = false;
        ((ISupportInitialize)(this.panelSample)).EndInit();
        this.panelSample.ResumeLayout(false);
        this.panelSample.PerformLayout();
        ((ISupportInitialize)(this.checkPopulateToChildFolders.Properties)).EndInit();
        ((ISupportInitialize)(this.listBoxAllGroups)).EndInit();
        ((ISupportInitialize)(this.listBoxAssignedGroups)).EndInit();
        this.ResumeLayout(false);
    }

    /// <summary>
    /// Controls created and laid out by InitializeComponent.
    /// </summary>
    private DevExpress.XtraEditors.SimpleButton btnCancel;
    private DevExpress.XtraEditors.SimpleButton btnOk;
    private DevExpress.XtraEditors.PanelControl panelSample;
    private DevExpress.XtraEditors.LabelControl lblAssignedGroups;
    private DevExpress.XtraEditors.LabelControl lblAllGroups;
    private DevExpress.XtraEditors.ListBoxControl listBoxAllGroups;
    private DevExpress.XtraEditors.ListBoxControl listBoxAssignedGroups;
    private DevExpress.XtraEditors.SimpleButton btnRemoveGroup;
    private DevExpress.XtraEditors.SimpleButton btnAddGroup;
    private DevExpress.XtraEditors.CheckEdit checkPopulateToChildFolders;

    #endregion
}
