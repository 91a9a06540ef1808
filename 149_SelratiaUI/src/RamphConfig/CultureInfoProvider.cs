/*
 * Resolves the culture again on each read, from the claims principal of a service-located
 * provider, through PrincipalExtension.TryGetCultureOrDefault.
 */
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.AppState;
using Selratia.Domain.Interfaces.Biz.AppState;

using System.Globalization;

namespace Selratia.Ui.RamphConfig;

public class CultureInfoProvider : ICultureInfoProvider
{
    public CultureInfo CultureInfo => PrincipalExtension.TryGetCultureOrDefault(ServiceLocator.ObjectFactory.Create<IColibriClaimsPrincipalProvider>().ClaimsPrincipal);
}
