/*
 * Exposes one user, identified by its OID, as an IUser over a row of the user dataset. Every
 * property reads or writes that row through ColibriUserRow, which looks the row up again on each
 * access, and the dataset is fetched from the persistence manager on first use unless one was
 * passed in. Group and partner membership lives in ColibriUserGroup_User link rows, permissions
 * are derived from those groups through the role dataset and cached, and custom properties go to a
 * lazily created container. Save writes the dataset and then drops it and the property container,
 * so the next access loads fresh copies.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Selratia.Biz.Datasets;
using System.Collections;
using Selratia.BusinessLayer;
using Selratia.Permissions;
using Selratia.Biz.Interfaces;
using Selratia.Framework.SequentialGuids;
using Selratia.Domain;
using Selratia.Domain.Constants;

namespace Selratia.BusinessObject
{
    public class UserImpl : IUser
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public UserImpl(Guid userOID)
        {
            // Only the key is kept; the dataset is not loaded until a member first needs it.
            this.userOID = userOID;
        }
        /// <summary>
        /// Constructor
        /// </summary>
        public UserImpl(ColibriUserDS colibriUserDS, ColibriUserDS.ColibriUserRow colibriUserRow)
        {
            this.colibriUserDS = colibriUserDS;
            // The row itself is not kept, only its key, so later access finds the row again in the
            // given dataset.
            this.userOID = colibriUserRow.ColibriUser_OID;
        }

        #region IBO Members
        /// <summary>
        /// See IBO
        /// </summary>
        public bool IsNew
        {
            get
            {
                return isNew;
            }
            set
            {
                isNew = value;
            }
        }
        /// <summary>
        /// See IBO
        /// </summary>
        public System.Data.DataRowState RowState
        {
            get
            {
                // Reads the state of the row currently in the dataset, loading the dataset first
                // if needed.
                return this.ColibriUserDS.ColibriUser.FindByColibriUser_OID(userOID).RowState;
            }
        }

        public override string ToString()
        {
            // Can return null, because Name yields null for a user without a name.
            return Name;
        }

        #endregion

        #region -- private field access properties --

		protected ColibriUserDS ColibriUserDS
        {
            // Loads the user dataset once and keeps it until Save or Reload clears the field.
            get { return this.colibriUserDS ?? (this.colibriUserDS = @SelratiaPersistenceManager.Instance.GetSelratiaUserDS()); }
        }
        #endregion

        public void CopyProperties(Guid newRecordOid)
        {
            Properties.CopyProperties(newRecordOid);
        }

        public ICustomPropertyContainer CloneProperties(Guid newRecordOid)
        {
            return Properties.CloneProperties(newRecordOid);
        }

        public void SaveProperties()
        {
            Properties.SaveProperties();
        }

        public PropertiesDS PropertiesDS
        {
            get { return Properties.PropertiesDS; }
        }

        public ICustomPropertyContainer Properties
        {
			// The container is created on first use for the user type and this OID; Save and
			// Reload reset it, so the next access builds a new one.
			get { return this.properties ?? (this.properties = new CustomPropertyContainerImpl(CustomPropertiesType.USER, OID)); }
        }

        #region IUser Members
        /// <summary>
        /// See IUser
        /// </summary>
        public void SetAndEncodePassword(string password)
        {
            // A null password is encoded as the empty string, so the encoder always receives a
            // non-null value.
            if (password == null)
            {
                password = "";
            }
            // A scoped encryptor is resolved from the DI container on each call, and only the
            // encoded value is stored in the row.
            ColibriUserRow.Password = Domain.DiContainer.CreateScoped<Selratia.Framework.Crypto.IPasswordEncryptor>().EncodePassword(password);
        }
        /// <summary>
        /// See IUser
        /// </summary>
        public ColibriUserDS.ColibriUserRow ColibriUserRow
        {
            get
            {
                // The row is looked up on every access rather than cached, so it follows any
                // reload of the dataset.
                ColibriUserDS.ColibriUserRow row =
                    ColibriUserDS.ColibriUser.FindByColibriUser_OID(OID);
                // This happens when the dataset has no row for this OID, for example after Delete
                // has set the OID to Guid.Empty.
                if (row == null)
                {
                    throw new System.ApplicationException("Cannot access entity "
                        + "ColibriUser_OID " + OID.ToString());
                }
                return row;
            }
        }
        /// <summary>
        /// See IUser
        /// </summary>
        public string Name
        {
            get
            {
                // Unlike DisplayName and Email, a missing name is returned as null rather than as
                // an empty string.
                if (!ColibriUserRow.IsNameNull())
                {
                    return ColibriUserRow.Name;
                }
                else
                {
                    return null;
                }
            }
            set { ColibriUserRow.Name = value; }
        }
        /// <summary>
        /// See IUser
        /// </summary>
        public string DisplayName
        {
            get
            {
                if (ColibriUserRow.IsDisplayNameNull())
                {
                    return "";
                }
                return ColibriUserRow.DisplayName;
            }
            set
            {
                // Blank input is stored as an empty string, not as a database null, so the getter
                // returns empty text in both cases.
                if (value == null || value.Trim().Length == 0)
                {
                    ColibriUserRow.DisplayName = "";
                }
                else
                {
                    ColibriUserRow.DisplayName = value;
                }
            }
        }
        /// <summary>
        /// See IUser
        /// </summary>
        public string Email
        {
            get
            {
                if (ColibriUserRow.IsEMailNull())
                {
                    return "";
                }
                return ColibriUserRow.EMail;
            }
            set
            {
                // Same rule as DisplayName: null or whitespace-only input is stored as empty text.
                if (value == null || value.Trim().Length == 0)
                {
                    ColibriUserRow.EMail = "";
                }
                else
                {
                    ColibriUserRow.EMail = value;
                }
            }
        }
        /// <summary>
        /// See IUser
        /// </summary>
        public IList<IPartner> AllPartners
        {
            get
            {
                IList<IPartner> result = new List<IPartner>();

                UserGroupDS userGroupDs = null;

                // Walks every link row of the user dataset and keeps only live rows for this user;
                // rows marked Deleted are skipped so that pending removals are not reported.
                foreach (ColibriUserDS.ColibriUserGroup_UserRow usergroupUserRow in ColibriUserDS.ColibriUserGroup_User)
                {
                    if (usergroupUserRow.RowState != System.Data.DataRowState.Deleted
                        && usergroupUserRow.ColibriUser_OID == OID)
                    {
                        // The first matching group is loaded through the factory and its
                        // UserGroupDS is kept, and each later group is built from that same
                        // dataset, which must therefore hold every group the user is linked to.
                        // Example: links to A (partner), B and C (partner) load A through the
                        // factory, build B and C from A's dataset, and return [A, C].
                        if (userGroupDs == null)
                        {
                            PartnerImpl userGroup = (PartnerImpl)ColibriBusinessObjectFactory.GetPartner(usergroupUserRow.ColibriUserGroup_OID);
                            if (userGroup.IsPartner())
                            {
                                result.Add(userGroup);
                            }

                            userGroupDs = userGroup.GetUserGroupDS();
                        }
                        else
                        {
                            // Retrieve Partner from already retrieved DS.
                            IPartner userGroup =
                                new PartnerImpl(userGroupDs, userGroupDs.ColibriUserGroup.FindByColibriUserGroup_OID(usergroupUserRow.ColibriUserGroup_OID));
                            if (userGroup.IsPartner())
                            {
                                result.Add(userGroup);
                            }
                        }
                    }
                }
                return result;
            }
        }

        public IList<IPartner> GetGroups(bool excludePartners)
        {
            IList<IPartner> result = new List<IPartner>();

            IEnumerator en = ColibriUserDS.ColibriUserGroup_User.GetEnumerator();
            UserGroupDS			usersDS = null;

            while (en.MoveNext())
            {
                ColibriUserDS.ColibriUserGroup_UserRow usergroupUserRow = (ColibriUserDS.ColibriUserGroup_UserRow)en.Current;
                if (usergroupUserRow.RowState != System.Data.DataRowState.Deleted
                    && usergroupUserRow.ColibriUser_OID == OID)
                {
                    // As in AllPartners, only the first group goes through the factory. With
                    // excludePartners true, only groups that are not business partners are
                    // returned; with false, every linked group is returned.
                    if (usersDS == null)
                    {
                        PartnerImpl user = (PartnerImpl)ColibriBusinessObjectFactory.GetPartner(usergroupUserRow.ColibriUserGroup_OID);
                        if (excludePartners)
                        {
                            if (!user.IsPartner())
                            {
                                result.Add(user);
                            }
                        }
                        else
                        {
                            result.Add(user);
                        }
                        usersDS = user.GetUserGroupDS();
                    }
                    else
                    {
                        IPartner user =
                            new PartnerImpl(usersDS, usersDS.ColibriUserGroup.FindByColibriUserGroup_OID(usergroupUserRow.ColibriUserGroup_OID));
                        if (excludePartners)
                        {
                            if (!user.IsPartner())
                            {
                                result.Add(user);
                            }
                        }
                        else
                        {
                            result.Add(user);
                        }
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// See IUser
        /// </summary>
        public IPartner Partner
        {
            get
            {
                IList<IPartner> allPartners = AllPartners;
                // The first business partner in link-row order counts as the user's partner; the
                // result is null when there is none.
                if (allPartners.Count > 0)
                {
                    return allPartners[0];
                }
                return null;
            }
            set
            {
                // value must be a business partner; a null value throws here.
                if (!value.IsPartner())
                {
                    throw new System.ApplicationException("Can only set a business partner!");
                }

                // Only the current first partner link is removed before the new one is added, so
                // any other partner links the user already has stay in place.
                IPartner allPartners = Partner;
                if (allPartners != null)
                {
                    // remove previous partner
                    RemovePartner(allPartners, true);
                }
                // Adds the link row with a new sequential GUID; the change stays in the loaded
                // dataset until Save writes it.
                ColibriUserDS.ColibriUserGroup_User.AddColibriUserGroup_UserRow(SequentialGuidCreator.NewGuid(), value.OID, ColibriUserRow);
            }
        }
        /// <summary>
        /// See IUser
        /// </summary>
        public void AddUserGroupPartner(IPartner partner)
        {
            // Business partners are rejected. No check for an existing link is made, so adding the
            // same group twice creates two link rows.
            if (partner.IsPartner())
            {
                throw new System.ApplicationException("Cannot add a business partner");
            }
            ColibriUserDS.ColibriUserGroup_User.AddColibriUserGroup_UserRow(SequentialGuidCreator.NewGuid(), partner.OID, ColibriUserRow);
        }
        /// <summary>
        /// See IUser
        /// </summary>
        public void AddUserGroup(IPartner partner)
        {
            // Adds a link for any group, whether or not it is a business partner.
            ColibriUserDS.ColibriUserGroup_User.AddColibriUserGroup_UserRow(SequentialGuidCreator.NewGuid(), partner.OID, ColibriUserRow);
        }

        /// <summary>
        /// See IUser
        /// </summary>
        public void RemoveUserGroup(IPartner partner)
        {
            // Passes true, so business partners can be removed here as well.
            RemovePartner(partner, true);
        }

        /// <summary>
        /// See IUser
        /// </summary>
        public void RemoveUserGroupPartner(IPartner partner)
        {
            // Passes false, so removing a business partner throws.
            RemovePartner(partner, false);
        }
        
        private void RemovePartner(IPartner partner, bool ignorePartnerType)
        {
            if (!ignorePartnerType)
            {
                if (partner.IsPartner())
                {
                    throw new System.ApplicationException("Cannot remove a business partner");
                }
            }
            // Deletes only the first live link to this group and returns at once, so repeated
            // links need repeated calls, and no match leaves the dataset unchanged. Returning
            // straight after Delete also stops the enumerator from moving on after the table may
            // have changed, because Delete removes a row that was only added and never saved.
            IEnumerator en = ColibriUserDS.ColibriUserGroup_User.GetEnumerator();
            while (en.MoveNext())
            {
                ColibriUserDS.ColibriUserGroup_UserRow usergroupUserRow = (ColibriUserDS.ColibriUserGroup_UserRow)en.Current;
                if (usergroupUserRow.RowState != System.Data.DataRowState.Deleted
                    && usergroupUserRow.ColibriUser_OID == OID
                    && usergroupUserRow.ColibriUserGroup_OID == partner.OID)
                {

                    usergroupUserRow.Delete();
                    return;
                }
            }
        }


        /// <summary>
        /// See IUser
        /// </summary>
        public IEnumerable<IPartner> AllPartner
        {
            get
            {
                List<IPartner> result = new List<IPartner>();

                IEnumerator en = ColibriUserDS.ColibriUserGroup_User.GetEnumerator();
                while (en.MoveNext())
                {
                    ColibriUserDS.ColibriUserGroup_UserRow usergroupUserRow = (ColibriUserDS.ColibriUserGroup_UserRow)en.Current;
                    if (usergroupUserRow.RowState != System.Data.DataRowState.Deleted
                        && usergroupUserRow.ColibriUser_OID == OID)
                    {
                        // Unlike AllPartners, every linked group is returned, partner or not, and
                        // each one is fetched through the factory.
                        result.Add(ColibriBusinessObjectFactory.GetPartner(usergroupUserRow.ColibriUserGroup_OID));
                    }
                }
                return result;
            }
        }
        /// <summary>
        /// See IUser
        /// </summary>
        public string Language
        {
            get
            {
                if (ColibriUserRow.IsLanguageCodeNull())
                {
                    // A user without a language code falls back to English.
                    return "en";
                }
                return ColibriUserRow.LanguageCode;
            }
            set
            {
                ColibriUserRow.LanguageCode = value;
            }
        }
        /// <summary>
        /// See IUser
        /// </summary>
        public bool MustChangePassword
        {
            get
            {
                if (ColibriUserRow.IsMustChangePasswordNull())
                {
                    // A null flag in the row reads as false.
                    return false;
                }
                return ColibriUserRow.MustChangePassword;
            }
            set
            {
                ColibriUserRow.MustChangePassword = value;
            }
        }

        public IEnumerable<Permission> Permissions
        {
            // Fresh dictionaries are passed, so the group and role maps are discarded and only the
            // permission list is returned.
            get { return GetPermissions(new Dictionary<Guid, string>(), new Dictionary<Guid, string>()); }

        }

        public IEnumerable<Permission> GetPermissions(IDictionary<Guid, string> userGroups, IDictionary<Guid, string> userRoles)
        {
            // The list is built on the first call and then reused. Later calls return it without
            // filling the dictionaries passed in, and neither Save nor Reload clears it.
            if (permissionList == null)
            {
                foreach (IPartner partner in AllPartner)
                {
                    // Records each linked group by OID with its name; these entries end up in the
                    // caller's dictionary.
                    userGroups[partner.OID] = partner.Name;
                }

                RoleDS roleDS = SelratiaPersistenceManager.Instance.GetRoleDS();
                IEnumerator en = roleDS.ColibriUserGroup_Role.GetEnumerator();
                while (en.MoveNext())
                {
                    RoleDS.ColibriUserGroup_RoleRow ugtrow = (RoleDS.ColibriUserGroup_RoleRow)en.Current;
                    // Every live role link whose group is one of the user's groups adds its role;
                    // only the keys matter for the permission lookup below.
                    if (ugtrow.RowState != System.Data.DataRowState.Deleted && userGroups.ContainsKey(ugtrow.ColibriUserGroup_OID))
                    {
                        userRoles[ugtrow.Role_OID] = "";
                    }
                }

                // Keyed by permission OID, so a permission granted through several roles is added
                // only once. Example: with groups G1 and G2, where G1 holds R1, G2 holds R1 and
                // R2, R1 grants P1 and P2, and R2 grants P2, the roles are {R1, R2} and the list
                // is [P1, P2], in Role_Permission row order.
                Hashtable hashtable = new Hashtable();
                permissionList = new List<Permission>();
                en = roleDS.Role_Permission.GetEnumerator();
                while (en.MoveNext())
                {
                    RoleDS.Role_PermissionRow weigRow = (RoleDS.Role_PermissionRow)en.Current;
                    if (weigRow.RowState != System.Data.DataRowState.Deleted && userRoles.ContainsKey(weigRow.Role_OID)
                        && !hashtable.Contains(weigRow.Permission_OID))
                    {
                        Permission permissionItem = null;
                        // Any exception from the lookup is swallowed, so an unknown permission OID
                        // is only logged as a warning and skipped.
                        try
                        {
                            permissionItem = Permission.GetPermissionItemByOid(weigRow.Permission_OID);
                        }
                        catch
                        {
                        }
                        if (permissionItem == null)
                        {
                            log.Warn("No permission item for: " + weigRow.Permission_OID.ToString());
                        }
                        else
                        {
                            this.permissionList.Add(permissionItem);
                            hashtable[weigRow.Permission_OID] = permissionItem;
                        }
                    }
                }
            }
            return permissionList;
        }

        public string TypeInfo
        {
            get
            {
                StringBuilder typeInfoBuilder = new StringBuilder();
                bool isFirst = true;
                // Joins the names of linked groups that are not business partners with comma and
                // space, for example Admins, Editors; the result is empty when there are none.
                foreach (IPartner userType in AllPartner)
                {
                    if (!userType.IsPartner())
                    {
                        if (!isFirst)
                        {
                            typeInfoBuilder.Append(", ");
                        }
                        typeInfoBuilder.Append(userType.Name);
                        isFirst = false;
                    }
                }
                return typeInfoBuilder.ToString();
            }
        }

        #endregion

        #region IBO Members

        public bool IsNameNull
        {
            get
            {
                return ColibriUserRow.IsNameNull();
            }
        }

        public void Delete()
        {
            ColibriUserDS ds = ColibriUserDS;

            // Select() returns an array of the current rows, so deleting during the loop does not
            // disturb it, and rows already marked Deleted are not visited.
            IEnumerator en = ds.ColibriUserGroup_User.Select().GetEnumerator();
            while (en.MoveNext())
            {
                ColibriUserDS.ColibriUserGroup_UserRow userRow = (ColibriUserDS.ColibriUserGroup_UserRow)en.Current;
                if (userRow.ColibriUser_OID == OID)
                {
                    userRow.Delete();
                }
            }

            // then remove the user row
            ColibriUserRow.Delete();
            // The deletions are written immediately, while other changes on this object are
            // written only by Save.
            SelratiaPersistenceManager.Instance.Save(ds);
            ColibriBusinessObjectFactory.RemoveFromCache(OID);
            // With the OID cleared, later row access looks up Guid.Empty instead of the deleted
            // user.
            userOID = Guid.Empty;
        }

        public void SetNameNull()
        {
            ColibriUserRow.SetNameNull();
        }

        #region IBO Members


        public Guid OID
        {
            get { return userOID; }
        }

        public bool Save()
        {
            // Only a dataset that was loaded is written. It is then dropped and its factory cache
            // entry removed, so the next access reloads the saved state.
            if (this.colibriUserDS != null)
            {
                SelratiaPersistenceManager.Instance.Save(this.colibriUserDS);
                this.colibriUserDS = null;
                this.isNew = false;
                ColibriBusinessObjectFactory.RemoveFromCache(OID);
            }
            if (this.properties != null)
            {
                this.properties.Save();
            }
            // The container is dropped even if it was never created, and the method returns true
            // in every case.
            this.properties = null;
            return true;
        }

        public void Reload()
        {
            this.properties = null;
            // Drops loaded state without saving, so unsaved changes in the dataset or the property
            // container are lost. The cache entry is removed only when a dataset had been loaded.
            if (this.colibriUserDS != null)
            {
                this.colibriUserDS = null;
                ColibriBusinessObjectFactory.RemoveFromCache(OID);
            }
        }
        #endregion

        public IEnumerator<ICustomPropertyType> CustomPropertyTypeEnum
        {
            get
            {
                // This member and the custom-property members below all go through Properties,
                // which creates the container on first use.
                return Properties.CustomPropertyTypeEnum;
            }
        }

        public ICustomPropertyValue GetCustomProperty(ICustomPropertyType type)
        {
            return Properties.GetCustomProperty(type);
        }

        public IList<ICustomPropertyType> CustomPropertyTypes
        {
            get
            {
                return Properties.CustomPropertyTypes;
            }
        }

        public ICustomPropertyValue GetCustomProperty(string type)
        {
            return Properties.GetCustomProperty(type);
        }

        public bool HasPropertyChanges()
        {
            return Properties.HasPropertyChanges();
        }

        #endregion

        /// <summary>
        /// Null until it is first loaded through ColibriUserDS or set by the row constructor; Save
        /// and Reload set it back to null.
        /// </summary>
        private ColibriUserDS colibriUserDS;
        private Guid userOID;
        private bool isNew;
        private ICustomPropertyContainer properties;
        /// <summary>
        /// Holds the cached result of GetPermissions; null until the first call.
        /// </summary>
        private List<Permission> permissionList;

        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(UserImpl));
    }
}
