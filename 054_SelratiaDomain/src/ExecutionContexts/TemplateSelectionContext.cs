using Selratia.Framework.ExecutionContext;

namespace Selratia.Domain.ExecutionContexts;

/// <summary>
/// Used to identify a standard/product calculation evaluating formula compatibility during template selection.
/// </summary>
public class TemplateSelectionContext : LabeledExecutionContext
{
    /// <summary>
    /// IsActive is true only while this label is set, so compatibility checks can act differently
    /// during template selection.
    /// </summary>
    private const string TemplateSelectionLabel = "TemplateSelection";
    protected override string Label => TemplateSelectionLabel;

    public static bool IsActive => IsExecutionContextLabeled(TemplateSelectionLabel);
}
