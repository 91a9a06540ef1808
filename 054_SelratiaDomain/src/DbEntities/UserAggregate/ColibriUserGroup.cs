/*
 * Represents a user group with descriptive fields, an external link, and nullable numeric type and
 * status codes. It owns five lazily created join collections that link it to roles, users,
 * ingredient prices, folders and labels. AddRole and AddColibriUserGroupRole append a
 * ColibriUserGroup_Role row and back-link it to this group, and AddColibriUserGroupUser does the
 * same for user rows. The two OrDefault getters turn the stored integers into constant enums.
 */
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.FolderAggregate;
using Selratia.Domain.Interfaces.Domain;

namespace Selratia.Domain.DbEntities.UserAggregate
{
    public class ColibriUserGroup : ModelBase, INameable, IHasReadableName, IHasExternalLink
    {
        private string name;
        private string eMail;
        private string iD;
        private string externalLink;
        /// <summary>
        /// Type and RecordStatus are stored as nullable integers; read them as enums through the
        /// OrDefault getters below.
        /// </summary>
        private int? type;
        private int? recordStatus;
        private string externalLinkName;

        /// <summary>
        /// Each collection field stays null until its property getter first runs.
        /// </summary>
        private ManualTrackingCollection<ColibriUserGroup_Role> colibriUserGroupRole;
        private ManualTrackingCollection<ColibriUserGroup_User> colibriUserGroupUser;
        private ManualTrackingCollection<Ingredient_UserGroup_Price> ingredientUserGroupPrice;
        private ManualTrackingCollection<UserGroup_Folder> userGroupFolder;
        private ManualTrackingCollection<ColibriUserGroupLabel> colibriUserGroupLabel;

        [ModelProperty(PropertyAlias = "Na")]
        public string Name
        {
            get { return name; }
            set { SetValuePersistent(ref name, value); }
        }

        [ModelProperty(PropertyAlias = "EMa")]
        public string EMail
        {
            get { return eMail; }
            set { SetValuePersistent(ref eMail, value); }
        }

        [ModelProperty(PropertyAlias = "ID")]
        public string ID
        {
            get { return iD; }
            set { SetValuePersistent(ref iD, value); }
        }

        [ModelProperty(PropertyAlias = "ExLi")]
        public string ExternalLink
        {
            get { return externalLink; }
            set { SetValuePersistent(ref externalLink, value); }
        }

        [ModelProperty(PropertyAlias = "Ty")]
        public int? Type
        {
            get { return type; }
            set { SetValuePersistent(ref type, value); }
        }

        [ModelProperty(PropertyAlias = "ReSt")]
        public int? RecordStatus
        {
            get { return recordStatus; }
            set { SetValuePersistent(ref recordStatus, value); }
        }

        [ModelProperty(PropertyAlias = "ExLiNa")]
        public string ExternalLinkName
        {
            get { return externalLinkName; }
            set { SetValuePersistent(ref externalLinkName, value); }
        }

        [ModelProperty(PropertyAlias = "CoUsGrRo")]
        public virtual ManualTrackingCollection<ColibriUserGroup_Role> ColibriUserGroup_Role
        {
            // Each collection is created on first read and kept afterwards, so none of the five
            // collection properties returns null, and none has a setter.
            get { return colibriUserGroupRole ?? (colibriUserGroupRole = new ManualTrackingCollection<ColibriUserGroup_Role>()); }
        }

        [ModelProperty(PropertyAlias = "CoUsGrUs")]
        public virtual ManualTrackingCollection<ColibriUserGroup_User> ColibriUserGroup_User
        {
            get { return colibriUserGroupUser ?? (colibriUserGroupUser = new ManualTrackingCollection<ColibriUserGroup_User>()); }
        }

        [ModelProperty(PropertyAlias = "InUsGrPr")]
        public virtual ManualTrackingCollection<Ingredient_UserGroup_Price> Ingredient_UserGroup_Price
        {
            get { return ingredientUserGroupPrice ?? (ingredientUserGroupPrice = new ManualTrackingCollection<Ingredient_UserGroup_Price>()); }
        }

        [ModelProperty(PropertyAlias = "UsGrFo")]
        public virtual ManualTrackingCollection<UserGroup_Folder> UserGroup_Folder
        {
            get { return userGroupFolder ?? (userGroupFolder = new ManualTrackingCollection<UserGroup_Folder>()); }
        }

        [ModelProperty(PropertyAlias = "CoUsGrLa")]
        public virtual ManualTrackingCollection<ColibriUserGroupLabel> ColibriUserGroupLabel
        {
            get { return colibriUserGroupLabel ?? (colibriUserGroupLabel = new ManualTrackingCollection<ColibriUserGroupLabel>()); }
        }

        /// <summary>
        /// Adds the row, then sets its group reference and copies this group's Oid at call time
        /// into ColibriUserGroupOid.
        /// </summary>
        public void AddColibriUserGroupRole(ColibriUserGroup_Role userGroupRole)
        {
            ColibriUserGroup_Role.Add(userGroupRole);
            userGroupRole.SetColibriUserGroup(this);
        }

        /// <summary>
        /// Sets the role and its Oid on the new row; the role's own ColibriUserGroupRole collection
        /// does not receive the row.
        /// </summary>
        public void AddRole(Role role)
        {
            var newRole = new ColibriUserGroup_Role();
            newRole.SetRole(role);
            AddColibriUserGroupRole(newRole);
        }

        /// <summary>
        /// Mirrors ColibriUser.AddColibriUserGroupUser from the group side; the row's user side is
        /// left for the caller to set.
        /// </summary>
        public void AddColibriUserGroupUser(ColibriUserGroup_User newColibriUserGroupUser)
        {
            ColibriUserGroup_User.Add(newColibriUserGroupUser);
            newColibriUserGroupUser.SetColibriUserGroup(this);
        }

        /// <summary>
        /// A null Type yields COLIBRIUSERGROUP_TYPE.DEFAULT. Any other integer is cast straight
        /// through, because an enum cast does not check that a matching named member exists.
        /// </summary>
        public COLIBRIUSERGROUP_TYPE GetColibriUserGroupTypeOrDefault()
        {
            if (!Type.HasValue)
            {
                return Constants.COLIBRIUSERGROUP_TYPE.DEFAULT;
            }

            return (COLIBRIUSERGROUP_TYPE) Type;
        }

        /// <summary>
        /// Follows the same rule as Type: null gives RECORD_STATUS.DEFAULT, and any other stored
        /// integer is cast unchecked.
        /// </summary>
        public RECORD_STATUS GetRecordStatusOrDefault()
        {
            if (!RecordStatus.HasValue)
            {
                return Constants.RECORD_STATUS.DEFAULT;
            }

            return (RECORD_STATUS) RecordStatus;
        }
    }
}
