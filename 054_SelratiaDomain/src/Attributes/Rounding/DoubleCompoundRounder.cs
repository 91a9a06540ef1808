/*
 * Rounds doubles to a number of decimals with midpoints away from zero, so 2.5 at 0 decimals gives
 * 3 and -2.5 gives -3. The compound rounder returns null or NaN values unchanged and otherwise
 * builds a new compound keeping index, result and color.
 */
using System;
using Selratia.Domain.Attributes.Clusters;

namespace Selratia.Domain.Attributes.Rounding
{
    public class DoubleCompoundRounder : IRound<AttrResultCompoundDouble>
	{
		public AttrResultCompoundDouble Round(AttrResultCompoundDouble value, int decimals)
		{
			if (value == null || double.IsNaN(value.Value))
			{
				return value;
			}
			return new AttrResultCompoundDouble(Math.Round(value.Value, decimals, MidpointRounding.AwayFromZero), value.Index, value.Result, value.Color);
		}
	}

	public class DoubleRounder : IRound<double>
    {
        public double Round(double value, int decimals)
        {
            return Math.Round(value, decimals, MidpointRounding.AwayFromZero);
        }
    }
}
