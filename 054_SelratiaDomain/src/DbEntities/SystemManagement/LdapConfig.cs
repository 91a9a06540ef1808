/*
 * Holds directory lookup settings (a root, a group name pattern, a domain prefix and a token-only
 * flag) together with the AdGroup rows tied to this configuration.
 */
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Tracking;

namespace Selratia.Domain.DbEntities.SystemManagement
{
    public class LdapConfig : ModelBase
    {
        private string root;
        private string groupPattern;
        private string domainPrefix;
        /// <summary>
        /// Nullable bool, so the flag has three states (null, true and false), and callers have to
        /// decide how to treat null.
        /// </summary>
        private bool? tokenAuthenticationOnly;

        private ManualTrackingCollection<AdGroup> adGroups;

        [ModelProperty(PropertyAlias = "Ro")]
        public string Root
        {
            get { return root; }
            set { SetValuePersistent(ref root, value, nameof(Root)); }
        }

        [ModelProperty(PropertyAlias = "GrPa")]
        public string GroupPattern
        {
            get { return groupPattern; }
            set { SetValuePersistent(ref groupPattern, value, nameof(GroupPattern)); }
        }

        [ModelProperty(PropertyAlias = "DoPr")]
        public string DomainPrefix
        {
            get { return domainPrefix; }
            set { SetValuePersistent(ref domainPrefix, value, nameof(DomainPrefix)); }
        }

        [ModelProperty(PropertyAlias = "ToAuOn")]
        public bool? TokenAuthenticationOnly
        {
            get { return tokenAuthenticationOnly; }
            set { SetValuePersistent(ref tokenAuthenticationOnly, value, nameof(TokenAuthenticationOnly)); }
        }

        /// <summary>
        /// Marked ModelProperty rather than ReverseNavigationProperty. The getter creates the
        /// collection once with ?? and returns that same instance afterwards, so it never returns
        /// null.
        /// </summary>
        [ModelProperty(PropertyAlias = "AdGr")]
        public virtual ManualTrackingCollection<AdGroup> AdGroups
        {
            get { return adGroups ?? (adGroups = new ManualTrackingCollection<AdGroup>()); }
        }
    }
}
