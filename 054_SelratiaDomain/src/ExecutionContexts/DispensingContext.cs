/*
 * Declares a labeled execution context with the label "Dispensing". IsActive asks the base class's
 * labeled-context check for that label.
 */
using Selratia.Framework.ExecutionContext;

namespace Selratia.Domain.ExecutionContexts;

public class DispensingContext : LabeledExecutionContext
{
    private const string DispensingLabel = "Dispensing";

    protected override string Label { get => DispensingLabel; }

    public static bool IsActive { get => IsExecutionContextLabeled(DispensingLabel); }
}
