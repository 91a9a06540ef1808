/*
 * Holds which Smartmatch delta type applies to the Smartmatch result attribute. The type is stored
 * as an enum and resolved to a SmartmatchDeltaType object on each read. That object's display
 * name, wrapped in parentheses, becomes the header appendix. Readable content is empty.
 */
using Selratia.Domain.Abstractions;
using Selratia.Domain.Constants;
using Selratia.Domain.Constants.Attributes;
using System;
using System.Collections.Generic;
using System.ComponentModel;
namespace Selratia.Domain.Attributes.AttributeImplementation.Parameters
{
    public class ParametersSmartmatchDelta : IAttributeParameters
    {
        public string ToReadableContent() => string.Empty;
        public string ToReadableContent(string format, IFormatProvider provider) => string.Empty;

        // constructors
        public ParametersSmartmatchDelta(SmartmatchDeltaTypeEnum smartmatchDeltaTypeEnum)
        {
            SmartmatchDeltaTypeEnum = smartmatchDeltaTypeEnum;
        }

        [Transient(PropertyAlias = "SmUnDeTy")]
        public SmartmatchDeltaType SmartmatchDeltaType => SmartmatchDeltaType.GetSmartmatchDeltaType(SmartmatchDeltaTypeEnum);

        public SmartmatchDeltaTypeEnum SmartmatchDeltaTypeEnum { get; set; }
        public Guid AttributeTypeOid => AttributeType.SmartmatchResult.AttributeOid;
        public string GetHeaderAppendix(AttributeType attributeType, int decimals)
        {
            // (CMC (2:1))
            return ("(") + SmartmatchDeltaType.DisplayName + (")");
        }

        [Transient(PropertyAlias = "Ty")]
        public IReadOnlyCollection<SmartmatchDeltaType> Types => SmartmatchDeltaType.SmartmatchDeltaTypes;
    }
}
