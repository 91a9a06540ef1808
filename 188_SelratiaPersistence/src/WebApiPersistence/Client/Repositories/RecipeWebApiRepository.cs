using Selratia.Persistence.Common;

namespace Selratia.Persistence.WebApiPersistence.Client.Repositories;

/// <summary>
/// WebApi client repository for Result (Recipe) entity.
/// Delegates to the existing ResultWebApiRepository HTTP client.
/// </summary>
public class RecipeWebApiRepository(ResultWebApiRepository repository)
    : RecipeRepository<ResultWebApiRepository>(repository),
      IWebApiProxyRepository;
