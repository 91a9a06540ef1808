/*
 * Supplies the application name and version used as the User-Agent product token.
 */
namespace Selratia.Framework.AspNetCore.Interfaces
{
    public interface IProductInfoHelper
    {
        string SimpleApplicationName { get; }
        string ApplicationVersion { get; }
    }
}
