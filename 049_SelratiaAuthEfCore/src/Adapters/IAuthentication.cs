/*
 * Contract for turning a user name with a plain or an already encoded password into an identity;
 * the facade returns null when no user matches.
 */
using System.Threading;
using System.Threading.Tasks;
using Selratia.Auth.Abstractions.ExternalApiV1.DataContracts;
using Selratia.Auth.Abstractions.InternalApiV1.Interfaces;

namespace Selratia.Auth.EfCore.Adapters;

public interface IAuthentication
{
    Task<IColibriIdentityDto> AuthenticateAsync(ColibriDbCredentialDto colibriDbCredentialDto, CancellationToken cancellationToken = default);
    Task<IColibriIdentityDto> AuthenticateAsync(ColibriDbCredentialEncryptedPwDto colibriDbCredentialEncryptedPwDto, CancellationToken cancellationToken = default);
}
