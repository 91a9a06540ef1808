using Selratia.Localization.Abstractions;

namespace Selratia.Domain.Constants;

/// <summary>
/// Kind of a progress report: a plain step (Ok), a warning or error, the end of the work (Done or
/// Cancelled), or a bare "n of m" progress step (Out_Of_Completion) and None, which carry no status
/// text. Instances exist only as the static fields below.
/// </summary>
public class ProgressInfoType
{
    public static readonly ProgressInfoType None = new(nameof(None), () => string.Empty);
    public static readonly ProgressInfoType Ok = new(nameof(Ok), () => LiteralsResx.ProgressReportType_Ok);
    public static readonly ProgressInfoType Warning = new(nameof(Warning), () => LiteralsResx.ProgressReportType_Warning);
    public static readonly ProgressInfoType Error = new(nameof(Error), () => LiteralsResx.ProgressReportType_Error);
    public static readonly ProgressInfoType Done = new(nameof(Done), () => LiteralsResx.ProgressReportType_Done);
    public static readonly ProgressInfoType Cancelled = new(nameof(Cancelled), () => LiteralsResx.ProgressReportType_Cancelled);
    public static readonly ProgressInfoType Out_Of_Completion = new(nameof(Out_Of_Completion), () => string.Empty);

    private readonly Func<string> displayNameDelegate;

    private ProgressInfoType(string name, Func<string> displayNameDelegate)
    {
        Name = name;
        this.displayNameDelegate = displayNameDelegate;
    }

    public string Name { get; }

    /// <summary>
    /// Read on every call, so it follows the current UI culture.
    /// </summary>
    public string DisplayName => displayNameDelegate();

    public override string ToString() => Name;
}
