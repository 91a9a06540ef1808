using Selratia.Framework.ExecutionContext;

namespace Selratia.Domain.ExecutionContexts;

/// <summary>
/// Used to track the creation of qc job sample report.
/// </summary>
public class QcJobSampleReportContext : LabeledExecutionContext
{
    /// <summary>
    /// Set while a quality-control job sample report is being created; IsQcJobSampleReport reads
    /// the same label string.
    /// </summary>
    private const string QcJobSampleReportContextLabel = "QcJobSampleReportContextLabel";
    protected override string Label => QcJobSampleReportContextLabel;

    public static bool IsQcJobSampleReport => IsExecutionContextLabeled(QcJobSampleReportContextLabel);
}
