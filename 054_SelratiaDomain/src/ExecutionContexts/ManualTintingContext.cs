/*
 * Labeled execution context for manual tinting; IsManualTinting asks the base class whether this
 * label is currently set.
 */
using Selratia.Framework.ExecutionContext;

namespace Selratia.Domain.ExecutionContexts;

public class ManualTintingContext : LabeledExecutionContext
{
    private const string LoadingLabel = "ManualTinting";
    protected override string Label => LoadingLabel;
    
    public static bool IsManualTinting => IsExecutionContextLabeled(LoadingLabel);
}
