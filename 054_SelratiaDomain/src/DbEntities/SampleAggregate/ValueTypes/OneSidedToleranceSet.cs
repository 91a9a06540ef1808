/*
 * Pairs an upper outer bound with an upper inner bound, both fixed at construction.
 */
namespace Selratia.Domain.DbEntities.SampleAggregate.ValueTypes;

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
