/*
 * Immutable pair of a limit threshold and a common threshold; ToString prints them in braces, like
 * {2.5; 10}.
 */
namespace Selratia.Domain.Computation
{
	public class LimitBorderItem
	{
		public double LimitThreshold { get; }

		public double CommonThreshold { get; }

		public LimitBorderItem(double limitThreshold, double commonThreshold)
		{
			LimitThreshold = limitThreshold;
			CommonThreshold = commonThreshold;
		}

		public override string ToString()
		{
			return $"{{{LimitThreshold}; {CommonThreshold}}}";
		}
	}
}
