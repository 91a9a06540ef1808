using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Specify.Infrastructure.Persistence.Entities;

namespace Selratia.Domain.DbEntities.SampleAggregate;

/// <summary>
/// One tolerance band at a tone level: the outer Lower/Upper bounds and the inner
/// LowerInner/UpperInner bounds.
/// </summary>
public class ToneSpreadBreakdownLimit : ModelBase, ICustomBreakdownLimit
{
    private double breakdownlevel;
    /// <summary>
    /// The short aliases are persisted names. Renaming them breaks stored data, and all four limit
    /// types share the same set.
    /// </summary>
    [ModelProperty(PropertyAlias = "BL")]
    public double Breakdownlevel
    {
        get { return breakdownlevel; }
        set { SetValue(ref breakdownlevel, value, nameof(Breakdownlevel)); }
    }

    private double lower;
    [ModelProperty(PropertyAlias = "L")]
    public double Lower
    {
        get { return lower; }
        set { SetValue(ref lower, value, nameof(Lower)); }
    }

    private double upper;
    [ModelProperty(PropertyAlias = "U")]
    public double Upper
    {
        get { return upper; }
        set { SetValue(ref upper, value, nameof(Upper)); }
    }

    private double lowerInner;
    [ModelProperty(PropertyAlias = "LI")]
    public double LowerInner
    {
        get { return lowerInner; }
        set { SetValue(ref lowerInner, value, nameof(LowerInner)); }
    }

    private double upperInner;
    [ModelProperty(PropertyAlias = "UI")]
    public double UpperInner
    {
        get { return upperInner; }
        set { SetValue(ref upperInner, value, nameof(UpperInner)); }
    }
}
