/*
 * Declares one compile-time string constant, InstrumentSerialNumberWildcard.
 */
namespace Selratia.Produce.Cq.Entities.Constants;

public static class CQSampleFactsConditionFilterConstants
{
    public const string InstrumentSerialNumberWildcard = "";
}
