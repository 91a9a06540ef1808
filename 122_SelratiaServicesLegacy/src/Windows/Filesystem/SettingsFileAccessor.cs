/*
 * Caches settings file contents in memory, keyed by full file path. The first read loads a file
 * from disk; later reads and saves use only the cache. Disk is written for every cached file only
 * when SaveCache runs.
 */
using System.Collections.Concurrent;
using System.Text;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Interfaces;

namespace Selratia.Services.Legacy.Windows.Filesystem;

public class SettingsFileAccessor : ISettingsFileAccessor
{
	#region Fields
	// Cache settings file change using shared instance (because SettingsFileAccessor is scoped, and Legacy is transient)
	private readonly ConcurrentDictionary<string, string> cache = new();
	#endregion Fields Complete

	#region Methods
	/// <summary>
	/// A new stream is built each call, so callers never share a stream position. A missing file
	/// makes File.ReadAllText throw.
	/// </summary>
	public MemoryStream ReadFromCache(SettingsFileType fileType)
	{
		string settingsAsString = cache
			.GetOrAdd(fileType.FullFilePath, _ => File.ReadAllText(fileType.FullFilePath));

		MemoryStream memoryStream = new MemoryStream(Encoding.UTF8.GetBytes(settingsAsString));
		return memoryStream;
	}

	public void SaveToCache(SettingsFileType fileType, MemoryStream memoryStream)
	{
		ArgumentNullException.ThrowIfNull(fileType);
		ArgumentNullException.ThrowIfNull(memoryStream);

		var serializedData = Encoding.UTF8.GetString(memoryStream.ToArray());
		// Replaces or adds the text without touching disk.
		cache.AddOrUpdate(fileType.FullFilePath, _ => serializedData, (_, _) => serializedData);
	}

	public void SaveCache()
	{
		// Works on a snapshot, so concurrent saves during the loop do not disturb it. A failed
		// write is logged and the remaining files are still written.
		foreach (var (fullFileName, serializedData) in cache.ToArray())
		{
			try
			{
				File.WriteAllText(fullFileName, serializedData);
				ServiceLocator.ObjectFactory.Create<IColibriLogger>().InfoFormat("Written settings file '{0}'.", fullFileName);
			}
			catch (Exception e)
			{
				ServiceLocator.ObjectFactory.Create<IColibriLogger>().ErrorFormat("Error when saving file '{0}'. Problem: '{1}'", fullFileName, e);
			}
		}
	}
	#endregion Methods Complete
}
