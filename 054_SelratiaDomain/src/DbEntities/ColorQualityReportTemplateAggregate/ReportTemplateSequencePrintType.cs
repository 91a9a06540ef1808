/*
 * Lists the options for how many sequences a report prints, each with a localized display name and
 * a maximum count. Instances register themselves in a static dictionary on construction. Lookups
 * by enumeration fall back to PrintOnlyLastSequence. AllSequencePrintTypes turns the registry into
 * an int-keyed name map.
 */
using System.Collections.Generic;

using Selratia.Localization.Abstractions;

namespace Selratia.Domain.DbEntities.ColorQualityReportTemplateAggregate;

public class ReportTemplateSequencePrintType
{
    /// <summary>
    /// Declared before the instance fields below, so their constructors can add to it during type
    /// initialization; static initializers run in textual order.
    /// </summary>
    private static readonly Dictionary<ReportTemplateSequencePrintEnumeration, ReportTemplateSequencePrintType> Dictionary =
        new Dictionary<ReportTemplateSequencePrintEnumeration, ReportTemplateSequencePrintType>();

    /// <summary>
    /// A duplicate enumeration value makes Dictionary.Add throw, so each option must be constructed
    /// only once. The display name is read here once and kept.
    /// </summary>
    public ReportTemplateSequencePrintType(ReportTemplateSequencePrintEnumeration sequencePrintEnumeration, string displayName,
                                           int maxSequenceCount)
    {
        SequencePrintEnumeration = sequencePrintEnumeration;
        DisplayName = displayName;
        MaxSequenceCount = maxSequenceCount;
        Dictionary.Add(sequencePrintEnumeration, this);
    }

    public ReportTemplateSequencePrintEnumeration SequencePrintEnumeration { get; }
    public string DisplayName { get; }
    public int MaxSequenceCount { get; }

    /// <summary>
    /// Never returns null. Any value without a registered instance gets PrintOnlyLastSequence,
    /// whose count is 1.
    /// </summary>
    public static ReportTemplateSequencePrintType GetReportTemplateSequencePrintTypeByEnum(ReportTemplateSequencePrintEnumeration
                                                                                               sequencePrintEnumeration)
    {
        if (!Dictionary.TryGetValue(sequencePrintEnumeration, out ReportTemplateSequencePrintType? sequencePrint))
        {
            return PrintOnlyLastSequence;
        }

        return sequencePrint;
    }

    public static readonly ReportTemplateSequencePrintType PrintOnlyLastSequence =
        new ReportTemplateSequencePrintType(ReportTemplateSequencePrintEnumeration.PrintOnlyLastSequence,
                                            LiteralsResx.PrintOnlyLastSequence, 1);

    /// <summary>
    /// int.MaxValue is the largest int, so no int count can exceed this limit.
    /// </summary>
    public static readonly ReportTemplateSequencePrintType PrintAllSequences =
        new ReportTemplateSequencePrintType(ReportTemplateSequencePrintEnumeration.PrintAllSequences, LiteralsResx.PrintAllSequences,
                                            int.MaxValue);

    /// <summary>
    /// Registered before PrintLast5Sequences because of field order. Registration follows
    /// declaration order, not the size of the count.
    /// </summary>
    public static readonly ReportTemplateSequencePrintType PrintLast10Sequences =
        new ReportTemplateSequencePrintType(ReportTemplateSequencePrintEnumeration.PrintLast10Sequences, LiteralsResx.PrintLast10Sequences,
                                            10);

    public static readonly ReportTemplateSequencePrintType PrintLast50Sequences =
        new ReportTemplateSequencePrintType(ReportTemplateSequencePrintEnumeration.PrintLast50Sequences, LiteralsResx.PrintLast50Sequences,
                                            50);

    public static readonly ReportTemplateSequencePrintType PrintLast5Sequences =
        new ReportTemplateSequencePrintType(ReportTemplateSequencePrintEnumeration.PrintLast5Sequences, LiteralsResx.PrintLast5Sequences,
                                            5);

    /// <summary>
    /// Builds a new map on each read, from the enumeration's integer value to the display name
    /// captured at construction.
    /// </summary>
    public static Dictionary<int, string> AllSequencePrintTypes
    {
        get
        {
            Dictionary<int, string> dictionary = new Dictionary<int, string>();
            foreach (KeyValuePair<ReportTemplateSequencePrintEnumeration, ReportTemplateSequencePrintType> pair in Dictionary)
            {
                dictionary.Add((int) pair.Key, pair.Value.DisplayName);
            }

            return dictionary;
        }
    }
}
