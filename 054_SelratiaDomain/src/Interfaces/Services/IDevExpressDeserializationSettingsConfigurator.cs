/*
 * Declares a single parameterless call that registers a trusted assembly.
 */
namespace Selratia.Domain.Interfaces.Services;

public interface IDevExpressDeserializationSettingsConfigurator
{
    void RegisterTrustedAssembly();
}
