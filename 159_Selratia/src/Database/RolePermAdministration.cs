using System;
using System.Collections.Generic;
using System.Data;
using Selratia.Biz.Datasets;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Framework.SequentialGuids;
using Selratia.DataLayer;
using Selratia.Licensing.Abstractions;
using Selratia.Permissions;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;

namespace Selratia.Database
{
	/// <summary>
	/// Handles the user/permissions administration functionality.
	/// </summary>
	public class RolePermAdministration
	{
		/// <summary>
		/// Keeps the role list loaded at construction; SaveRoleAdministration writes this dataset
		/// and not the role-filtered copy.
		/// </summary>
		private readonly UserGroupDO userDo;
		private RoleDS allPermissionsDs;
		private readonly RoleDS assignedPermissionsDs;
		private RoleDS allRolesDs;

		/// <summary>
		/// Initializes the RolePermAdministration.
		/// </summary>
		public RolePermAdministration()
		{
			userDo = new UserGroupDO();
			allPermissionsDs = new RoleDS();
			assignedPermissionsDs = new RoleDS();
			allRolesDs = new RoleDS();
			LoadAllPermissions(allPermissionsDs);
			userDo.GetRoles(allRolesDs);

			// Check for duplicated Role_Permission relationship and remove them...
			ISet<string> relationshipHashSet = new HashSet<string>();
			// Keeps the first Role_Permission row for each permission/role pair and marks every
			// later one for deletion.
			foreach (RoleDS.Role_PermissionRow rolePermissionRow in allRolesDs.Role_Permission)
			{
				// The key is the permission OID text followed by the role OID text.
				string relationshipKey = rolePermissionRow.Permission_OID + rolePermissionRow.Role_OID.ToString();
				if (relationshipHashSet.Contains(relationshipKey))
				{
					// Duplicates will be removed
					rolePermissionRow.Delete();
				}
				else
				{
					relationshipHashSet.Add(relationshipKey);
				}
			}

			// The constructor writes to the database only when changes are pending, such as
			// duplicates marked above.
			if (allRolesDs.HasChanges())
			{
				SaveRoleAdministration(); // Save the changes back to the database();
			}
		}

		/// <summary>
		/// Replaces the Permission table with every known permission. Without a license the table
		/// stays empty. AcceptChanges leaves the loaded rows with no pending changes.
		/// </summary>
		private static void LoadAllPermissions(RoleDS permissionsDs)
		{
			IWhiteLabelService whiteLabelService = ObjectFactory.Create<IWhiteLabelService>();

			permissionsDs.Permission.Clear();

			// Get all possible Colibri permissions and merge
			bool gotColibriLicense = ObjectFactory.Create<ILicenseManager>()
				.TryGetLicense(out ISelratiaDeviceLicense license);
			if (gotColibriLicense)
			{
				ISet<string> licensePermission =
					license.GetLicensePermissions();
				foreach (Permission permission in Permission.GetAllPermissions())
				{
					// Guid.ToString gives lower-case hex, so it is upper-cased before the lookup
					// in the license permission set.
					bool allow = licensePermission.Contains(permission.Oid.ToString().ToUpper());
					// The display text is the whitened description followed by the name in
					// brackets, e.g. "Description (Name)".
					string tmp = whiteLabelService.Whiten(permission.Description) + " (" + permission.Name + ")";
					permissionsDs.Permission.AddPermissionRow(permission.Oid, permission.Name, tmp, (int)permission.Target, allow);
				}
			}
			permissionsDs.AcceptChanges();
		}

		//Provides access to a DataSet containing information about all possible permissions
		/// <summary>
		/// Read-write property that fetches or sets all the permissions.
		/// </summary>
		public RoleDS ColibriPermissions
		{
			get => allPermissionsDs;
			set => allPermissionsDs = value;
		}
		/// <summary>
		/// Read-only property that fetches all the permissions for the active role.
		/// </summary>
		public RoleDS ColibriPermissionsForColibriRoles => assignedPermissionsDs;

		/// <summary>
		/// Read-write property that fetches or sets all the roles.
		/// </summary>
		public RoleDS ColibriRoles
		{
			get => allRolesDs;
			set => allRolesDs = value;
		}

