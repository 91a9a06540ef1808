/*
 * Serves IHasStandardSpectra from a list given at construction and throws ArgumentNullException
 * for null. GetStandardSpectra returns that same instance, so callers share its changes.
 */
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Interfaces.Services.Spectro;

namespace Selratia.Domain.Tuples
{
	public class HasStandardSpectra(IList<OverwhiteSpectrum> standardSpectra) : IHasStandardSpectra
	{
		private readonly IList<OverwhiteSpectrum> standardSpectra =
			standardSpectra ?? throw new ArgumentNullException(nameof(standardSpectra));

		public IList<OverwhiteSpectrum> GetStandardSpectra()
		{
			return standardSpectra;
		}
	}
}
