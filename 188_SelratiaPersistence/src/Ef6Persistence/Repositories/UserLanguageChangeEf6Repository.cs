/*
 * Looks up a user by name through UserEf6Repository, sets the user's language code and saves it.
 * An unknown user is ignored without error.
 */
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Persistence.Ef6Persistence.Repositories;

public class UserLanguageChangeEf6Repository : IUserLanguageChangeRepository
{
    private readonly UserEf6Repository userEf6Repository;

    public UserLanguageChangeEf6Repository(UserEf6Repository userEf6Repository)
    {
        this.userEf6Repository = userEf6Repository;
    }

    public async Task ChangeLanguageAsync(string userId, string languageCode, CancellationToken ct)
    {
        var colibriUserFilterSet = new ColibriUserFilterSet();
        colibriUserFilterSet.AddNames(userId);
        var colibriUsers =
            await this.userEf6Repository.GetByFilterAsync(colibriUserFilterSet, ct).ConfigureAwait(false);
        // When the filter returns several users, only the first one is updated.
        var colibriUser = colibriUsers.FirstOrDefault();

        if (colibriUser == null)
        {
            return;
        }

        colibriUser.LanguageCode = languageCode;
        // The save goes through the same repository instance that loaded the entity.
        await this.userEf6Repository.SaveAsync(colibriUser, ct).ConfigureAwait(false);
    }
}
