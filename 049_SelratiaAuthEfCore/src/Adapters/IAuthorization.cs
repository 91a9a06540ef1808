/*
 * Contract for turning a user name with a plain or an already encoded password into a claims-based
 * authority; the facade returns null when no user matches.
 */
using System.Threading;
using System.Threading.Tasks;
using Selratia.Auth.Abstractions.ExternalApiV1.DataContracts;
using Selratia.Auth.Abstractions.InternalApiV1.Interfaces;

namespace Selratia.Auth.EfCore.Adapters;

public interface IAuthorization
{
    Task<IColibriAuthorityDto> AuthorizeAsync(ColibriDbCredentialDto colibriDbCredentialDto, CancellationToken cancellationToken = default);
    Task<IColibriAuthorityDto> AuthorizeAsync(ColibriDbCredentialEncryptedPwDto colibriDbCredentialEncryptedPwDto, CancellationToken cancellationToken = default);
}
