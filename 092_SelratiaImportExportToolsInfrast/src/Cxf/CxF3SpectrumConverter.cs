/*
 * Parses a CxF spectrum string into its numbers, in input order. It splits on semicolons, tabs,
 * spaces and newlines and reads each piece with the invariant culture, so a decimal point is
 * always '.'.
 */
using System.Collections.Generic;

namespace Selratia.ImportExportTools.Infrastructure.Cxf
{
    public class CxF3SpectrumConverter
    {
        public IReadOnlyCollection<double> Read(string cxfSpectrumString)
        {
            double currentDouble = 0;
            // Empty pieces are dropped, so doubled or trailing separators add no values. For
            // example, "0.1;0.2 0.3;" gives 0.1, 0.2 and 0.3, and an empty string gives an empty
            // collection.
            var sArray = cxfSpectrumString.TrimEnd(';', '\t')
                .Split(new[] {';', '\t', ' ', '\n'}, System.StringSplitOptions.RemoveEmptyEntries);
            var queue = new Queue<double>();
            foreach (var item in sArray)
            {
                if (!double.TryParse(item, System.Globalization.NumberStyles.Float,
                    System.Globalization.CultureInfo.InvariantCulture, out currentDouble))
                {
                    // One bad token aborts the whole read; no partial list is returned.
                    throw new System.Exception($"Could not parse spectrum '{cxfSpectrumString}' at value '{item}'.");
                }

                queue.Enqueue(currentDouble);
            }

            return queue;
        }
    }
}
