/*
 * Saves and loads byte arrays by name, and derives a base URI. The connection string and container
 * are passed on every call.
 */
namespace Selratia.Domain.Interfaces.Services;

public interface IBlobStorageService
{
	void SaveToBlobStorage(byte[] bytes, string name, string connectionString, string container);
	byte[] LoadFromBlobStorage(string key, string connectionString, string container);
	string GetBaseUri(string connectionString);
}
