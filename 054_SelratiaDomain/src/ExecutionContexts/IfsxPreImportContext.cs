/*
 * Declares a labeled execution context with the label "IfsxPreImport". IsPreImport reports whether
 * the base class's check finds that label.
 */
using Selratia.Framework.ExecutionContext;

namespace Selratia.Domain.ExecutionContexts;

public class IfsxPreImportContext : LabeledExecutionContext
{
    private const string PrivateLabel = "IfsxPreImport";

    protected override string Label { get => PrivateLabel; }

    public static bool IsPreImport { get => IsExecutionContextLabeled(PrivateLabel); }
}
