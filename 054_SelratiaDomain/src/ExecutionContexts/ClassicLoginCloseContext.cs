/*
 * Declares a labeled execution context whose label is the string "ClassicLoginCloseLabel".
 * IsClassicLoginClose reports whether the base class's check finds that label.
 */
using Selratia.Framework.ExecutionContext;

namespace Selratia.Domain.ExecutionContexts;

public class ClassicLoginCloseContext : LabeledExecutionContext
{
    private const string ClassicLoginCloseLabel = nameof(ClassicLoginCloseLabel);

    protected override string Label { get => ClassicLoginCloseLabel; }

    public static bool IsClassicLoginClose { get => IsExecutionContextLabeled(ClassicLoginCloseLabel); }
}
