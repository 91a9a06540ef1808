/*
 * Binds the shared recipe repository logic to ResultEf6Repository and marks it as an EF6
 * repository, adding only a constructor.
 */
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Persistence.Common;

namespace Selratia.Persistence.Ef6Persistence.Repositories
{
    public class RecipeEf6Repository : RecipeRepository<ResultEf6Repository>, IEf6Repository
    {
        public RecipeEf6Repository(ResultEf6Repository repository) : base(repository)
        {
        }
    }
}
