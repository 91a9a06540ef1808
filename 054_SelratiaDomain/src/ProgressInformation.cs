/*
 * An immutable progress report made of a log message, a status type and an optional progress
 * range, where -1 marks a progress value as unset.
 */
using Selratia.Domain.Constants;

namespace Selratia.Domain;

public class ProgressInformation
{
    /// <summary>
    /// Message only: type Ok and all three progress values -1, so HasProgressDefined is false.
    /// </summary>
    public ProgressInformation(string logEntry)
        : this(logEntry, ProgressInfoType.Ok, progressMinimum: -1, currentProgress: -1, progressMaximum: -1)
    {
    }

    public ProgressInformation(string logEntry, ProgressInfoType infoType, int progressMinimum = -1,
        int currentProgress = -1, int progressMaximum = -1)
    {
        LogEntry = logEntry;
        InfoType = infoType;
        ProgressMinimum = progressMinimum;
        CurrentProgress = currentProgress;
        ProgressMaximum = progressMaximum;
    }

    /// <summary>
    /// Overload resolution picks the three-argument constructor below, so new
    /// ProgressInformation(40) gives empty text, type Ok, and minimum 0, current 40, maximum 100.
    /// </summary>
    public ProgressInformation(int currentProgress)
        : this("", ProgressInfoType.Ok, currentProgress)
    {
    }

    /// <summary>
    /// Percentage form with a fixed range of 0 to 100.
    /// </summary>
    public ProgressInformation(string logEntry, ProgressInfoType infoType, int currentProgress)
        : this(logEntry, infoType, 0, currentProgress, 100)
    {
    }

    public string LogEntry { get; }
    /// <summary>
    /// Null when InfoType is null.
    /// </summary>
    public string Status => InfoType?.DisplayName;
    public ProgressInfoType InfoType { get; }
    public int ProgressMinimum { get; }
    public int CurrentProgress { get; }
    public int ProgressMaximum { get; }

    /// <summary>
    /// Only CurrentProgress is checked; the minimum and maximum are not.
    /// </summary>
    public bool HasProgressDefined()
    {
        return CurrentProgress != -1;
    }

    /// <summary>
    /// Whitespace-only text counts as no message, as does the empty text from the int-only
    /// constructor.
    /// </summary>
    public bool HasMessageDefined()
    {
        return !string.IsNullOrWhiteSpace(LogEntry);
    }
}
