/*
 * Declares a labeled execution context with the label "ColorQualityViewSwitch". IsViewSwitch asks
 * the base class's check for that label.
 */
using Selratia.Framework.ExecutionContext;

namespace Selratia.Domain.ExecutionContexts;

public class ColorQualityViewSwitchContext : LabeledExecutionContext
{
    private const string SwitchLabel = "ColorQualityViewSwitch";

    protected override string Label { get => SwitchLabel; }

    public static bool IsViewSwitch { get => IsExecutionContextLabeled(SwitchLabel); }
}
