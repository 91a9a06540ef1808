/*
 * Declares a labeled execution context with the label "ClassicRepositoryLoadSampleForNavigation".
 * IsActive asks the base class's labeled-context check for that label.
 */
using Selratia.Framework.ExecutionContext;

namespace Selratia.Domain.ExecutionContexts;

public class ClassicRepositoryLoadSampleForNavigationContext : LabeledExecutionContext
{
    private const string MyLabel = "ClassicRepositoryLoadSampleForNavigation";

    protected override string Label { get => MyLabel; }

    public static bool IsActive { get => IsExecutionContextLabeled(MyLabel); }
}
