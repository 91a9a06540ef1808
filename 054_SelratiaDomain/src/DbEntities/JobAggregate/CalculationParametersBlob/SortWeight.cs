/*
 * Stores the sort mode and seven double weights for ranking recipes as persisted model properties.
 * Every setter passes its value to SetValuePersistent instead of writing the field directly, and
 * each ModelProperty alias is the short key for that value. The Get methods return the same values
 * as the properties, so code that holds only IReadOnlySortWeight can read the weights without
 * reaching the setters.
 */
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Constants;

namespace Selratia.Domain.DbEntities.JobAggregate.CalculationParametersBlob;

/// <summary>
/// Mode and weights that rank the calculated recipes: colour difference, contrast, the three
/// metamerism indices, cost and the expert system rating.
/// </summary>
public class SortWeight : ModelBase, IReadOnlySortWeight
{
    /// <summary>
    /// Mode is an enum, unlike the weights below, which are all doubles. Nothing in this class
    /// checks a weight's sign or range, so any double, including zero or a negative value, is kept
    /// exactly as set.
    /// </summary>
    [ModelProperty(PropertyAlias = "Mo")]
    public SORT_WEIGHT_MODE Mode { get => mode; set => SetValuePersistent(ref mode, value); }

    [ModelProperty(PropertyAlias = "DeE")]
    public double DeltaE { get => deltaE; set => SetValuePersistent(ref deltaE, value); }

    [ModelProperty(PropertyAlias = "Co")]
    public double Contrast { get => contrast; set => SetValuePersistent(ref contrast, value); }

    [ModelProperty(PropertyAlias = "MeIn1")]
    public double MetamerismIndex1 { get => metamerismIndex1; set => SetValuePersistent(ref metamerismIndex1, value); }

    [ModelProperty(PropertyAlias = "MeIn2")]
    public double MetamerismIndex2 { get => metamerismIndex2; set => SetValuePersistent(ref metamerismIndex2, value); }

    [ModelProperty(PropertyAlias = "MeIn3")]
    public double MetamerismIndex3 { get => metamerismIndex3; set => SetValuePersistent(ref metamerismIndex3, value); }

    [ModelProperty(PropertyAlias = "Cs")]
    public double Cost { get => cost; set => SetValuePersistent(ref cost, value); }

    [ModelProperty(PropertyAlias = "ExSy")]
    public double ExpertSystem { get => expertSystem; set => SetValuePersistent(ref expertSystem, value); }

    /// <summary>
    /// The backing fields start at the type defaults, mode 0 and weights 0.0, until a setter
    /// assigns them.
    /// </summary>
    private SORT_WEIGHT_MODE mode;
    private double deltaE;
    private double contrast;
    private double metamerismIndex1;
    private double metamerismIndex2;
    private double metamerismIndex3;
    private double cost;
    private double expertSystem;

    /// <summary>
    /// These are pass-throughs to the properties, so they return whatever the setters last stored
    /// and never read the fields separately.
    /// </summary>
    public SORT_WEIGHT_MODE GetMode() => Mode;
    public double GetDeltaE() => DeltaE;
    public double GetContrast() => Contrast;
    public double GetMetamerismIndex1() => MetamerismIndex1;
    public double GetMetamerismIndex2() => MetamerismIndex2;
    public double GetMetamerismIndex3() => MetamerismIndex3;
    public double GetCost() => Cost;
    public double GetExpertSystem() => ExpertSystem;
}
