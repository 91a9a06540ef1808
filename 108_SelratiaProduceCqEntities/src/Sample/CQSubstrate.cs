/*
 * Substrate sample that adds an optional technology and substrate factor to CQAbstractSample.
 */
using Selratia.Produce.Cq.Entities.Sample.Enums;

namespace Selratia.Produce.Cq.Entities.Sample;

public class CQSubstrate : CQAbstractSample
{
    public CQSAMPLE_TECHNOLOGYEnum? Technology { get; set; }

    public double? SubstrateFactor { get; set; }
}
