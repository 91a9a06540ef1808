/*
 * Sorts limit values ascending and pairs each, by position, with a common threshold spread evenly
 * from CommonMin to CommonMax. The indexer builds each LimitBorderItem on demand, and the nested
 * enumerator walks steps 0 to NumSteps-1 through that indexer, so every read creates a new item.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Selratia.Domain.Computation
{
	public class LimitBorderRange : IEnumerable<LimitBorderItem>
	{
		private class Enumerator : IEnumerator<LimitBorderItem>, IEnumerator, IDisposable
		{
			private const int Init = -1;

			private readonly LimitBorderRange? limitBorderRange;

			private int step = -1;

			public LimitBorderItem Current => limitBorderRange[step];

			object IEnumerator.Current => Current;

			public Enumerator(LimitBorderRange limitBorderRange)
			{
				this.limitBorderRange = limitBorderRange;
			}

			public void Dispose()
			{
			}

			public bool MoveNext()
			{
				// Step starts at -1, so incrementing before the check puts the first call on step
				// 0.
				step++;
				return step < limitBorderRange!.NumSteps;
			}

			public void Reset()
			{
				step = -1;
			}
		}

		public double[] LimitValuesOrdered { get; }

		public double CommonMin { get; }

		public double CommonMax { get; }

		public double LimitMin { get; }

		public double LimitMax { get; }

		public int NumSteps { get; }

		public LimitBorderItem this[int step]
		{
			get
			{
				double item = LimitValuesOrdered[step];
				double num;
				// With a single limit value the divisor would be zero, so that step gets 0.0.
				// Example: 3 steps with min 10 and max 20 give 10, 15 and 20.
				switch (NumSteps - 1)
				{
					case 0:
						num = 0.0;
						break;
					default:
						num = CommonMin + (double)step * (CommonMax - CommonMin) / (double)(NumSteps - 1);
						break;
				}
				double commonThreshold = num;
				return new LimitBorderItem(item, commonThreshold);
			}
		}

		public LimitBorderRange(IEnumerable<double> limitValues, double commonMin, double commonMax)
		{
			LimitValuesOrdered = limitValues.OrderBy((double i) => i).ToArray();
			NumSteps = LimitValuesOrdered.Length;
			// An empty sequence throws here; duplicate values are kept, and each one gets its own
			// step.
			if (NumSteps < 1)
			{
				throw new ArgumentException("Invalid input - not enough limit values!");
			}
			LimitMin = LimitValuesOrdered.First();
			LimitMax = LimitValuesOrdered.Last();
			CommonMin = commonMin;
			CommonMax = commonMax;
		}

		public IEnumerator<LimitBorderItem> GetEnumerator()
		{
			return new Enumerator(this);
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		public override string ToString()
		{
			return $"{{{NumSteps}: {LimitMin}; {LimitMax}; {CommonMin}; {CommonMax}}}";
		}
	}
}
