/*
 * A sample with an optional breakdown level and an optional linked full-tone sample Oid.
 */
using Selratia.Produce.Cq.Entities.Sample.Enums;

namespace Selratia.Produce.Cq.Entities.Sample;

public class CQBreakdown : CQAbstractSample
{
    public double? BreakdownLevel { get; set; }

    public Guid? FulltoneSampleOid { get; set; }
}
