namespace Enterprise.Tests
{
    using System;
    using System.Linq;
    using Selratia.Biz.Datasets;
    using Selratia.Database;
    using Selratia.Framework.DependencyInjection;
    using Xunit;

    /// <summary>
    /// The user administration (the screens of user and group administration rest on it): a
    /// user's permissions resolved through its groups and their roles, over typed DataSets filled here.
    /// </summary>
    [Collection("ServiceLocator")]
    public class UserAdministrationTests
    {
        [Fact]
        public void GroupUserAdministration_ResolvesPermissionsThroughGroupsAndRoles()
        {
            // Without a container the administration loads nothing from the database; the data
            // sets are handed to it as the screens do after loading.
            ColibriDependencyInjection.ClearServiceLocator();
            Guid anna = Guid.NewGuid(), painters = Guid.NewGuid(), qc = Guid.NewGuid(), admins = Guid.NewGuid();
            Guid matcher = Guid.NewGuid(), inspector = Guid.NewGuid(), dba = Guid.NewGuid();
            Guid pMatch = Guid.NewGuid(), pQc = Guid.NewGuid(), pBackup = Guid.NewGuid();

            var users = new ColibriUserDS();
            var user = users.ColibriUser.NewColibriUserRow();
            user.ColibriUser_OID = anna;
            user.Name = "anna";
            users.ColibriUser.AddColibriUserRow(user);
            foreach (var group in new[] { painters, qc })
            {
                var link = users.ColibriUserGroup_User.NewColibriUserGroup_UserRow();
                link.ColibriUserGroup_User_OID = Guid.NewGuid();
                link.ColibriUserGroup_OID = group;
                link.ColibriUser_OID = anna;
                users.ColibriUserGroup_User.AddColibriUserGroup_UserRow(link);
            }

            var groups = new UserGroupDS();
            foreach (var (oid, name) in new[] { (painters, "Painters"), (qc, "QC"), (admins, "Admins") })
            {
                var row = groups.ColibriUserGroup.NewColibriUserGroupRow();
                row.ColibriUserGroup_OID = oid;
                row.Name = name;
                groups.ColibriUserGroup.AddColibriUserGroupRow(row);
            }

            var roles = new RoleDS();
            foreach (var (role, permission) in new[] { (matcher, pMatch), (inspector, pQc), (dba, pBackup) })
            {
                var roleRow = roles.Role.NewRoleRow();
                roleRow.Role_OID = role;
                roleRow.Name = role.ToString();
                roles.Role.AddRoleRow(roleRow);
                var permissionRow = roles.Role_Permission.NewRole_PermissionRow();
                permissionRow.Role_Permission_OID = Guid.NewGuid();
                permissionRow.Role_OID = role;
                permissionRow.Permission_OID = permission;
                roles.Role_Permission.AddRole_PermissionRow(permissionRow);
            }
            // Both of anna's groups grant the matcher role; only QC adds the inspector; the DBA
            // role belongs to a group she is not in.
            foreach (var (group, role) in new[] { (painters, matcher), (qc, matcher), (qc, inspector), (admins, dba) })
            {
                var row = roles.ColibriUserGroup_Role.NewColibriUserGroup_RoleRow();
                row.ColibriUserGroup_Role_OID = Guid.NewGuid();
                row.ColibriUserGroup_OID = group;
                row.Role_OID = role;
                roles.ColibriUserGroup_Role.AddColibriUserGroup_RoleRow(row);
            }

            using var administration = new GroupUserAdministration
            {
                ColibriUsers = users,
                ColibriRoles = roles,
                ColibriUserGroups = groups,
            };

            var permissions = administration.GetPermissionList("anna");
            Assert.Equal(
                new[] { pMatch.ToString().ToUpper(), pQc.ToString().ToUpper() }.OrderBy(p => p),
                permissions.OrderBy(p => p)!);
            Assert.Empty(administration.GetPermissionList("bob"));
        }
    }
}
