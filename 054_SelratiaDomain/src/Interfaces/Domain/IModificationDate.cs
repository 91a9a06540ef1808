/*
 * Entity that updates its modification date through a claims principal provider.
 */
using Selratia.Domain.Interfaces.Biz.AppState;

namespace Selratia.Domain.Interfaces.Domain;

public interface IModificationDate
{
   void UpdateModificationDate(IColibriClaimsPrincipalProvider colibriClaimsPrincipalProvider);
}
