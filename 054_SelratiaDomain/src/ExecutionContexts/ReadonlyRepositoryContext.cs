/*
 * Labeled execution context whose static IsReadonlyRepository reports, through the base class,
 * whether this label is currently set.
 */
using Selratia.Framework.ExecutionContext;

namespace Selratia.Domain.ExecutionContexts;

public class ReadonlyRepositoryContext : LabeledExecutionContext
{
    private const string ReadonlyRepositoryLabel = "ReadonlyRepositoryLabel";
    protected override string Label => ReadonlyRepositoryLabel;
    
    public static bool IsReadonlyRepository => IsExecutionContextLabeled(ReadonlyRepositoryLabel);
}