		/// <summary>
		/// This method gets the permissions assigned to the role specified by its OID.
		/// </summary>
		/// <param name="roleOid">The OID of the role to get the permissions for.</param>
		public RoleDS GetPermissionForColibriRole(Guid roleOid)
		{
			// The same dataset instance is cleared and refilled on every call. Earlier returned
			// references and ColibriPermissionsForColibriRoles show the latest role.
			assignedPermissionsDs.Clear();
			userDo.GetRoles(assignedPermissionsDs);

			// delete all roles except the given one
			foreach (RoleDS.RoleRow roleRow in assignedPermissionsDs.Role)
			{
				if (roleRow.Role_OID != roleOid)
				{
					roleRow.Delete();
				}
			}
			// Accepting the changes drops the rows deleted above, so only the given role remains.
			assignedPermissionsDs.AcceptChanges();

			// find all permission OIDs connected to this role
			ISet<Guid> permissionOids = new HashSet<Guid>();
			foreach (RoleDS.Role_PermissionRow permissionRelation in assignedPermissionsDs.Role_Permission)
			{
				permissionOids.Add(permissionRelation.Permission_OID);
			}

			// all permissions
			LoadAllPermissions(assignedPermissionsDs);
			// delete those permissions not assigned to the active role
			foreach (RoleDS.PermissionRow permissionRow in assignedPermissionsDs.Permission)
			{
				if (!permissionOids.Contains(permissionRow.Permission_OID))
				{
					permissionRow.Delete();
				}
			}
			// Leaves only permissions linked to the role, with no pending changes.
			assignedPermissionsDs.AcceptChanges();

			return assignedPermissionsDs;
		}

		/// <summary>
		/// This method saves the modified roles to the database.
		/// </summary>
		public void SaveRoleAdministration()
		{
			userDo.SaveRole(allRolesDs);
		}

		/// <summary>
		/// This method saves the modified permissions to the database.
		/// </summary>
		public void SaveAssignedPermissions()
		{
			userDo.SaveRole(assignedPermissionsDs);
		}

		/// <summary>
		/// Single quotes are doubled so the name is a valid DataView filter literal. Only current
		/// rows are matched, so a role marked deleted does not block its name.
		/// </summary>
		internal static bool IsUniqueRoleName(string roleName, RoleDS roleDs)
		{
			// look for roles already having this name
			DataView roleView = new DataView(roleDs.Role, "Name = '" + roleName?.Replace("'", "''") + "' ", null, DataViewRowState.CurrentRows);
			return roleView.Count == 0;
		}

		/// <summary>
		/// Works on a merged copy so the caller's dataset is untouched. User-group links and
		/// permission definitions are left out of the file. If roleOid is not found, no role row is
		/// written.
		/// </summary>
		public static void SaveSingleRoleToFile(RoleDS roleDs, Guid roleOid, string fileName)
		{
			RoleDS exportRoleDs = new RoleDS();
			exportRoleDs.Merge(roleDs);
			exportRoleDs.AcceptChanges();

			// remove users and permissions which are not of interests
			exportRoleDs.ColibriUserGroup_Role.Clear();
			exportRoleDs.Permission.Clear();

			foreach (RoleDS.RoleRow roleRow in exportRoleDs.Role)
			{
				if (roleRow.Role_OID != roleOid)
				{
					//Ok, not that row. Delete it.
					roleRow.Delete();
				}
			}
			exportRoleDs.AcceptChanges();
			exportRoleDs.WriteXml(fileName);
		}

		/// <summary>
		/// Only the first role in the file is imported, and Role[0] throws when the file holds
		/// none. The rows are added to roleDs and not saved here. The OID actually used is
		/// returned.
		/// </summary>
		public static Guid ImportRoleFromFile(RoleDS roleDs, string fileName)
		{
			RoleDS importRoleDs = new RoleDS();
			importRoleDs.ReadXml(fileName);

			// check role name whether it's unique
			string roleName = importRoleDs.Role[0].Name;
			string originalRoleName = roleName;
			int suffix = 1;
			while (!IsUniqueRoleName(roleName, roleDs))
			{
				// The suffix is appended to the original name. If "Lab" and "Lab (1)" exist, the
				// result is "Lab (2)".
				roleName = originalRoleName + " (" + suffix.ToString() + ")";
				suffix++;
			}

			Guid roleOid = importRoleDs.Role[0].Role_OID;
			// check role OID whether it's unique
			if (roleDs.Role.FindByRole_OID(roleOid) != null)
			{
				// A clashing OID gets a new one, so the import never overwrites an existing role.
				roleOid = SequentialGuidCreator.NewGuid();
			}

			RoleDS.RoleRow roleRow = roleDs.Role.AddRoleRow(roleOid, roleName ,importRoleDs.Role[0].Description);

			//Import the permissions
			foreach (RoleDS.Role_PermissionRow permissionRow in importRoleDs.Role_Permission)
			{
				Guid rolePermissionOid = permissionRow.Role_Permission_OID;
				if (roleDs.Role_Permission.FindByRole_Permission_OID(rolePermissionOid) != null)
				{
					rolePermissionOid = SequentialGuidCreator.NewGuid();
				}
				// Every relation in the file is attached to the new role, whatever role it named
				// in the file.
				roleDs.Role_Permission.AddRole_PermissionRow(rolePermissionOid, permissionRow.Permission_OID, roleRow);
			}

			return roleOid;
		}
	}
}
