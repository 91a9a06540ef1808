/*
 * An immutable record that holds one enumeration option for display, with three ways to build it
 * from raw values or from read-only sources. The secondary constructors turn null strings into
 * empty strings, so models built through them never carry null text. Only the
 * IReadOnlyPropertyEnumerationWithOid path keeps an existing Oid; the other two generate a new
 * one.
 */
using Selratia.CustomProperties.Abstractions.PublishedLanguage;
using Selratia.Domain.DbEntities.CustomProperties;
using Selratia.Framework.SequentialGuids;
using System;

namespace Selratia.Ui.CustomProperties.Models
{
    public record PropertyEnumerationUiModel(Guid Oid, string PropertyValue, int SortOrder, string DisplayLabel,string AllowedParentValuesRegEx)
    {
        /// <summary>
        /// Generates a new sequential Guid each time, so two models built from the same values are
        /// not equal as records.
        /// </summary>
        public PropertyEnumerationUiModel(string propertyValue, int sortOrder, string displayLabel, string allowedParentValuesRegEx)
        : this(SequentialGuidCreator.NewGuid(), propertyValue ?? "", sortOrder, displayLabel ?? "", allowedParentValuesRegEx ?? "")
        {
        }
        /// <summary>
        /// Keeps the source Oid, and a missing sort order becomes 0.
        /// </summary>
        public PropertyEnumerationUiModel(IReadOnlyPropertyEnumerationWithOid readOnlyPropertyEnumerationWithOid)
        : this(readOnlyPropertyEnumerationWithOid.Oid, readOnlyPropertyEnumerationWithOid.GetPropertyValue() ?? "", readOnlyPropertyEnumerationWithOid.GetSortOrder() ?? 0, readOnlyPropertyEnumerationWithOid.GetLabel() ?? "", readOnlyPropertyEnumerationWithOid.GetAllowedParentValuesRegEx() ?? "")
        {
        }
        /// <summary>
        /// Chains to the raw-value constructor, so a new Guid is made instead of reusing any
        /// identity from the source.
        /// </summary>
        public PropertyEnumerationUiModel(CustomPropertyEnumerationReadOnlyModel customPropertyEnumerationReadOnlyModel)
        : this(customPropertyEnumerationReadOnlyModel.PropertyValue, customPropertyEnumerationReadOnlyModel.SortOrder, customPropertyEnumerationReadOnlyModel.DisplayLabel(), customPropertyEnumerationReadOnlyModel.AllowedParentValuesRegEx)
        {
        }
    }
}
