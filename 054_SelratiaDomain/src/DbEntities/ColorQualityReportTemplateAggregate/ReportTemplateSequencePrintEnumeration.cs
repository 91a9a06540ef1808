/*
 * Which sequences a report prints: only the last, all, the last five, ten or fifty, or a RANDOM
 * option.
 */
namespace Selratia.Domain.DbEntities.ColorQualityReportTemplateAggregate
{
    public enum ReportTemplateSequencePrintEnumeration
    {
        PrintOnlyLastSequence,
        PrintAllSequences,
        PrintLast5Sequences,
        PrintLast10Sequences,
        PrintLast50Sequences,
        RANDOM,
    }
}
