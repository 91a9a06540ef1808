/*
 * Names shared by the backend: configuration keys for two connection strings and two backend URLs,
 * schema, table, column and view names under the "bd" schema, and two SQL execution timeouts. Most
 * are expression-bodied properties that return string literals.
 */
using System;

namespace Selratia.BrandAndDesign.Backend
{
    public static class Constants
    {
        public const string PlatformStyle = "PlatformStyle";

        public static String BrandAndDesignDatabaseKey => "BrandAndDesignDatabase";

        public static String SelratiaDatabaseKey => "SelratiaDatabase";

        public static String ColorHubBackendUrlKey => "PosBackendUrl";

        public static String PlatformServicesBackendUrlKey => "PlatformServicesBackendUrl";

        // Schema

        public static String BdSchema => "bd";

        public static String AbstractBrandTableName => "AbstractBrands";

        public static String BrandItemTableName => "BrandItems";

        public static String BrandModificationDateTableName => "BrandModificationDate";

        public static String ModifiedAtColumnNameOnBrandModificationDateTable => "ModifiedAt";

        public static String BrandOidColumnNameOnBrandModificationDateTable => "BrandOid";

        public static String UniversalSearchViewName => "UniversalSearch";

        public static String SubBrandAndParentViewName => "SubBrandAndParent";

        public static String CustomNamingDictionary => "CustomNamingDictionary";

        /// <summary>
        /// These are static readonly rather than const because a TimeSpan cannot be a compile-time
        /// constant; the default is 2 minutes and the optimization one is 15.
        /// </summary>
        public static readonly TimeSpan DefaultSqlExecutionTimeout = TimeSpan.FromMinutes(2);
        public static readonly TimeSpan DbOptimizationSqlExecutionTimeout = TimeSpan.FromMinutes(15);
    }
}
