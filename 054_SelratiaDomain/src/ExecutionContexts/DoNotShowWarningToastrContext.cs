/*
 * Declares a labeled execution context with the label "HideWarnings". HideWarnings reports whether
 * the base class's check finds that label.
 */
using Selratia.Framework.ExecutionContext;

namespace Selratia.Domain.ExecutionContexts;

public class DoNotShowWarningToastrContext : LabeledExecutionContext
{
    private const string HideWarningsLabel = "HideWarnings";

    protected override string Label { get => HideWarningsLabel; }

    public static bool HideWarnings { get => IsExecutionContextLabeled(HideWarningsLabel); }
}
