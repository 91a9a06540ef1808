/*
 * Declares a lookup that returns a setting value as a string, by its name.
 */
namespace Selratia.Domain.Interfaces.Services;

public interface IConfigurationManager
{
    string GetSetting(string name);
}
