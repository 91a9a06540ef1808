/*
 * Declares a labeled execution context with the label "DependentStandardCreation". IsActive asks
 * the base class's check for that label.
 */
using Selratia.Framework.ExecutionContext;

namespace Selratia.Domain.ExecutionContexts;

public class DependentStandardCreationContext : LabeledExecutionContext
{
    private const string MyLabel = "DependentStandardCreation";

    protected override string Label { get => MyLabel; }

    public static bool IsActive { get => IsExecutionContextLabeled(MyLabel); }
}
