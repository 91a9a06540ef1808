/*
 * Labeled execution context for tinting correction; IsActive asks the base class whether this
 * label is currently set.
 */
using Selratia.Framework.ExecutionContext;

namespace Selratia.Domain.ExecutionContexts;

public class TintingCorrectionContext : LabeledExecutionContext
{
    private const string DispensingLabel = "TintingCorrection";
    protected override string Label => DispensingLabel;

    public static bool IsActive => IsExecutionContextLabeled(DispensingLabel);
}
