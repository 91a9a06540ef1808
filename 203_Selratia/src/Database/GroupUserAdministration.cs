/*
 * Loads users, roles and user groups from the connected database into typed datasets, lets callers
 * query and edit them, and saves them back. The constructor can check the given credentials, then
 * logs into the online database, reads the schema version and fills the datasets; on a schema at
 * version 27 or lower only user groups are loaded. Permissions are resolved in memory by walking
 * user-to-group, group-to-role and role-to-permission rows. The Available… properties read shared
 * per-user and per-group lists, so they reflect the latest GetColibriUserGroupForUser or
 * GetRoleForColibriUserGroup call. Saving users also creates or stamps license records for added
 * and deleted users.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Biz.Datasets;
using Selratia.DataLayer;
using Selratia.Domain;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.License;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Framework.Crypto;
using log4net;

namespace Selratia.Database;

/// <summary>
/// One user-to-group link as returned by GetColibriUserGroupForUser, with the group's name copied
/// from the group row.
/// </summary>
public class UserGroupAssignment
{
    public Guid UserOid  { get; set; }
    public Guid GroupOid { get; set; }
    public string? Name { get; set; }
}

public class GroupUserAdministration : IDisposable
{
    private static readonly ILog Log = LogManager.GetLogger(typeof(GroupUserAdministration));
    private UserGroupDO userDo;
    private ColibriUserDS userDs;
    private RoleDS allRoleDs;
    /// <summary>
    /// Roles of a single user group; GetRoleForColibriUserGroup refills this same instance, and
    /// AvailableColibriRolesForColibriUserGroups reads it.
    /// </summary>
    private readonly RoleDS assRoleDs;
    private UserGroupDS allColibriUserGroupDs;
    /// <summary>
    /// Group links of one user; GetColibriUserGroupForUser clears and refills this same list, so
    /// earlier returned references change too.
    /// </summary>
    private readonly List<UserGroupAssignment> relColibriUserGroups;

    /// <summary>
    /// Schemas at or below this version get only user groups loaded, e.g. connected version 27
    /// counts as too old, 28 does not.
    /// </summary>
    private const int PermissionChangeDbVersion = 27;
    private readonly int connectedDbVersion;
    private readonly IPasswordEncryptor passwordEncryptor;

    public GroupUserAdministration()
        : this("", "", false)
    {
    }

    public GroupUserAdministration(string userId, string password, bool checkPw)
    {
        // Without an object factory the constructor stops here and every dataset field stays null.
        if (ServiceLocator.ObjectFactory == null)
            return;

        passwordEncryptor = DiContainer.CreateScoped<IPasswordEncryptor>();

        userDo  = new UserGroupDO();
        userDs  = new ColibriUserDS();
        allRoleDs = new RoleDS();
        assRoleDs = new RoleDS();
        allColibriUserGroupDs   = new UserGroupDS();
        relColibriUserGroups = new List<UserGroupAssignment>();
        if (checkPw)
        {
            // The check runs against the database with the encoded password, before any online
            // login.
            if (!userDo.GetColibriUser(userId, passwordEncryptor.EncodePassword(password)))
                throw new PasswordNotValidException("UserID or Password not correct.");
        }

        // login to online-database
        var objectFactory = ServiceLocator.ObjectFactory;
        var userDbConnection = objectFactory.Create<IUserState>().GetCurrentUserDbConnection();

        var encryptor = DiContainer.CreateScoped<IPasswordEncryptor>();
        // With Windows identity login, empty credentials are stored instead of the user's own.
        if (userDbConnection.ReadonlyColibriDbConnection.UseWindowsIdentityForColibriLogin)
            userDbConnection.SetColibriUserCredentials("", "");
        else
            userDbConnection.SetColibriUserCredentials(userId, encryptor.EncodePassword(password));

        var loginStateController = objectFactory.Create<ILoginStateController>();

        // Blocks until the async login finishes; a failure inside it surfaces from Wait wrapped in
        // an AggregateException.
        Task.Run(async () => await loginStateController.LoginToOnlineDbAsync(CancellationToken.None)).Wait();

        if (loginStateController.IsInState(AppStates.OnlineNotLoggedIn))
            throw new Exception("Login via AppStateController failed: We are not in the logged-out state.");



        // The schema version read here decides below which datasets get filled and what
        // IsDatabaseTooOld reports.
        var dbVersion = Selratia.BusinessLayer.SelratiaPersistenceManager.Instance.GetDatabaseVersion();
        connectedDbVersion = dbVersion.SchemaVersion;
        Log.Info("Database Version: " + dbVersion);
        if (dbVersion.SqlServerVersion != null)
            Log.Info("SQL Server Version: " + dbVersion.SqlServerVersion);
        if (dbVersion.MdfPath != null)
            Log.Info("MDF Path: " + dbVersion.MdfPath);

        // On an old schema the user and role datasets stay empty, so user lookups and permission
        // lists find nothing.
        if (IsDatabaseTooOld)
            userDo.GetUserGroups(allColibriUserGroupDs);
        else
        {
            userDo.GetColibriUser(userDs);
            userDo.GetRoles(allRoleDs);
            userDo.GetUserGroups(allColibriUserGroupDs);
        }

        // Rows with a null Type get 0, so code reading Type on loaded groups sees a value.
        foreach (var colibriUserGroup in allColibriUserGroupDs.ColibriUserGroup)
            if (colibriUserGroup.IsTypeNull())
                colibriUserGroup.Type = 0;
    }

    public void Dispose()
    {
        // Nulling the field makes a second Dispose call do nothing; the datasets are not disposed
        // here.
        if (userDo != null)
        {
            userDo.Dispose();
            userDo = null;
        }
    }

    public bool IsDatabaseTooOld => PermissionChangeDbVersion >= connectedDbVersion;

    public ColibriUserDS ColibriUsers
    {
        [DebuggerStepThrough]
        get => userDs;
        [DebuggerStepThrough]
        set => userDs = value;
    }

    public RoleDS ColibriRoles
    {
        [DebuggerStepThrough]
        get => allRoleDs;
        [DebuggerStepThrough]
        set => allRoleDs = value;
    }

    public RoleDS ColibriRolesForColibriUserGroups
    {
        [DebuggerStepThrough]
        get => assRoleDs;
    }

    public UserGroupDS ColibriUserGroups
    {
        [DebuggerStepThrough]
        get => allColibriUserGroupDs;
        [DebuggerStepThrough]
        set => allColibriUserGroupDs = value;
    }

    public IReadOnlyList<UserGroupAssignment> ColibriUserGroupsForUser
    {
        [DebuggerStepThrough]
        get => relColibriUserGroups;
    }

    /// <summary>
    /// Builds a new dataset of all groups except those in the list from the last
    /// GetColibriUserGroupForUser call; before any such call every group is returned.
    /// </summary>
    public UserGroupDS AvailableColibriUserGroupsForUser
    {
        get
        {
            var availableColibriUserGroupsForUser = new UserGroupDS();
            ISet<Guid> relUserGrOids = new HashSet<Guid>();
            foreach (var v in ColibriUserGroupsForUser)
                relUserGrOids.Add(v.GroupOid);

            foreach (var colUserR in ColibriUserGroups.ColibriUserGroup)
            {
                if (!relUserGrOids.Contains(colUserR.ColibriUserGroup_OID))
                    availableColibriUserGroupsForUser.ColibriUserGroup.ImportRow(colUserR);
            }

            return availableColibriUserGroupsForUser;
        }
    }

    /// <summary>
    /// Returns a new dataset of all roles not found by OID among the roles from the last
    /// GetRoleForColibriUserGroup call.
    /// </summary>
    public RoleDS AvailableColibriRolesForColibriUserGroups
    {
        get
        {
            var availableColibriRoleDs = new RoleDS();
            foreach (var colRoleR in ColibriRoles.Role)
            {
                if (ColibriRolesForColibriUserGroups.Role.FindByRole_OID(colRoleR.Role_OID) == null)
                    availableColibriRoleDs.Role.ImportRow(colRoleR);
            }

            return availableColibriRoleDs;
        }
    }

    /// <summary>
    /// Doubles single quotes so a value stays inside a quoted RowFilter literal, e.g. it's becomes
    /// it''s; null stays null and is appended as nothing.
    /// </summary>
    private static string? EscapeFilterValue(string? value) => value?.Replace("'", "''");

    public bool UserExist(string userId)
    {
        var userDv = userDs.DefaultViewManager.CreateDataView(userDs.ColibriUser);
        userDv.RowFilter = "Name = '" + EscapeFilterValue(userId) + "' ";
        return userDv.Count > 0;
    }

    /// <summary>
    /// Matches on name plus the encoded password, so the stored Password column must hold the same
    /// encoding.
    /// </summary>
    public bool UserIdPasswordOk(string userId, string password)
    {
        var userDv = userDs.DefaultViewManager.CreateDataView(userDs.ColibriUser);
        var sb = new System.Text.StringBuilder();
        sb.Append("Name = '").Append(EscapeFilterValue(userId)).Append("' AND Password = '").Append(EscapeFilterValue(passwordEncryptor.EncodePassword(password))).Append("' ");
        userDv.RowFilter = sb.ToString();
        return userDv.Count > 0;
    }

    /// <summary>
    /// Indexes the first match without a count check, so callers must first ensure a match, e.g.
    /// with UserIdPasswordOk.
    /// </summary>
    public Guid GetColibriUser_OID(string userId, string password)
    {
        var userDv = userDs.DefaultViewManager.CreateDataView(userDs.ColibriUser);
        userDv.RowFilter = "Name = '" + EscapeFilterValue(userId) + "' AND Password = '" + EscapeFilterValue(passwordEncryptor.EncodePassword(password)) + "' ";
        return ((ColibriUserDS.ColibriUserRow) userDv[0].Row).ColibriUser_OID;
    }

    /// <summary>
    /// Returns Guid.Empty when no user of that name exists; GetPermissionList relies on this for
    /// unknown names.
    /// </summary>
    public Guid GetColibriUser_OID(string userId)
    {
        var userDv = userDs.DefaultViewManager.CreateDataView(userDs.ColibriUser);
        userDv.RowFilter = "Name = '" + EscapeFilterValue(userId) + "' ";
        if (userDv.Count == 0)
            return Guid.Empty;
        return ((ColibriUserDS.ColibriUserRow) userDv[0].Row).ColibriUser_OID;
    }

    /// <summary>
    /// Any OID must exist in the user table, since Name is read straight from the found row.
    /// </summary>
    public string GetColibriUserName(Guid colibriUserOid) => userDs.ColibriUser.FindByColibriUser_OID(colibriUserOid).Name;

    public ISet<string?> GetPermissionList(string userId)
    {
        return GetPermissionList(GetColibriUser_OID(userId));
    }

    /// <summary>
    /// Three joins in memory: assignment rows of the user give group OIDs, group-role rows of those
    /// groups give role OIDs, and role-permission rows of those roles give permissions. Deleted
    /// assignment and group-role rows are skipped, so unsaved removals already take effect.
    /// </summary>
    public ISet<string?> GetPermissionList(Guid colibriUserOid)
    {
        ISet<Guid> userGroupOids = new HashSet<Guid>();
        foreach (var userGr in ColibriUsers.ColibriUserGroup_User)
            if (userGr.RowState != DataRowState.Deleted)
                if (userGr.ColibriUser_OID == colibriUserOid)
                    userGroupOids.Add(userGr.ColibriUserGroup_OID);

        // Get all roles for the user
        ISet<Guid> roleOids = new HashSet<Guid>();
        foreach (var colibriUserGroupRole in allRoleDs.ColibriUserGroup_Role)
            if (colibriUserGroupRole.RowState != DataRowState.Deleted)
                if (userGroupOids.Contains(colibriUserGroupRole.ColibriUserGroup_OID))
                    roleOids.Add(colibriUserGroupRole.Role_OID);

        // Create list with all permissions for user
        ISet<string?> permissionOids = new HashSet<string?>();
        foreach (var rolePermission in allRoleDs.Role_Permission)
            if (roleOids.Contains(rolePermission.Role_OID))
                permissionOids.Add(rolePermission.Permission_OID.ToString().ToUpper());
        return permissionOids;
    }

    public IReadOnlyList<UserGroupAssignment> GetColibriUserGroupForUser(Guid colUserOid)
    {
        relColibriUserGroups.Clear();
        IList<Guid> userColUserGroupOids = new List<Guid>();
        foreach (var colUserGrUser in userDs.ColibriUserGroup_User)
            if (colUserGrUser.RowState != DataRowState.Deleted)
                if (colUserGrUser.ColibriUser_OID == colUserOid)
                    userColUserGroupOids.Add(colUserGrUser.ColibriUserGroup_OID);

        foreach (var userGroupOid in userColUserGroupOids)
        {
            // Links to groups missing from the group dataset are left out of the result.
            var colibriUserGroupRow = allColibriUserGroupDs.ColibriUserGroup.FindByColibriUserGroup_OID(userGroupOid);
            if (colibriUserGroupRow != null)
                relColibriUserGroups.Add(new UserGroupAssignment {UserOid = colUserOid, GroupOid = userGroupOid, Name = colibriUserGroupRow.Name});
        }

        return relColibriUserGroups;
    }

    public RoleDS GetRoleForColibriUserGroup(Guid colUserGroupOid)
    {
        assRoleDs.Clear();
        // Reloads this group's roles from the database rather than from allRoleDs, so unsaved role
        // edits in allRoleDs are not reflected.
        userDo.GetRoles(assRoleDs, colUserGroupOid);
        return assRoleDs;
    }

    public void SaveUserAdministration()
    {
        IList<License> licencesToSave = new List<License>();

        // Row states are read before SaveColibriUser runs, since the Added and Deleted states are
        // what drive the license work below.
        foreach (var user in userDs.ColibriUser)
        {
            var rowState = user.RowState;
            switch (rowState)
            {
                case DataRowState.Added:
                    // A new user gets a license record stamped with the current UTC time and the
                    // acting user's ID.
                    var newLicense = new License
                    {
                        UserId = user.Name, UserOid = user.ColibriUser_OID, UserCreationDate = DateTime.UtcNow, UserCreationUserId = ServiceLocator.ObjectFactory.Create<IUserState>().GetUserId()
                    };
                    licencesToSave.Add(newLicense);
                    break;
                case DataRowState.Deleted:
                    // Current values of a deleted row cannot be read, so name and OID come from
                    // its Original version.
                    var userIdBeforeSaving = (string) user[userDs.ColibriUser.NameColumn, DataRowVersion.Original];
                    var userOidBeforeSaving = (Guid) user[userDs.ColibriUser.ColibriUser_OIDColumn, DataRowVersion.Original];

                    var userFilterSet = new LicenseFilterSet();
                    userFilterSet.AddUserId(userIdBeforeSaving);
                    // Licenses are looked up by user ID, then narrowed by OID so another user
                    // record with the same name is not stamped.
                    var licencesWithUserId = ServiceLocator.ObjectFactory.Create<ILicenseRepository>().GetByFilter(userFilterSet, CancellationToken.None);
                    foreach (var license in licencesWithUserId)
                        if (license.UserOid == userOidBeforeSaving)
                        {
                            license.UserDeletionDate = DateTime.UtcNow;
                            license.UserDeletionUserId = ServiceLocator.ObjectFactory.Create<IUserState>().GetUserId();
                            licencesToSave.Add(license);
                        }

                    break;
            }

            ServiceLocator.ObjectFactory.Create<ILicenseRepository>().Save(licencesToSave, CancellationToken.None);
        }

        // User changes are written only after the license records, using the same userDs the loop
        // walked.
        userDo.SaveColibriUser(userDs);
    }

    /// <summary>
    /// Groups are saved before roles; both come from the in-memory datasets edited through the
    /// properties above.
    /// </summary>
    public void SaveGroupAdministration()
    {
        userDo.SaveColibriUserGroup(ColibriUserGroups);
        userDo.SaveRole(allRoleDs);
    }
}
