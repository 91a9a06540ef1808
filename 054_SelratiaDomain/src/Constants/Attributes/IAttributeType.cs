using Selratia.Compute.Abstractions.Constants;

namespace Selratia.Domain.Constants.Attributes
{
    /// <summary>
    /// Used to define a computational value (or a calculated value, etc) for each attribute
    /// </summary>
    public interface IAttributeType
    {
        /// <summary>
        /// Identifier of the attribute, distinct from the short field name used in formulas and
        /// Xml.
        /// </summary>
        string GetAttributeId();

        AttributeTag[] Tags { get; }
        string DisplayName { get; }
        string ToolTip { get; }

        /// <summary>
        /// Attribute names must be short word used to identify
        /// attribute when computing calculated attributes
        /// and when working with Xml des format.
        /// </summary>
        string GetFieldName();

        /// <summary>
        /// These flags tell callers how to format or treat the value: numeric with precision, date
        /// and time, or limit.
        /// </summary>
        bool IsNumberWithPrecision();

        bool IsDateTime();

        bool IsLimit();
        /// <summary>
        /// Technical norm the attribute is computed under.
        /// </summary>
        TechnicalNorm Norm { get; }
        /// <summary>
        /// Whether the attribute may be chosen as a target value.
        /// </summary>
        bool IsTargetSelectable { get; }
    }
}
