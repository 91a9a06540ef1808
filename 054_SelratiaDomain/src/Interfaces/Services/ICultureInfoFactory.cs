using System.Globalization;
using System.Security.Claims;


namespace Selratia.Domain.Interfaces.Services;

/// <summary>
/// Not every username ends in the same format. Therefore a user has to be checked how the username is written and what culture.
/// Based on the decsription by the username. There is a factory implemented creating CultureInfo's.
/// Reference from Colibri.Domain
/// </summary>
public interface ICultureInfoFactory
{
    /// <summary>
    /// Creates a culture info by the given claims principal.
    /// </summary>
    /// <param name="principal">Principal with user information and roles.</param>
    /// <returns>Culture info of the user.</returns>
    CultureInfo Create(ClaimsPrincipal principal);
}
