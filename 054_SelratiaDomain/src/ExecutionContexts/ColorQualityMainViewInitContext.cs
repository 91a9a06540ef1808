/*
 * Declares a labeled execution context with the label "ColorQualityMainViewInit". IsActive queries
 * the base check for that label.
 */
using Selratia.Framework.ExecutionContext;

namespace Selratia.Domain.ExecutionContexts;

public class ColorQualityMainViewInitContext : LabeledExecutionContext
{
    private const string MyLabel = "ColorQualityMainViewInit";

    protected override string Label { get => MyLabel; }

    public static bool IsActive { get => IsExecutionContextLabeled(MyLabel); }
}
