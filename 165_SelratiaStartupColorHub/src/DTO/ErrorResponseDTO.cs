/*
 * Holds an error response as a numeric code, an optional type label and a message, all set through
 * the constructor and left mutable afterwards.
 */
using System.Collections.Frozen;
using System.Security.AccessControl;
using System.Security.Cryptography.X509Certificates;

namespace Selratia.Startup.ColorHub.DTO
{
    public class ErrorResponseDTO
    {
        public ErrorResponseDTO(int responseCode, string type, string message)
        {
            ResponseCode = responseCode;
            Type = type;
            Message = message;
        }

        public int ResponseCode { get; set; }
        
        public string? Type { get; set; }
        
        public string Message { get; set; }
    }
}
