/*
 * Declares a labeled execution context with the label "DataSaving". IsSaving queries the base
 * check for that label.
 */
using Selratia.Framework.ExecutionContext;

namespace Selratia.Domain.ExecutionContexts;

public class DataSavingContext : LabeledExecutionContext
{
    private const string SavingLabel = "DataSaving";

    protected override string Label { get => SavingLabel; }

    public static bool IsSaving { get => IsExecutionContextLabeled(SavingLabel); }
}
