/*
 * Records the color depth level for the actual-color-depth-level attribute as an enum and derives
 * the matching ColorDepthLevel object from it on each read. That object's name becomes the column
 * header appendix. Readable content is always empty.
 */
using Selratia.Domain.Abstractions;
using Selratia.Domain.Constants;
using Selratia.Domain.Constants.Attributes;
using System;
namespace Selratia.Domain.Attributes.AttributeImplementation.Parameters
{
    public class ParametersColorDepthLevel : IAttributeParameters
    {
        public string ToReadableContent() => string.Empty;
        public string ToReadableContent(string format, IFormatProvider provider) => string.Empty;

        // constructors
        public ParametersColorDepthLevel(COLOR_DEPTH_LEVEL colorDepthLevelEnum)
        {
            ColorDepthLevelEnum = colorDepthLevelEnum;
        }

        [TransientAttribute(PropertyAlias = "CoDeLe")]
        public ColorDepthLevel ColorDepthLevel => ColorDepthLevel.GetColorDepth(ColorDepthLevelEnum);

        public COLOR_DEPTH_LEVEL ColorDepthLevelEnum { get; set; }

        public Guid AttributeTypeOid => AttributeType.ActualColorDepthLevel.AttributeOid;

        public string GetHeaderAppendix(AttributeType attributeType, int decimals)
        {
            // A null level, or a null or empty name, yields "" rather than "[]". A name "X" yields
            // "[X]".
            string appendix = ColorDepthLevel?.Name ?? "";
            if (string.IsNullOrEmpty(appendix))
                return "";
            return "[" + appendix + "]";
        }
    }
}
