/*
 * Signals missing spectral data for a library element. The message is handed to DomainException,
 * and the code and title come from the LibraryElementSpectralDataMissing metadata entry.
 */
namespace Selratia.Produce.ProductionAssessment.Domain.Exceptions
{
    public class LibraryElementSpectralDataMissingException : DomainException
    {
        public LibraryElementSpectralDataMissingException() { }

        public LibraryElementSpectralDataMissingException(string message) : base(message) { }

        public override string ErrorCode => ErrorMetadata.LibraryElementSpectralDataMissing.Code;
        
        public override string Title => ErrorMetadata.LibraryElementSpectralDataMissing.Title;
    }
}
