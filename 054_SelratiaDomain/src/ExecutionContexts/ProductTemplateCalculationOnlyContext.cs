using Selratia.Framework.ExecutionContext;

namespace Selratia.Domain.ExecutionContexts;

/// <summary>
/// Used to isolate the product template calculation use case.
/// </summary>
public class ProductTemplateCalculationOnlyContext : LabeledExecutionContext
{
    /// <summary>
    /// Label strings are compared by value, so two contexts sharing this text would report each
    /// other as active.
    /// </summary>
    private const string ProductTemplateCalculationOnlyLabel = "ProductTemplateCalculationOnly";
    protected override string Label => ProductTemplateCalculationOnlyLabel;

    public static bool IsActive => IsExecutionContextLabeled(ProductTemplateCalculationOnlyLabel);
}
