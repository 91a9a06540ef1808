/*
 * Holds an upper outer and an upper inner limit, each wrapping an optional double, both set once
 * in the constructor.
 */
using Selratia.Specify.Infrastructure.Persistence.Entities.ValueTypes;

namespace Selratia.Specify.Infrastructure.Persistence.Entities.ValueTypes;

public class OneSidedToleranceSet
{
    public OneSidedToleranceSet(UpperOuter upperOuter, UpperInner upperInner)
    {
        UpperOuter = upperOuter;
        UpperInner = upperInner;
    }

    public UpperOuter UpperOuter { get; }
    public UpperInner UpperInner { get; }
}
