/*
 * Labeled execution context whose static UseOnlyColormatchTemplate reports, through the base
 * class, whether this label is set; one constant feeds both checks.
 */
using Selratia.Framework.ExecutionContext;

namespace Selratia.Domain.ExecutionContexts;

public class OnlyColormatchTemplateContext : LabeledExecutionContext
{
    private const string OnlyColormatchTemplateLabel = "OnlyColormatchTemplateLabel";
    protected override string Label => OnlyColormatchTemplateLabel;

    public static bool UseOnlyColormatchTemplate => IsExecutionContextLabeled(OnlyColormatchTemplateLabel);
}
