/*
 * User-facing error for a facts condition that does not fit a filter; its Reason shows both
 * conditions plus a detailed explanation.
 */
using Selratia.Domain.Extensions;
using Selratia.Domain.Extensions.Domain;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Localization.Abstractions;

namespace Selratia.Domain.Exceptions;

public class FilterMismatchException(IFactsCondition factsConditionFilter, IFactsCondition actualFactsCondition) : UserFriendlyException
{
    private string? reason;
    
    public IFactsCondition FactsConditionFilter { get; } = factsConditionFilter;
    public IFactsCondition ActualFactsCondition { get; } = actualFactsCondition;

    /// <summary>
    /// The text is built on first read and cached, so later reads reuse the same string.
    /// </summary>
    public override  string Reason => reason ??= GetReason();

    private string GetReason()
    {
        var reasonForBase = string.Format(LiteralsResx.ConditionFilterMismatchFilter0Actual1, FactsConditionFilter.FactsDisplayString(), ActualFactsCondition.FactsDisplayString());

        // The actual condition is checked against the filter, and only the result's Message is
        // appended after a comma and line break.
        var explanation = ActualFactsCondition.FitsFactsFilterDetailed(FactsConditionFilter);

        return reasonForBase + ",\n" + explanation.Message;
    }
}
