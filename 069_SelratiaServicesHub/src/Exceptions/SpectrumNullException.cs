namespace Selratia.Services.Hub.Exceptions
{
    /// <summary>
    /// Spectrum Nul LException.
    /// </summary>
    public class SpectrumNulLException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SpectrumNulLException"/> class.
        /// </summary>
        public SpectrumNulLException()
            : base("Spectrum was null.")
        {
        }
    }
}
