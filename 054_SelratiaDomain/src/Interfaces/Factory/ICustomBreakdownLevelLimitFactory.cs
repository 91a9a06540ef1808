/*
 * Declares a factory returning the ICustomBreakdownLimit interface, either empty or built from a
 * breakdown level and four limit values.
 */
using Selratia.Domain.DbEntities.SampleAggregate;

namespace Selratia.Domain.Interfaces.Factory
{
    public interface ICustomBreakdownLevelLimitFactory
    {
        ICustomBreakdownLimit CreateEmpty();
        ICustomBreakdownLimit Create(double breakDownLevel, double lower, double lowerInner, double upperInner,
            double upper);
    }
}
