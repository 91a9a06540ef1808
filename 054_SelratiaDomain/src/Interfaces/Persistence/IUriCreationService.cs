using Selratia.Auth.Abstractions.InternalApiV1.Interfaces;

namespace Selratia.Domain.Interfaces.Persistence;

/// <summary>
/// Creates URI based on connection to server and a base route.
/// </summary>
public interface IUriCreationService
{
   /// <summary>
   /// Combines the connection with baseRoute to form the request URI.
   /// </summary>
   Uri CreateRequestUri( IUserDbConnection userDbConnection, string baseRoute );

   /// <summary>
   /// Appends the entries of queryParameters to the query string.
   /// </summary>
   Uri CreateRequestUri( IUserDbConnection userDbConnection,
                         string baseRoute,
                         IList<string> queryParameters );
}
