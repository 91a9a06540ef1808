/*
 * Stores custom settings in the database through Entity Framework Core and converts rows with
 * CustomSettingMap. Every method opens its own context from the context provider and disposes it
 * on return, so no tracked entity outlives a call and concurrent calls share no state. A setting
 * is addressed by platform id and identifier together, and these are passed to FindAsync in that
 * order. Write methods return the row count from SaveChangesAsync, and deleting an absent setting
 * returns 0 without touching the database.
 */
using Selratia.SettingsServer.Abstractions.Entities;
using Selratia.SettingsServer.Adapters.Repositories;
using Selratia.SettingsServer.Infrastructure.Db.Context;
using Selratia.SettingsServer.Infrastructure.Db.Models;
using Selratia.SettingsServer.Mappings;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Selratia.SettingsServer.Infrastructure.Db.Repositories
{
	public class CustomSettingsRepository : ICustomSettingsRepository
	{
		private readonly ISettingsContextProvider contextProvider;

		public CustomSettingsRepository(ISettingsContextProvider contextProvider)
		{
			this.contextProvider = contextProvider;
		}

		public async Task<List<CustomSetting?>?> GetSettings(string platformId)
		{
			using var context = contextProvider.CreateNewContext();
			var result = await context.CustomSettings.Where(i => i.PlatformId == platformId).ToListAsync();
			// Rows from the query are never null, so each maps to a filled CustomSetting; a
			// platform with no rows gives an empty list.
			return result.Select(CustomSettingMap.Map).ToList();
		}

		public async Task<CustomSetting?> GetSetting(string platformId, string id)
		{
			using var context = contextProvider.CreateNewContext();
			// FindAsync yields null when no row has this key pair, and Map then returns null.
			var result = await context.CustomSettings.FindAsync(platformId, id);
			return CustomSettingMap.Map(result);
		}

		public async Task<List<string>?> GetPlatformIds(string id)
		{
			await using var context = contextProvider.CreateNewContext();
			// Distinct and OrderBy run in the database, so repeated platform ids collapse to one
			// and the sort follows the database's string comparison.
			return await context.CustomSettings.Where(i => i.Identifier == id).Select(i => i.PlatformId).Distinct().OrderBy(i => i).ToListAsync();
		}

		public async Task<int> UpdateSetting(CustomSetting customSetting)
		{
			using var context = contextProvider.CreateNewContext();
			var entity = await context.CustomSettings.FindAsync(customSetting.PlatformId, customSetting.Identifier);

			// Upsert: a found row is tracked by this context and overwritten in place, so
			// SaveChangesAsync issues an update; otherwise a new row is inserted.
			if (entity != null)
			{
				CustomSettingMap.Update(customSetting, entity);
			}
			else
			{
				entity = CustomSettingMap.Map(customSetting);
				await context.AddAsync(entity!);
			}

			// On an update where every field already held the same value, change tracking finds
			// nothing to save and this returns 0.
			var result = await context.SaveChangesAsync();
			return result;
		}

		public async Task<int> AddSetting(CustomSetting customSetting)
		{
			using var context = contextProvider.CreateNewContext();
			var entity = CustomSettingMap.Map(customSetting);
			await context.AddAsync(entity!);
			var result = await context.SaveChangesAsync();
			return result;
		}

		public async Task<int> DeleteSetting(string platformId, string id)
		{
			using var context = contextProvider.CreateNewContext();
			var entity = await context.CustomSettings.FindAsync(platformId, id);

			if (entity == null)
			{
				return 0;
			}

			context.Remove(entity);
			var result = await context.SaveChangesAsync();
			return result;
		}
	}
}
