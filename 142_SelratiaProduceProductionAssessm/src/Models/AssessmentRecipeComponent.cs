/*
 * Describes one recipe component by SKU, amount, name, colour preview and optional sequence.
 * Values are stored as given, with no range check on amount.
 */
using Selratia.Produce.ProductionAssessment.Domain.Interfaces;

namespace Selratia.Produce.ProductionAssessment.Domain.Models;

public class AssessmentRecipeComponent : IAssessmentRecipeComponent
{
    /// <summary>
    /// The constructor takes name last, after sequence, in a different order from the property
    /// declarations.
    /// </summary>
    public AssessmentRecipeComponent(string sku, double amount, IAssessmentColorPreview colorPreview, int? sequence,
        string name)
    {
        Sku = sku;
        Amount = amount;
        ColorPreview = colorPreview;
        Sequence = sequence;
        Name = name;
    }

    public string Sku { get; }
    public double Amount { get; }
    public string Name { get; }
    public IAssessmentColorPreview ColorPreview { get; }
    public int? Sequence { get; }
}
