using Selratia.Framework.ExecutionContext;

namespace Selratia.Domain.ExecutionContexts;

/// <summary>
/// Active only for an explicit standard save of a quality-control job (ChangeJob tab).
/// Not used for starting a new job (Qc Array, New Job, clear bound job). Not used for
/// recipe add/change by incoming color or other quality-control maintenance paths.
/// </summary>
public class QcJobUiSaveContext : LabeledExecutionContext
{
    /// <summary>
    /// The label text differs from the class and constant names; IsActive and Label must keep using
    /// this one constant to stay in step.
    /// </summary>
    private const string QcJobUiSaveContextLabel = "QcJobUiSave";
    protected override string Label => QcJobUiSaveContextLabel;

    public static bool IsActive => IsExecutionContextLabeled(QcJobUiSaveContextLabel);
}
