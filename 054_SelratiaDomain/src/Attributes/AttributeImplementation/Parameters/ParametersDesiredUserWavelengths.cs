/*
 * Stores a semicolon-separated list of wavelengths for the spectral data display string attribute.
 * It turns that list into a header appendix shaped like the sample in the comment below. Readable
 * content is empty.
 */
using Selratia.Domain.Constants.Attributes;
using System;
using System.Collections.Generic;
namespace Selratia.Domain.Attributes.AttributeImplementation.Parameters
{
    public class ParametersDesiredUserWavelengths : IAttributeParameters
    {
        public string ToReadableContent() => string.Empty;
        public string ToReadableContent(string format, IFormatProvider provider) => string.Empty;

        // constructors
        public ParametersDesiredUserWavelengths(string desiredWavelengthsForSpectralData)
        {
            DesiredWavelengthsForSpectralData = desiredWavelengthsForSpectralData;
        }

        public string DesiredWavelengthsForSpectralData { get; set; }
        public Guid AttributeTypeOid => AttributeType.SpectralDataDisplayString.AttributeOid;

        public string GetHeaderAppendix(AttributeType attributeType, int decimals)
        {
            // "(400nm | 500nm | 600nm)"
            if (string.IsNullOrWhiteSpace(DesiredWavelengthsForSpectralData))
                return "";

            // Capacity 20 is only the starting size; the queue grows for longer lists.
            Queue<string> queue = new Queue<string>(20);

            queue.Enqueue("(");
            // Segments are used as given, with no trimming or number check. For example,
            // "400;;500" yields "(400nm | nm | 500nm)".
            var splits = DesiredWavelengthsForSpectralData.Split(';');
            if (splits.Length == 0)
                return "";

            for (int i = 0; i < splits.Length; i++)
            {
                var split = splits[i];
                queue.Enqueue($"{split}nm");
                // Stopping at the last segment keeps the separator between items only, so "450"
                // alone gives "(450nm)".
                if (i == splits.Length - 1)
                    break;
                queue.Enqueue(" | ");

            }
            queue.Enqueue(")");


            // Concat joins the pieces in enqueue order, from the opening to the closing
            // parenthesis.
            return string.Concat(queue);
        }
    }
}
