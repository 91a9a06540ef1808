/*
 * Declares a single call that turns off automatic Colibri database creation.
 */
namespace Selratia.Domain.Interfaces.Persistence;

public interface IColibriDbContextService
{
    void DisableAutomaticColibriDbCreation();
}
