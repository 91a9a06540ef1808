/*
 * Holds connection settings for an embedded reporting service: authority URI, application ID and
 * secret, application and resource URLs, and default group, report and dashboard identifiers. Each
 * property carries a ModelProperty attribute with a short PropertyAlias. User and password are
 * marked obsolete in favour of ApplicationId and ApplicationSecret.
 */
using Selratia.Domain.Abstractions;
using System;

namespace Selratia.Domain.PowerBi
{
    public class PowerBiSettings
    {
        [ModelProperty(PropertyAlias = "user")]
        [Obsolete("Please use ApplicationId and ApplicationSecret")]
        public string PowerBiUser { get; set; }

        [ModelProperty(PropertyAlias = "pwd")]
        [Obsolete("Please use ApplicationId and ApplicationSecret")]
        public string PowerBiPwd { get; set; }

        [ModelProperty(PropertyAlias = "uri")]
        public string AuthorityUri { get; set; }

        [ModelProperty(PropertyAlias = "appId")]
        public string ApplicationId { get; set; }

        [ModelProperty(PropertyAlias = "appSecret")]
        public string ApplicationSecret { get; set; }

        [ModelProperty(PropertyAlias = "applicationUrl")]
        public string ApplicationUrl { get; set; }

        [ModelProperty(PropertyAlias = "resourceUrl")]
        public string ResourceUrl { get; set; }

        [ModelProperty(PropertyAlias = "group")]
        public Guid DefaultGroupId { get; set; }

        [ModelProperty(PropertyAlias = "useId")]
        public bool UseUserId { get; set; }

        [ModelProperty(PropertyAlias = "report")]
        public Guid DefaultReportId { get; set; }

        /// <summary>
        /// Nullable, unlike the group and report IDs, so an absent dashboard needs no placeholder
        /// Guid.
        /// </summary>
        [ModelProperty(PropertyAlias = "dashboard")]
        public Guid? DefaultDashboardId { get; set; }
    }
}
