namespace Selratia.Domain.Constants
{
    /// <summary>
    ///     Constants for the API key.
    /// </summary>
    public static class ApiKey
    {
        /// <summary>
        ///     Name of the API key in HTTP headers and URL query strings: "apiKey".
        /// </summary>
        public const string Name = "apiKey";
    }
}
