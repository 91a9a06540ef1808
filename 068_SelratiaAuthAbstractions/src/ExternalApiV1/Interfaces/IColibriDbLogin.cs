/*
 * Login entry points that take credentials including a platform id. Each returns either a JWT
 * string or a ClaimsPrincipal, wrapped in a result DTO with a success flag and an error message.
 * Overloads pair both result kinds with plain and encrypted-password credentials, giving four
 * methods.
 */
using System.Threading;
using System.Threading.Tasks;
using Selratia.Auth.Abstractions.ExternalApiV1.DataContracts;

namespace Selratia.Auth.Abstractions.ExternalApiV1.Interfaces
{
    public interface IColibriDbLogin
    {
        Task<ColibriDbLoginJwtResultDto> DoColibriLoginAndGetJwtTokenAsync(ColibriDbCredentialDto colibriDbCredentialDto, CancellationToken cancellationToken = default);
        Task<ColibriDbLoginClaimsPrincipalResultDto> DoColibriLoginAndGetClaimsPrincipalAsync(ColibriDbCredentialDto colibriDbCredentialDto, CancellationToken cancellationToken = default);

        /// <summary>
        /// Overloads are chosen by credential type, so passing a bare null literal is ambiguous
        /// without a cast.
        /// </summary>
        Task<ColibriDbLoginJwtResultDto> DoColibriLoginAndGetJwtTokenAsync(ColibriDbCredentialEncryptedPwDto colibriDbCredentialEncryptedPwDto, CancellationToken cancellationToken = default);
        Task<ColibriDbLoginClaimsPrincipalResultDto> DoColibriLoginAndGetClaimsPrincipalAsync(ColibriDbCredentialEncryptedPwDto colibriDbCredentialEncryptedPwDto, CancellationToken cancellationToken = default);
    }
}
