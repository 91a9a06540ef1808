/*
 * Pairs a sample with a unit adjustment factor, both fixed at construction. A null sample throws
 * with the class name as message, and the default factor is 1.
 */
using System;
using Selratia.BusinessObject;

namespace Selratia.Data.Sample;

public class DispenserWorkingSample
{
	public DispenserWorkingSample(SampleBO sampleBo, double unitAdjustmentFactor)
	{
		SampleBo = sampleBo ?? throw new ArgumentNullException(nameof(sampleBo), GetType().Name);
		UnitAdjustmentFactor = unitAdjustmentFactor;
	}

	public static double DefaultUnitAdjustmentFactor => 1;

	public SampleBO SampleBo { get; }

	public double UnitAdjustmentFactor { get; }
}
