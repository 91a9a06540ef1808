/*
 * Claim type URIs for the claims of an identity. They cover time zone, dealer and price-list user
 * groups, an AD claim, a permission bit vector, language, database schema, and three default
 * groups that match ColibriUserDto's default-group properties. Claims are looked up by these
 * strings, so changing a value stops claims already issued under the old value from matching.
 */
namespace Selratia.Auth.Abstractions.InternalApiV1.Constants
{
    public static class ColibriClaimTypes
    {
        public const string Timezone = "http://cyvavo.com/claims/timezone";
        public const string DealerUserGroup = "http://cyvavo.com/claims/dealerusergroup";
        public const string PriceListUserGroup = "http://cyvavo.com/claims/pricelistusergroup";
        public const string AdClaim = "http://cyvavo.com/claims/adclaim";
        public const string PermissionBitVectorClaim = "http://cyvavo.com/claims/permissionbitvector";
        public const string LanguageClaim = "http://cyvavo.com/claims/language";
        public const string DbSchemaClaim = "http://cyvavo/DbSchemaClaim";
        public const string FolderAccessDefaultGroup = "http://cyvavo.com/claims/folderaccessdefaultgroup";
        public const string InkMatchDefaultGroup = "http://cyvavo.com/claims/inkmatchdefaultgroup";
        public const string EvaluationDefaultGroup = "http://cyvavo.com/claims/evaluationdefaultgroup";
    }
}
