/*
 * Declares a labeled execution context with the label "LoadSaveHandlerDisabled".
 * IsLoadSaveHandlingDisabled reports whether the base class's labeled-context check currently
 * finds that label.
 */
using Selratia.Framework.ExecutionContext;

namespace Selratia.Domain.ExecutionContexts;

public class LoadSaveHandlersDisabledContext : LabeledExecutionContext
{
    private const string LoadSaveHandlerDisabledLabel = "LoadSaveHandlerDisabled";

    protected override string Label { get => LoadSaveHandlerDisabledLabel; }

    public static bool IsLoadSaveHandlingDisabled { get => IsExecutionContextLabeled(LoadSaveHandlerDisabledLabel); }
}
