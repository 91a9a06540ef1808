/*
 * Exposes the startup path as a read-only string.
 */
namespace Selratia.Domain.Interfaces.Services;

public interface IStartupPathProvider
{
    string StartupPath { get; }
}
