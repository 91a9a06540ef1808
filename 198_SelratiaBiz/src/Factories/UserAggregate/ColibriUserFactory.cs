/*
 * Creates a ColibriUser from login and profile data. It enforces column length limits first, then
 * links the new user to the default user group through a ColibriUserGroup_User entry, so every
 * user built by Create starts with that membership.
 */
using System;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.UserAggregate;
using Selratia.Domain.Interfaces.Factory;

namespace Selratia.Biz.Factories.UserAggregate
{
    public class ColibriUserFactory : EntityFactoryBase<ColibriUser>, IColibriUserFactory
    {
        public ColibriUser Create(
            string name,
            string password,
            string displayName,
            string eMail,
            string languageCode,
            bool? mustChangePassword,
            bool? isActive)
        {
            Framework.Architecture.Check.ArgumentStringIsNotNullOrEmpty(name, nameof(name), nameof(Create));
            Selratia.Framework.Architecture.Check.ArgumentStringIsNotNullOrEmpty(password, nameof(password), nameof(Create));
            // Name and password limits apply after the framework checks; displayName, eMail and
            // languageCode may be null and are only length-checked when present, so an eMail of
            // 101 characters throws.
            if (name.Length > 255)
                throw new ArgumentException("Max length of name is 255");
            if (password.Length > 50)
                throw new ArgumentException("Max length of password is 50");
            if (displayName != null && displayName.Length > 255)
                throw new ArgumentException("Max length of displayName is 255");
            if (eMail != null && eMail.Length > 100)
                throw new ArgumentException("Max length of eMail is 100");
            if (languageCode != null && languageCode.Length > 10)
                throw new ArgumentException("Max length of languageCode is 10");

            var user = Create();
            user.Name = name;
            user.Password = password;
            user.DisplayName = displayName;
            user.EMail = eMail;
            user.LanguageCode = languageCode;
            user.MustChangePassword = mustChangePassword;
            user.IsActive = isActive;

            AddDefaultUserGroupLink(user);

            return user;
        }

        private void AddDefaultUserGroupLink(ColibriUser user)
        {
            // The link is given only the group oid, USER_GROUP.Default, before it is handed to the
            // user's AddColibriUserGroupUser.
            var link = new ColibriUserGroup_User();
            link.ColibriUserGroupOid = USER_GROUP.Default;
            user.AddColibriUserGroupUser(link);
        }
    }
}
