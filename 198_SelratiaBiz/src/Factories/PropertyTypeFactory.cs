/*
 * Builds PropertyType entities, the definitions of custom properties, after checking the id, label
 * and parent-value regex against fixed length limits. The single-type overload wraps its type in a
 * one-element array and delegates, so all validation lives in the list overload. Optional strings
 * become empty strings and nullable sort order and flags become 0 or false, while ParentId is the
 * only value stored exactly as given.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.CustomProperties;
using Selratia.Domain.Interfaces.Factory;

namespace Selratia.Biz.Factories
{
    public class PropertyTypeFactory : EntityFactoryBase<PropertyType>, IPropertyTypeFactory
    {
        #region IFactories

        public PropertyType Create(
            string propertyTypeId,
            CustomPropertiesType customPropertiesType,
            PropertyDataType propertyDataType,
            string minValue,
            string maxValue,
            string regex,
            string defaultLabel,
            int? sortOrder,
            bool? isPrivate,
            bool? mandatory,
            string parentId,
            string defaultValue,
            string parentValueRegEx)
        {
            // Delegating keeps both overloads under the same checks and defaults.
            return Create(
                propertyTypeId,
                new[] { customPropertiesType },
                propertyDataType,
                minValue,
                maxValue,
                regex,
                defaultLabel,
                sortOrder,
                isPrivate,
                mandatory,
                parentId,
                defaultValue,
                parentValueRegEx);
        }

        public PropertyType Create(
            string propertyTypeId,
            IList<CustomPropertiesType> customPropertiesTypes,
            PropertyDataType propertyDataType,
            string minValue,
            string maxValue,
            string regex,
            string defaultLabel,
            int? sortOrder,
            bool? isPrivate,
            bool? mandatory,
            string parentId,
            string defaultValue,
            string parentValueRegEx)
        {

            // A null id or label throws ArgumentException rather than ArgumentNullException, and
            // an empty string passes these checks.
            if (propertyTypeId == null)
            {
                throw new ArgumentException("Empty property type ID", nameof(propertyTypeId));
            }
            // The limits are an id of up to 20 characters, a label of up to 100 and a parent-value
            // regex of up to 50. A 21-character id throws.
            if (propertyTypeId.Length > 20)
            {
                throw new ArgumentException($"propertyTypeId.Length > {20}", nameof(propertyTypeId));
            }
            if (defaultLabel == null)
            {
                throw new ArgumentException("Empty default label", nameof(defaultLabel));
            }
            if (defaultLabel.Length > 100)
            {
                throw new ArgumentException($"defaultLabel.Length > {100}", nameof(defaultLabel));
            }
            // A null regex counts as length 0 and is later stored as an empty string.
            if ((parentValueRegEx ?? "").Length > 50)
            {
                throw new ArgumentException($"parentValueRegEx.Length > {50}", nameof(parentValueRegEx));
            }

            PropertyType p = Create();
            p.PropertyTypeId = propertyTypeId;
            // The list is assigned directly, with no check for null or emptiness.
            p.CustomPropertiesTypes = customPropertiesTypes;
            p.DataType = propertyDataType;
            p.MinValue = minValue ?? "";
            p.MaxValue = maxValue ?? "";
            p.RegEx = regex ?? "";
            p.DefaultLabel = defaultLabel;
            p.SortOrder = sortOrder ?? 0;
            p.Private = isPrivate ?? false;
            p.Mandatory = mandatory ?? false;
            // ParentId is not defaulted, so a null parent stays null.
            p.ParentId = parentId;
            p.DefaultValue = defaultValue ?? "";
            p.ParentValueRegEx = parentValueRegEx ?? "";

            // TableName is read from the entity only after all fields are set, so this check sees
            // the filled entity. A value over 100 characters throws InvalidOperationException
            // rather than ArgumentException.
            if (p.TableName.Length > 100)
            {
                throw new InvalidOperationException($"{nameof(p.TableName)}.Length > {100}");
            }
            return p;
        }

        #endregion
    }
}
