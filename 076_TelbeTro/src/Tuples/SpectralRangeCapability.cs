/*
 * Read-only holder for four spectral range values kept as strings, with no parsing or validation.
 */
namespace TelbeTro.Tuples;

public class SpectralRangeCapability(string lowWl, string highWl, string spectralPoints, string interval)
{
	public string LowWl { get; } = lowWl;

	public string HighWl { get; } = highWl;

	public string SpectralPoints { get; } = spectralPoints;

	public string Interval { get; } = interval;
}
