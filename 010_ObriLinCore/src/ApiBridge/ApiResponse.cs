using System.IO;

namespace ObriLin.Core.ApiBridge
{
    /// <summary>
    /// The answer of the API server to one call: the body and its media type.
    /// </summary>
    public class ApiResponse
    {
        public ApiResponse(Stream responseStream, string mediaType)
        {
            ResponseStream = responseStream;
            MediaType = mediaType;
        }

        public Stream ResponseStream { get; }

        public string MediaType { get; }
    }
}
