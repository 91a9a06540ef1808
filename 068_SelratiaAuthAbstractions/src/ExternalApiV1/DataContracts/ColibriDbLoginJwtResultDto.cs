/*
 * Immutable login result that carries a JWT string instead of a principal; the success flag, error
 * text and token are stored as given, unchecked.
 */
namespace Selratia.Auth.Abstractions.ExternalApiV1.DataContracts
{
    public class ColibriDbLoginJwtResultDto
    {
        public ColibriDbLoginJwtResultDto(bool success, string errorMessage, string jwtToken)
        {
            Success = success;
            ErrorMessage = errorMessage;
            JwtToken = jwtToken;
        }

        public bool Success { get; }
        public string ErrorMessage { get; }
        public string JwtToken { get; }
    }
}
