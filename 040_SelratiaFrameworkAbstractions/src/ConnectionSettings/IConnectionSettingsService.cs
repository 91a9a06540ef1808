/*
 * Declares a service that checks a set of connection settings asynchronously or applies them as
 * the default web proxy, plus the three proxy modes.
 */
using System.Threading.Tasks;

namespace Selratia.Framework.Abstractions.ConnectionSettings
{
    public interface IConnectionSettingsService
    {
        Task<bool> CheckConnectionSettingsAsync(IConnectionSettings connectionSettings);
        void SetDefaultWebProxy(IConnectionSettings connectionSettings);
    }

    public enum ProxySettingsEnum
    {
        NoProxy = 0,
        SystemProxy = 1,
        ManualProxy = 2,
    }
}
