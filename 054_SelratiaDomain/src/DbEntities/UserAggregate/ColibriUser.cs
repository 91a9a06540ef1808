/*
 * Represents a user record with login and profile fields and its memberships in user groups, held
 * as ColibriUserGroup_User join rows. Each scalar property writes through SetValuePersistent from
 * ModelBase, and the membership collection is created on first read. The add methods append a join
 * row and back-link it to this user. The delete methods locate a row and pass it to the
 * collection's DeleteItem. SetTrackingStateToDeleted marks the user and every join row it
 * currently holds.
 */
using System;
using System.Linq;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Domain;
using Newtonsoft.Json;
using Selratia.Framework.Architecture;

namespace Selratia.Domain.DbEntities.UserAggregate
{
    public class ColibriUser : ModelBase, IRoot, INameable, IHasReadableName, IDeletable
    {
        private string name;
        private string password;
        private string displayName;
        private string eMail;
        private string languageCode;
        private bool? mustChangePassword;
        private bool? isActive;

        /// <summary>
        /// This backing field stays null until the ColibriUserGroupUser getter first runs.
        /// </summary>
        private ManualTrackingCollection<ColibriUserGroup_User> colibriUserGroupUser;

        /// <summary>
        /// Every property of this class carries DoNotSerializeToUi alongside its ModelProperty
        /// alias.
        /// </summary>
        [DoNotSerializeToUi]
        [ModelProperty(PropertyAlias = "Na")]
        public string Name
        {
            get { return name; }
            set { SetValuePersistent(ref name, value); }
        }

        [DoNotSerializeToUi]
        [ModelProperty(PropertyAlias = "Pa")]
        public string Password
        {
            get { return password; }
            set { SetValuePersistent(ref password, value); }
        }

        [DoNotSerializeToUi]
        [ModelProperty(PropertyAlias = "DiNa")]
        public string DisplayName
        {
            get { return displayName; }
            set { SetValuePersistent(ref displayName, value); }
        }

        [DoNotSerializeToUi]
        [ModelProperty(PropertyAlias = "EMa")]
        public string EMail
        {
            get { return eMail; }
            set { SetValuePersistent(ref eMail, value); }
        }

        [DoNotSerializeToUi]
        [ModelProperty(PropertyAlias = "LaCo")]
        public string LanguageCode
        {
            get { return languageCode; }
            set { SetValuePersistent(ref languageCode, value); }
        }

        [DoNotSerializeToUi]
        [ModelProperty(PropertyAlias = "MuChPa")]
        public bool? MustChangePassword
        {
            get { return mustChangePassword; }
            set { SetValuePersistent(ref mustChangePassword, value); }
        }

        [DoNotSerializeToUi]
        [ModelProperty(PropertyAlias = "IsAc")]
        public bool? IsActive
        {
            get { return isActive; }
            set { SetValuePersistent(ref isActive, value); }
        }

        [DoNotSerializeToUi]
        [ModelProperty(PropertyAlias = "CoUsGrUs")]
        public virtual ManualTrackingCollection<ColibriUserGroup_User> ColibriUserGroupUser
        {
            // The collection is created on first access, so callers never get null and later reads
            // return the same instance; there is no setter.
            get { return colibriUserGroupUser ?? (colibriUserGroupUser = new ManualTrackingCollection<ColibriUserGroup_User>()); }
        }

        /// <summary>
        /// The row is added first and then pointed back at this user, so its ColibriUserOid copies
        /// this user's Oid at call time; the Oid must therefore be set before linking.
        /// </summary>
        public void AddColibriUserGroupUser(ColibriUserGroup_User userGroupUser)
        {
            ColibriUserGroupUser.Add(userGroupUser);
            userGroupUser.SetColibriUser(this);
        }

        /// <summary>
        /// Sets both the group reference and its Oid on the new row. Only this user's collection
        /// gains the row; the group's own ColibriUserGroup_User collection is not touched.
        /// </summary>
        public void AddColibriUserGroup(ColibriUserGroup newColibriUserGroup)
        {
            var u = new ColibriUserGroup_User();
            u.SetColibriUserGroup(newColibriUserGroup);
            AddColibriUserGroupUser(u);
        }

        /// <summary>
        /// Links by Oid alone and leaves the row's ColibriUserGroup reference null.
        /// </summary>
        public void AddColibriUserGroup(Guid newColibriUserGroupOid)
        {
            var u = new ColibriUserGroup_User();
            u.ColibriUserGroupOid = newColibriUserGroupOid;
            AddColibriUserGroupUser(u);
        }

        public void DeleteColibriUserGroup(Guid colibriUserGroupOidToDelete)
        {
            // SingleOrDefault throws if the same group Oid appears on more than one row, for
            // example after one group is added twice. No match yields null and the exception
            // below.
            var userGroupToDelete = ColibriUserGroupUser.SingleOrDefault(i => i.ColibriUserGroupOid == colibriUserGroupOidToDelete);
            if (userGroupToDelete == null)
            {
                throw new Exception($"Could not find user group relation for group '{colibriUserGroupOidToDelete}' to delete");
            }

            DeleteColibriUserGroup(userGroupToDelete);
        }

        /// <summary>
        /// Rejects a null relation through Check.ArgumentNullCheck, then leaves removal to the
        /// collection's DeleteItem.
        /// </summary>
        public void DeleteColibriUserGroup(ColibriUserGroup_User colibriUserGroupOidToDelete)
        {
            Check.ArgumentNullCheck(colibriUserGroupOidToDelete, nameof(colibriUserGroupOidToDelete), nameof(DeleteColibriUserGroup));

            ColibriUserGroupUser.DeleteItem(colibriUserGroupOidToDelete);
        }

        public void SetTrackingStateToDeleted()
        {
            TrackingState = TrackingState.Deleted;
            // Iterating through the property creates an empty collection if none exists, so a user
            // with no memberships is marked alone.
            foreach (var colibriUserGroupUser in ColibriUserGroupUser)
            {
                colibriUserGroupUser.TrackingState = TrackingState.Deleted;
            }
        }
    }
}
