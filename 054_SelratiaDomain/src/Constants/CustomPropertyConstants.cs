/*
 * Defaults and length limits for custom properties.
 */
namespace Selratia.Domain.Constants
{
    public static class CustomPropertyConstants
    {
        /// <summary>
        /// DEFAULT_SEQUENCE is static readonly rather than const, so callers read it at run time.
        /// Unlike the const limits below, it can't be used in attribute arguments, switch cases or
        /// optional parameter defaults.
        /// </summary>
        public static readonly int DEFAULT_SEQUENCE = 9999;
        public const int MaxLengthPropertyTypeId = 20;
        public const int MaxLengthDefaultLabel = 100;
        public const int MaxLengthTableName = 100;
        public const int MaxLengthParentValueRegEx = 50;
    }
}
