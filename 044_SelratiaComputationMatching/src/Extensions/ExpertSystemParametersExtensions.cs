/*
 * Converts the stored expert-system default parameters into the engine's key list, one entry per
 * default parameter in the order they come back, closed by a terminator entry.
 */
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.ScientificEngine.Abstractions;

namespace Selratia.Computation.Matching.Extensions;

public static class ExpertSystemParametersExtensions
{
    public static List<ExpertKeyDto> GetExpertKeys(this IReadOnlyExpertSystemParameters expertSystemParameters)
    {
        // Appended after every real key, so the list always ends with this "." entry whose limit
        // and initial value are zero.
        var endOfData = new ExpertKeyDto
        {
            memo = "End of data",
            cl = ".",
            limit = 0,
            ini = 0.0
        };

        return expertSystemParameters.GetDefaultParameters()
            .Select(e => new ExpertKeyDto
            {
                memo = e.Memo,
                cl = e.ExpertKey,
                limit = (int)e.LimitKind,
                ini = e.DefaultValue,
            })
            .Append(endOfData)
            .ToList();
    }
}
