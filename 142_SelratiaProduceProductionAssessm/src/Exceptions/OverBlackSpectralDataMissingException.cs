/*
 * Signals missing over-black spectral data. The message passes to DomainException, and the code
 * and title come from the OverBlackSpectralDataMissing metadata entry.
 */
namespace Selratia.Produce.ProductionAssessment.Domain.Exceptions
{
    public class OverBlackSpectralDataMissingException : DomainException
    {
        public OverBlackSpectralDataMissingException() { }

        public OverBlackSpectralDataMissingException(string message) : base(message) {  }

        public override string ErrorCode => ErrorMetadata.OverBlackSpectralDataMissing.Code;

        public override string Title => ErrorMetadata.OverBlackSpectralDataMissing.Title;
    }
}
