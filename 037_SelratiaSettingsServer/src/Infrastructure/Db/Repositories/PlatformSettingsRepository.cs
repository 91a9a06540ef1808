/*
 * Reads and writes platform settings rows keyed by platform id, converting them with
 * PlatformSettingsMap and opening a fresh context for each call. Unlike the custom settings store,
 * an update never inserts: a missing platform id raises KeyNotFoundException, and new platforms
 * must go through AddSetting. Write methods return the SaveChangesAsync row count.
 */
using Selratia.SettingsServer.Abstractions.Entities;
using Selratia.SettingsServer.Adapters.Repositories;
using Selratia.SettingsServer.Infrastructure.Db.Context;
using Selratia.SettingsServer.Infrastructure.Db.Models;
using Selratia.SettingsServer.Mappings;
using Microsoft.EntityFrameworkCore;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Selratia.SettingsServer.Infrastructure.Db.Repositories
{
	public class PlatformSettingsRepository : IPlatformSettingsRepository
	{
		private readonly ISettingsContextProvider contextProvider;

		public PlatformSettingsRepository(ISettingsContextProvider contextProvider)
		{
			this.contextProvider = contextProvider;
		}

		public async Task<PlatformSettings?> GetSettings(string platformId)
		{
			using var context = contextProvider.CreateNewContext();
			var platformSettings = await context.PlatformSettings.FindAsync(platformId);
			return PlatformSettingsMap.Map(platformSettings);
		}

		public async Task<int> UpdateSetting(PlatformSettings setting)
		{
			using var context = contextProvider.CreateNewContext();
			var dbEntity = await context.PlatformSettings.FindAsync(setting.PlatformId);

			if (dbEntity == null)
			{
				// Callers must add a platform before updating it; here a missing row throws
				// instead of returning 0.
				throw new KeyNotFoundException();
			}

			PlatformSettingsMap.Update(setting, dbEntity);
			var result = await context.SaveChangesAsync();
			return result;
		}

		public async Task<int> AddSetting(PlatformSettings setting)
		{
			using var context = contextProvider.CreateNewContext();
			// No lookup happens first, so saving a platform id that already exists fails in
			// SaveChangesAsync.
			var dbEntity = PlatformSettingsMap.Map(setting);
			await context.AddAsync(dbEntity!);
			var result = await context.SaveChangesAsync();
			return result;
		}

		public async Task<int> DeleteSetting(string platformId)
		{
			using var context = contextProvider.CreateNewContext();
			var dbEntity = await context.PlatformSettings.FindAsync(platformId);

			if (dbEntity == null)
			{
				// A missing platform returns 0, the same as the custom settings delete.
				return 0;
			}

			context.Remove(dbEntity);
			var result = await context.SaveChangesAsync();
			return result;
		}
	}
}
