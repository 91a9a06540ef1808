/*
 * Holds one named limit value with upper and lower bounds and a pass state. Calculate takes a
 * slot, a Sample_LimitsRow and a colour difference, and ToString has an overload that takes a
 * multi-angle sequence.
 */
using Selratia.Domain.Interfaces.Biz;

namespace Selratia.Biz.Interfaces
{
	/// <summary>
	/// Summary description for IAttribute .
	/// </summary>
	public interface ILimitAttribute
	{
		string LimitName { get; }

		double Value { get; set; }

		double UpperLimitValue { get; }

		double LowerLimitValue { get; }

		IPassed Passed { get; }

		void Calculate(ISlot slot, Datasets.SampleDS.Sample_LimitsRow limitsRow, IColorDifferenceLegacy colorDifference);
		string ToString(string formatString);
		string ToString(string formatString, int multiAngleSequence);
        void AdjustInnerLimitsToOuterAccordingToBorderPercentage(Datasets.SampleDS.Sample_LimitsRow limitsRow);
	}
}
