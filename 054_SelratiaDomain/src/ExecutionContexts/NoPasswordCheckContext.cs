/*
 * Labeled execution context whose static IsNoPasswordCheck reports, through the base class,
 * whether this label is currently set.
 */
using Selratia.Framework.ExecutionContext;

namespace Selratia.Domain.ExecutionContexts;

public class NoPasswordCheckContext : LabeledExecutionContext
{
    private const string NoPasswordCheckContextLabel = "NoPasswordCheckContext";
    protected override string Label => NoPasswordCheckContextLabel;
    
    public static bool IsNoPasswordCheck => IsExecutionContextLabeled(NoPasswordCheckContextLabel);
}
