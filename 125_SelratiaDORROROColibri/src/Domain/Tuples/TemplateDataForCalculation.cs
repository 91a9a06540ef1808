/*
 * Groups an optional standard, physical sample and substrate for a calculation. Any of the three
 * may be null.
 */
using Selratia.Domain.DbEntities.SampleAggregate;

namespace Selratia.DORRORO.Colibri.Domain.Tuples;

public class TemplateDataForCalculation
{
    /// <summary>
    /// Note that the parameter order (standard, sample, substrate) differs from the property order.
    /// </summary>
    public TemplateDataForCalculation(Standard? standard, Sample? physicalSample, Substrate? substrate)
    {
        Standard = standard;
        Substrate = substrate;
        PhysicalSample = physicalSample;
    }

    public Standard? Standard { get; }
    public Substrate? Substrate { get; }
    public Sample? PhysicalSample { get; }
}
