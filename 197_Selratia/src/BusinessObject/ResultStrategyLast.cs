/*
 * Rates a result by the active sequence with the highest Sequence number, counting every active
 * sequence along the way, and returns UNDEFINED when none is active.
 */
using Selratia.Biz.Interfaces;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.JobAggregate.QcJobBlob;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Localization.Abstractions;

namespace Selratia.BusinessObject
{
	public class ResultStrategyLast : IResultStrategy
	{
		public string Name => Literals.Instance.GetLiteral("ResultStrategyLast");

		public int Code => 0;

		public IPassed Rate(ISlot slot, IResult result, ILimit limit, IReadOnlyQcJobBlob optionalQcJobBlob, out int numberOfActiveSamples)
		{
			IPassed returnValue = Passed.UNDEFINED;
			// Any sequence numbered 0 or above replaces this start value. Because the comparison
			// is strict, the first sequence met wins a tie.
			int maxSequenceOfActiveSamples = -1;
			var enumerator = result.GetResultSequenceEnum();
			IResultSequence resultSequenceWithMaxSequenceOfActiveSamples = null;

			numberOfActiveSamples = 0;

			while (enumerator.MoveNext())
			{
				IResultSequence resultSequence = enumerator.Current;
				if (resultSequence.IsActive)
				{
					numberOfActiveSamples++;

					if (resultSequence.Sequence > maxSequenceOfActiveSamples)
					{
						maxSequenceOfActiveSamples = resultSequence.Sequence;
						resultSequenceWithMaxSequenceOfActiveSamples = resultSequence;
					}
				}
			}

			if (resultSequenceWithMaxSequenceOfActiveSamples == null)
			{
				return returnValue;
			}

			IPassed passed = resultSequenceWithMaxSequenceOfActiveSamples.GetPassed(limit, slot);

			// The chosen sequence's pass state is combined with the UNDEFINED start value through
			// Passed.Max.
			returnValue = Passed.Max(returnValue, passed);

			return returnValue;
		}

		override public string ToString()
		{
			return this.Name;
		}
	}
}
