/*
 * Exposes the list of valid web API keys as strings.
 */
using System.Collections.Generic;

namespace Selratia.Domain.Interfaces.Persistence;

public interface IApiKeyVault
{
    List<string> ValidWebApiKeys();
}
