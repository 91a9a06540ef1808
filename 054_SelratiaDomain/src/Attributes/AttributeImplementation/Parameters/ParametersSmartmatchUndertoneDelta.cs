/*
 * Holds which Smartmatch delta type applies to the Smartmatch undertone result attribute. The type
 * is stored as an enum and resolved to a SmartmatchDeltaType object on each read. The header
 * appendix wraps that object's display name in parentheses. Readable content is empty. The members
 * mirror ParametersSmartmatchDelta, including the same property aliases.
 */
using Selratia.Domain.Abstractions;
using Selratia.Domain.Constants;
using Selratia.Domain.Constants.Attributes;
using System;
using System.Collections.Generic;
using System.ComponentModel;
namespace Selratia.Domain.Attributes.AttributeImplementation.Parameters
{
    public class ParametersSmartmatchUndertoneDelta : IAttributeParameters
    {
        public string ToReadableContent() => string.Empty;
        public string ToReadableContent(string format, IFormatProvider provider) => string.Empty;

        // constructors
        public ParametersSmartmatchUndertoneDelta(SmartmatchDeltaTypeEnum smartmatchUndertoneDeltaTypeEnum)
        {
            SmartmatchUndertoneDeltaTypeEnum = smartmatchUndertoneDeltaTypeEnum;
        }

        [Transient(PropertyAlias = "SmUnDeTy")]
        public SmartmatchDeltaType SmartmatchUndertoneDeltaType => SmartmatchDeltaType.GetSmartmatchDeltaType(SmartmatchUndertoneDeltaTypeEnum);

        public SmartmatchDeltaTypeEnum SmartmatchUndertoneDeltaTypeEnum { get; set; }
        public Guid AttributeTypeOid => AttributeType.SmartmatchUndertoneResult.AttributeOid;
        public string GetHeaderAppendix(AttributeType attributeType, int decimals)
        {
            // (CMC (2:1))
            return ("(") + SmartmatchUndertoneDeltaType.DisplayName + (")");
        }

        [Transient(PropertyAlias = "Ty")]
        public IReadOnlyCollection<SmartmatchDeltaType> Types => SmartmatchDeltaType.SmartmatchDeltaTypes;
    }
}
