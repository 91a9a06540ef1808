/*
 * Reads settings-server settings asynchronously; forceReload asks for a fresh read, and the result
 * may be null.
 */
using System.Threading.Tasks;
using Selratia.Domain.Tuples;

namespace Selratia.Domain.Interfaces.Biz;

public interface IWebApiDbAccessSettingsReadService
{
    Task<SettingsServerSettingsDto?> GetSettingOrNullAsync(bool forceReload);
}
