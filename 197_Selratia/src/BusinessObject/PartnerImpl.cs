/*
 * Wraps one user-group record, identified by a GUID, as a partner business object backed by lazily
 * loaded data. The user-group dataset, the role dataset and the custom property container are each
 * fetched or created on first use and cached in fields. Save writes back each piece that was
 * loaded, clears all three caches and removes this OID from the factory cache, so the next access
 * reloads. Reload does the same without writing. Row-level properties look the row up by OID on
 * every access instead of holding a row reference, so they keep working after the dataset is
 * dropped and fetched again.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Text;
using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;
using Selratia.BusinessLayer;
using Selratia.Framework;
using Selratia.Domain;
using Selratia.Domain.Constants;

namespace Selratia.BusinessObject
{
    internal class PartnerImpl : IPartner
    {
        /// <summary>
        /// Null until first needed, and again after Save or Reload. Read it through GetUserGroupDS
        /// so it is loaded on demand.
        /// </summary>
        UserGroupDS userGroupDS;
        /// <summary>
        /// The key used to find the row again in whichever dataset instance is current. Both
        /// constructors set it, and nothing changes it afterwards.
        /// </summary>
        private readonly Guid partnerOID;
        /// <summary>
        /// Changed only through the IsNew setter. Save resets it to false.
        /// </summary>
        private bool isNew;
        /// <summary>
        /// Loaded only by GetRoleDS. Save writes it back only if it was loaded.
        /// </summary>
        private RoleDS roleDS;
        /// <summary>
        /// Takes an already-loaded dataset, so no fetch happens until Save or Reload clears the
        /// field. Only the row's OID is kept, not the row itself.
        /// </summary>
        public PartnerImpl(UserGroupDS userGroupDS, UserGroupDS.ColibriUserGroupRow selratiaUserGroupRow)
        {
            this.userGroupDS = userGroupDS;
            partnerOID = selratiaUserGroupRow.ColibriUserGroup_OID;
        }

        /// <summary>
        /// Stores only the OID. The dataset is fetched from the persistence manager on first
        /// access.
        /// </summary>
        public PartnerImpl(Guid partnerOID)
        {
            this.partnerOID = partnerOID;
        }
        #region IPartner Members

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
        /// Throws a NullReferenceException if the row is not in the data set, unlike
        /// ColibriUserGroupRow, which throws an ApplicationException.
        /// </summary>
        public DataRowState RowState
        {
            get { return GetUserGroupDS().ColibriUserGroup.FindByColibriUserGroup_OID(partnerOID).RowState; }
        }

        /// <summary>
        /// Created on first read of Properties. Save calls Save on it only if it was created.
        /// </summary>
        private ICustomPropertyContainer properties;
        /// <summary>
        /// Fetches the dataset for this OID once and reuses it until Save or Reload sets the field
        /// back to null.
        /// </summary>
        public UserGroupDS GetUserGroupDS()
        {
            if (userGroupDS == null)
            {
                userGroupDS = SelratiaPersistenceManager.Instance.GetUserGroupDS(OID);
            }
            return userGroupDS;
        }

        /// <summary>
        /// Same lazy pattern for the role dataset. It is fetched with no argument, so GetRoleEnum
        /// filters the link rows by this partner's OID itself.
        /// </summary>
        public RoleDS GetRoleDS() => roleDS ?? (roleDS = SelratiaPersistenceManager.Instance.GetRoleDS());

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
            get { return this.Properties.PropertiesDS;}
        }

        /// <summary>
        /// Builds the container for the PARTNER property type, keyed by this OID, on first access.
        /// Copy, Clone, SaveProperties, PropertiesDS and the ICustomPropertyContainer members all
        /// go through here, so any of them creates it.
        /// </summary>
        public ICustomPropertyContainer Properties
        {
            get
            {
                if (properties == null)
                {
                    properties = new CustomPropertyContainerImpl(CustomPropertiesType.PARTNER, OID);
                }
                return properties;
            }
        }

        public Guid OID
        {
            get { return partnerOID; }
        }

        /// <summary>
        /// The user-group dataset is saved first, and is loaded for that purpose if it was never
        /// loaded. Properties and roles are saved only if they were loaded. Afterwards every cache
        /// is cleared so later reads fetch fresh data, and the factory cache entry is removed.
        /// Always returns true.
        /// </summary>
        public bool Save()
        {
            SelratiaPersistenceManager.Instance.Save(GetUserGroupDS());

            if (properties != null)
            { ((IBO)properties).Save(); }
            if (roleDS != null)
            {
                SelratiaPersistenceManager.Instance.Save(roleDS);
            }
            roleDS = null;
            properties = null;
            userGroupDS = null;
            isNew = false;

            ColibriBusinessObjectFactory.RemoveFromCache(OID);

            return true;
        }

        /// <summary>
        /// Discards the three cached pieces, together with any unsaved edits in them, without
        /// writing anything. The next access fetches fresh data from the persistence manager.
        /// </summary>
        public void Reload()
        {
            roleDS = null;
            properties = null;
            userGroupDS = null;

            ColibriBusinessObjectFactory.RemoveFromCache(OID);
        }

        /// <summary>
        /// Looks the row up by OID on each call and throws ApplicationException when it is missing.
        /// Name, ID, Email, IsPartner, SoftDelete and IsSoftDeleted all depend on it.
        /// </summary>
        public UserGroupDS.ColibriUserGroupRow ColibriUserGroupRow
        {
            get
            {
                UserGroupDS.ColibriUserGroupRow selratiaUserGroupRow = GetUserGroupDS().ColibriUserGroup.FindByColibriUserGroup_OID(OID);
                if (selratiaUserGroupRow == null)
                {
                    throw new ApplicationException("Cannot access entity ColibriUserGroup_OID " + OID.ToString());
                }
                return selratiaUserGroupRow;
            }
        }



        /// <summary>
        /// A null column reads back as an empty string, and assigning null stores DB null. So after
        /// setting null, the getter returns "".
        /// </summary>
        public string Name
        {
            get
            {
                if (ColibriUserGroupRow.IsNameNull())
                {
                    return "";
                }
                return ColibriUserGroupRow.Name;
            }
            set
            {
                if (value == null)
                {
                    ColibriUserGroupRow.SetNameNull();
                }
                else
                {
                    ColibriUserGroupRow.Name = value;
                }
            }
        }

        /// <summary>
        /// Unlike Name, a null column reads back as null. The setter assigns the value directly,
        /// with no null check.
        /// </summary>
        public string ID
        {
            get
            {
                if (ColibriUserGroupRow.IsIDNull())
                {
                    return null;
                }
                return ColibriUserGroupRow.ID;
            }
            set
            {
                ColibriUserGroupRow.ID = value;
            }
        }

        /// <summary>
        /// Passes straight through to the typed row, with no null handling of its own.
        /// </summary>
        public string Email
        {
            get
            {
                return ColibriUserGroupRow.EMail;
            }
            set
            {
                ColibriUserGroupRow.EMail = value;
            }
        }

        /// <summary>
        /// Loads the user dataset and scans every group-user link row, skipping deleted ones. For
        /// each link whose group OID matches this partner, it wraps the linked user row. The list
        /// is built eagerly, so the returned enumerator is a snapshot.
        /// </summary>
        public IEnumerator<IUser> GetUserEnum()
        {
            ColibriUserDS selratiaUserDS = SelratiaPersistenceManager.Instance.GetSelratiaUserDS();
            List<IUser> userList = new List<IUser>();

            System.Collections.IEnumerator enumer = selratiaUserDS.ColibriUserGroup_User.GetEnumerator();
            while (enumer.MoveNext())
            {
                ColibriUserDS.ColibriUserGroup_UserRow selratiaUserGroupUserRow = (ColibriUserDS.ColibriUserGroup_UserRow)enumer.Current;
                if (selratiaUserGroupUserRow.RowState != DataRowState.Deleted)
                {
                    if (selratiaUserGroupUserRow.ColibriUserGroup_OID == this.OID)
                    {
                        userList.Add(new UserImpl(selratiaUserDS, selratiaUserDS.ColibriUser.FindByColibriUser_OID(selratiaUserGroupUserRow.ColibriUser_OID)));
                    }
                }
            }
            return userList.GetEnumerator();
        }

        /// <summary>
        /// Same scan over the group-role link table, restricted to non-deleted rows for this
        /// partner.
        /// </summary>
        public IEnumerator<IRole> GetRoleEnum()
        {
            List<IRole> roleList = new List<IRole>();

            System.Collections.IEnumerator enumer = GetRoleDS().ColibriUserGroup_Role.GetEnumerator();

            HashSet<Guid> roleSet = new HashSet<Guid>();
            while (enumer.MoveNext())
            {
                RoleDS.ColibriUserGroup_RoleRow selratiaUserGroupRoleRow = (RoleDS.ColibriUserGroup_RoleRow)enumer.Current;
                if (selratiaUserGroupRoleRow.RowState != DataRowState.Deleted)
                {
                    if (selratiaUserGroupRoleRow.ColibriUserGroup_OID == this.OID)
                    {
                        // The HashSet drops duplicate links. If two live links join this partner
                        // to role R, R is listed once.
                        if (!roleSet.Contains(selratiaUserGroupRoleRow.Role_OID))
                        {
                            roleSet.Add(selratiaUserGroupRoleRow.Role_OID);
                            roleList.Add(new RoleImpl(GetRoleDS(), GetRoleDS().Role.FindByRole_OID(selratiaUserGroupRoleRow.Role_OID)));
                        }
                    }
                }
            }
            return roleList.GetEnumerator();
        }

        /// <summary>
        /// True only when Type is non-null and equals 1. A null Type counts as not a partner.
        /// </summary>
        public bool IsPartner()
        {
            if (ColibriUserGroupRow.IsTypeNull())
            {
                return false;
            }
            return 1 == ColibriUserGroupRow.Type;
        }

        /// <summary>
        /// Marks the record with status 1 instead of deleting the row, then saves at once. The save
        /// also clears the caches and removes this OID from the factory cache.
        /// </summary>
        public void SoftDelete()
        {
            ColibriUserGroupRow.RecordStatus = 1;
            Save();
        }

        /// <summary>
        /// Reads the status that SoftDelete writes. A null status, or any value other than 1, means
        /// not deleted.
        /// </summary>
        public bool IsSoftDeleted()
        {
            if (ColibriUserGroupRow.IsRecordStatusNull())
            {
                return false;
            }

            return ColibriUserGroupRow.RecordStatus == 1;
        }

        /// <summary>
        /// Joins the names of this partner's distinct roles with ", " in link-table order. For
        /// example, roles A then B give "A, B", and no roles give an empty string.
        /// </summary>
        public string GetTypeInfo()
        {
            IEnumerator<IRole> roleEnumerator = GetRoleEnum();

            StringBuilder roleNames = new StringBuilder();

            bool isFirst = true;
            while (roleEnumerator.MoveNext())
            {
                if (isFirst == false)
                {
                    roleNames.Append(", ");
                }
                roleNames.Append(roleEnumerator.Current.Name);
                isFirst = false;
            }

            return roleNames.ToString();
        }
        #endregion

        #region ICustomPropertyContainer Members

        /// <summary>
        /// These members forward to the lazily created property container, so reading any of them
        /// creates it.
        /// </summary>
        public IEnumerator<ICustomPropertyType> CustomPropertyTypeEnum
        {
            get { return Properties.CustomPropertyTypeEnum; }
        }

        public ICustomPropertyValue GetCustomProperty(ICustomPropertyType type)
        {
            return Properties.GetCustomProperty(type);
        }

        public IList<ICustomPropertyType> CustomPropertyTypes
        {
            get { return Properties.CustomPropertyTypes; }
        }

        public ICustomPropertyValue GetCustomProperty(string type)
        {
            return Properties.GetCustomProperty(type);
        }

        #endregion

        public bool HasPropertyChanges()
        {
            return Properties.HasPropertyChanges();
        }
    }
}
