/*
 * Bundles a recipe with its customer delta E, metamerism index, addition amount, ingredient list
 * and warnings, together with the three weights used to rank it. The weights are kept private and
 * only show up through WeightedPenalty.
 */
using Selratia.DORRORO.Colibri.Domain.Constants;
using Selratia.Domain.DbEntities.JobAggregate;

namespace Selratia.DORRORO.Colibri.Domain.Tuples;

public class RecipeWithPenaltyAndInfo
{
    private readonly double deltaEWeighting;
    private readonly double metamerismWeighting;
    private readonly double additionWeighting;

    public RecipeWithPenaltyAndInfo(double deltaEWeighting, double metamerismWeighting, double additionWeighting, Recipe recipe, double deltaECustomer, double metamerismIndex, double additionAmount, string ingredientNameList, IReadOnlyCollection<Warning> warnings)
    {
        this.deltaEWeighting = deltaEWeighting;
        this.metamerismWeighting = metamerismWeighting;
        this.additionWeighting = additionWeighting;
        Recipe = recipe;
        DeltaECustomer = deltaECustomer;
        MetamerismIndex = metamerismIndex;
        AdditionAmount = additionAmount;
        IngredientNameList = ingredientNameList;
        Warnings = warnings;
    }

    public Recipe Recipe { get; }
    public double DeltaECustomer { get; }
    public double MetamerismIndex { get; }
    public double AdditionAmount { get; }
    public string IngredientNameList { get; }
    public IReadOnlyCollection<Warning> Warnings { get; }
    
    /// <summary>
    /// Recomputed on every read as a weighted sum. Example: delta E 1.2 × 2 + MI 0.5 × 1 + addition
    /// 10 × 0.1 gives 2.4 + 0.5 + 1.0 = 3.9.
    /// </summary>
    public double WeightedPenalty => DeltaECustomer * deltaEWeighting
                                   + MetamerismIndex * metamerismWeighting
                                   + AdditionAmount * additionWeighting;

    public override string ToString()
    {
        // Leaves out the weights and the weighted penalty.
        return $"{IngredientNameList}, DeltaE(custom): {DeltaECustomer}, MI: {MetamerismIndex}, Addition: {AdditionAmount}";
    }
}
