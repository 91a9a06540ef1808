/*
 * Declares a labeled execution context with the label "GlobalSetting". GlobalSettingsContextActive
 * reports whether the base class's check finds that exact label.
 */
using Selratia.Framework.ExecutionContext;

namespace Selratia.Domain.ExecutionContexts;

public class GlobalSettingsContext : LabeledExecutionContext
{
    private const string GlobalSettingsLabel = "GlobalSetting";

    protected override string Label { get => GlobalSettingsLabel; }

    public static bool GlobalSettingsContextActive { get => IsExecutionContextLabeled(GlobalSettingsLabel); }
}
