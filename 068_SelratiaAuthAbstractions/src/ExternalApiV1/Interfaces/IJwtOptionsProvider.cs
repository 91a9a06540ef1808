/*
 * Both methods look up JWT settings by platform id and a forceLoad flag. The verification result
 * has the shape JwtOptionsDto.GenerateVerificationOptionsDto builds. The default token, new
 * CancellationToken(), equals default.
 */
using System.Threading;
using System.Threading.Tasks;
using Selratia.Auth.Abstractions.ExternalApiV1.DataContracts;

namespace Selratia.Auth.Abstractions.ExternalApiV1.Interfaces
{
    public interface IJwtOptionsProvider
    {
        Task<JwtOptionsDto> GetJwtOptionsAsync(string platform, bool forceLoad, CancellationToken ct = new CancellationToken());
        Task<JwtVerificationOptionsDto> GetJwtVerificationOptionsDtoAsync(string platform, bool forceLoad, CancellationToken ct = new CancellationToken());
    }
}
