/*
 * Serves custom settings from application configuration, with an in-memory override layer keyed
 * first by platform id and then by identifier. Reads merge the two sources and the overrides win.
 * Writes and deletes touch only the overrides, so configuration is never changed, and deleting an
 * override lets the configured value show again. Overrides live only in this instance and are lost
 * on Reset or when the instance is discarded. Every write reports 1 affected item.
 */
using Selratia.SettingsServer.Abstractions.Entities;
using Selratia.SettingsServer.Adapters.Repositories;
using Selratia.SettingsServer.Configuration;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Selratia.SettingsServer.Infrastructure.Local.Repositories
{
	public class LocalCustomSettingsRepository : ICustomSettingsRepository
	{
		private readonly NetCoreConfigurationReader configurationReader;
		/// <summary>
		/// The field is not readonly so Reset can swap in an empty map; the nested
		/// ConcurrentDictionary lets concurrent writers add platforms and identifiers without
		/// locks.
		/// </summary>
		private ConcurrentDictionary<string, ConcurrentDictionary<string, string?>> overrides;

		public LocalCustomSettingsRepository(NetCoreConfigurationReader configurationReader)
		{
			this.configurationReader = configurationReader;
			overrides = new ConcurrentDictionary<string, ConcurrentDictionary<string, string?>>();
		}

		public Task<List<CustomSetting?>?> GetSettings(string platformId)
		{
			Dictionary<string, string?> settings;

			// Copying the reader's result keeps the override merge from altering it, and a null
			// result becomes an empty dictionary. Example: configured A=1 and B=2 with an override
			// B=3 returns A=1 and B=3.
			settings = new Dictionary<string, string?>(configurationReader.ProcessConfiguration(platformId) ?? new Dictionary<string, string?>());

			if (overrides.TryGetValue(platformId, out var overrideSettings))
			{
				foreach (var i in overrideSettings)
				{
					settings[i.Key] = i.Value;
				}
			}

			// An empty merge gives null, not an empty list.
			if (settings == null || settings.Count == 0)
			{
				return Task.FromResult<List<CustomSetting?>?>(null);
			}

			// SettingDescription stays unset, because neither source supplies it.
			var res = settings.Select(i => new CustomSetting { PlatformId = platformId, Identifier = i.Key, Value = i.Value }).ToList();
			return Task.FromResult<List<CustomSetting?>?>(res);
		}

		public Task<CustomSetting?> GetSetting(string platformId, string id)
		{
			string? setting;

			// An override whose value is null still wins, so the result is null and configuration
			// is not consulted.
			if (overrides.TryGetValue(platformId, out var settings) && settings.TryGetValue(id, out var overrideSetting))
			{
				setting = overrideSetting;
			}
			else
			{
				setting = configurationReader.ProcessConfiguration(platformId, id);
			}

			if (setting == null)
			{
				return Task.FromResult<CustomSetting?>(null);
			}

			return Task.FromResult<CustomSetting?>(new CustomSetting { PlatformId = platformId, Identifier = id, Value = setting });
		}

		public Task<List<string>?> GetPlatformIds(string id)
		{
			var configurationPlatforms = this.configurationReader.GetSectionNamesContaining(id);
			var overridePlatforms = overrides.Where(i => i.Value.ContainsKey(id)).Select(i => i.Key);
			// Union drops platforms found in both sources, and ordinal ordering keeps the list the
			// same under any culture.
			var ids = configurationPlatforms.Union(overridePlatforms)
														 .OrderBy(i => i, StringComparer.Ordinal)
														 .ToList();
			return Task.FromResult<List<string>?>(ids);
		}

		public Task<int> UpdateSetting(CustomSetting customSetting)
		{
			// On the first write for a platform this creates its inner map; after that it updates
			// the existing map, inserting or replacing the identifier's value either way.
			overrides.AddOrUpdate(customSetting.PlatformId, (string _) =>
			{
				ConcurrentDictionary<string, string?> res = new ConcurrentDictionary<string, string?>();
				res.AddOrUpdate(customSetting.Identifier, (string _) => customSetting.Value, (string _, string? _) => customSetting.Value);
				return res;
			}, (string _, ConcurrentDictionary<string, string?> settings) =>
			{
				settings.AddOrUpdate(customSetting.Identifier, (string _) => customSetting.Value, (string _, string? _) => customSetting.Value);
				return settings;
			});
			return Task.FromResult(1);
		}

		public Task<int> AddSetting(CustomSetting customSetting)
		{
			return UpdateSetting(customSetting);
		}

		public Task<int> DeleteSetting(string platformId, string id)
		{
			// Only an override can be removed; a setting that exists only in configuration returns
			// 0 and stays readable.
			if (overrides.TryGetValue(platformId, out var settings) && settings.TryRemove(id, out var _))
			{
				return Task.FromResult(1);
			}

			return Task.FromResult(0);
		}

		public void Reset()
		{
			overrides = new ConcurrentDictionary<string, ConcurrentDictionary<string, string?>>();
		}
	}
}
