/*
 * Contract that builds a command string from a service name and an executable's absolute path.
 */
namespace Selratia.Domain.Constants;

public interface IWindowsServiceCommandType
{
    public string GetCommand(string serviceName, string absolutePathToExecutable);
}
