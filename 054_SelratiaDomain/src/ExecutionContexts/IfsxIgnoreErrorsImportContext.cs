/*
 * Declares a labeled execution context with the label "IfsxIgnoreErrorsImport". IgnoreErrors
 * reports whether the base class's check finds that label.
 */
using Selratia.Framework.ExecutionContext;

namespace Selratia.Domain.ExecutionContexts;

public class IfsxIgnoreErrorsImportContext : LabeledExecutionContext
{
    private const string PrivateLabel = "IfsxIgnoreErrorsImport";

    protected override string Label { get => PrivateLabel; }

    public static bool IgnoreErrors { get => IsExecutionContextLabeled(PrivateLabel); }
}
