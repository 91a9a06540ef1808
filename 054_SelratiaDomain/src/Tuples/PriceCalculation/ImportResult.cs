/*
 * Generic import outcome that pairs the parsed items with the ImportInformation entries collected
 * during the import; both lists are stored as passed.
 */
using System.Collections.Generic;

namespace Selratia.Domain.Tuples.PriceCalculation
{
    public class ImportResult<T>
    {
        public readonly IList<T> Results;

        public readonly IList<ImportInformation> Errors;

        public ImportResult(IList<T> results, IList<ImportInformation> errors)
        {
            this.Results = results;
            this.Errors = errors;
        }
    }
}
