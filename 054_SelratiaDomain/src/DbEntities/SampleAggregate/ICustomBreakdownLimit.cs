/*
 * Mutable breakdown level with Lower/Upper and LowerInner/UpperInner double bounds.
 */
namespace Selratia.Domain.DbEntities.SampleAggregate;

public interface ICustomBreakdownLimit
{
    double Breakdownlevel { get; set; }

    double Lower { get; set; }

    double Upper { get; set; }

    double LowerInner { get; set; }

    double UpperInner { get; set; }
}
