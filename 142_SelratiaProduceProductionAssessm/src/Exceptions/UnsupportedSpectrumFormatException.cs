namespace Selratia.Produce.ProductionAssessment.Domain.Exceptions
{
    public class UnsupportedSpectrumFormatException : DomainException
    {
        public UnsupportedSpectrumFormatException() { }

        /// <summary>
        /// Thrown when the number of spectrum values in the request does not match the expected format.
        /// </summary>
        /// <param name="valuesCount">The number of spectrum values provided in the request.</param>
        public UnsupportedSpectrumFormatException(int valuesCount)
            : base($"Unsupported spectrum format for {valuesCount} values")
        {
            // The count goes into Details as a decimal string; for example, 31 values gives "31".
            Details.Add("unsupported_spectrum_format", valuesCount.ToString());
        }

        public UnsupportedSpectrumFormatException(string message) : base(message) {  }

        public override string ErrorCode => ErrorMetadata.UnsupportedSpectrumFormat.Code;

        public override string Title => ErrorMetadata.UnsupportedSpectrumFormat.Title;
    }
}
