/*
 * Exposes the default path for web API database access.
 */
namespace Selratia.Domain.Interfaces.Services;

public interface IWebApiDbAccessDefaultPathProvider
{
    string DefaultPath { get; }
}
