/*
 * Declares a settings object whose only member is Save.
 */
namespace Selratia.Domain.Interfaces.Biz;

public interface IClassicBrowserSettings
{
    void Save();
}
