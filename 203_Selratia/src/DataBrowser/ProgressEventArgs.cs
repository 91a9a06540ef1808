/*
 * Carries progress data for an event: item counts, overall counts, names, labels and a percentage,
 * all held in public mutable fields. The three shorter constructors chain to the full one. They
 * fill the counts they leave out with 0 and the names with empty strings.
 */
using System;

namespace Selratia.DataBrowser;

public class ProgressEventArgs : EventArgs
{
    public int MaxCountItem;
    public int ProgressItem;
    public int MaxCountProgress;
    public int CountProgress;
    public string ProgressName;
    public string ItemName;
    public string ProgressLabel;
    public string ItemLabel;
    public double ProgressPercentage;

    /// <summary>
    /// Count-based form. The percentage is fixed at 0.0, so listeners get their progress from the
    /// counts.
    /// </summary>
    public ProgressEventArgs(
        int maxCountItem,
        int progressItem,
        string progressName,
        string itemName,
        int maxCountProgress,
        int countProgress,
        string progressLabel,
        string itemLabel)
        : this(
            maxCountItem,
            progressItem,
            progressName,
            itemName,
            maxCountProgress,
            countProgress,
            progressLabel,
            itemLabel,
            0.0)
    {
    }

    /// <summary>
    /// Percentage-only form. The single label goes into ItemLabel and ProgressLabel is set to null,
    /// unlike the two-label overload.
    /// </summary>
    public ProgressEventArgs(
        string progressLabel,
        double progressPercentage)
        : this(
            0,
            0,
            "",
            "",
            0,
            0,
            null,
            progressLabel,
            progressPercentage)
    {
    }

    /// <summary>
    /// Two-label form. Counts are zero and names are empty, so only the labels and
    /// ProgressPercentage carry information.
    /// </summary>
    public ProgressEventArgs(
        string progressLabel,
        string itemLabel,
        double progressPercentage)
        : this(
            0,
            0,
            "",
            "",
            0,
            0,
            progressLabel,
            itemLabel,
            progressPercentage)
    {
    }

    /// <summary>
    /// The parameter order differs from the field order: the names come before maxCountProgress and
    /// countProgress.
    /// </summary>
    public ProgressEventArgs(
        int maxCountItem,
        int progressItem,
        string progressName,
        string itemName,
        int maxCountProgress,
        int countProgress,
        string progressLabel,
        string itemLabel,
        double progressPercentage)
    {
        this.MaxCountItem = maxCountItem;
        this.ProgressItem = progressItem;
        this.ProgressName = progressName;
        this.ItemName = itemName;
        this.MaxCountProgress = maxCountProgress;
        this.CountProgress = countProgress;
        this.ProgressLabel = progressLabel;
        this.ItemLabel = itemLabel;
        this.ProgressPercentage = progressPercentage;
    }
}
