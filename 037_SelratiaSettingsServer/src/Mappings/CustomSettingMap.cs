/*
 * Converts custom settings between the domain CustomSetting and the CustomSettingDbEntity row,
 * copying all four fields. Each method returns null or does nothing when given null. Update writes
 * into an existing row, so a tracked entity keeps its identity.
 */
using Selratia.SettingsServer.Abstractions.Entities;
using Selratia.SettingsServer.Infrastructure.Db.Models;

namespace Selratia.SettingsServer.Mappings
{
	public class CustomSettingMap
	{
		public static CustomSetting? Map(CustomSettingDbEntity dbEntity)
		{
			if (dbEntity == null)
			{
				return null;
			}

			return new CustomSetting
			{
				PlatformId = dbEntity.PlatformId,
				Identifier = dbEntity.Identifier,
				SettingDescription = dbEntity.SettingDescription,
				Value = dbEntity.Value
			};
		}

		public static void Update(CustomSetting setting, CustomSettingDbEntity dbEntity)
		{
			if (setting == null || dbEntity == null)
			{
				return;
			}

			// Key fields are copied too; the repository passes a row it found by these same
			// values, so they do not change.
			dbEntity.PlatformId = setting.PlatformId;
			dbEntity.Identifier = setting.Identifier;
			dbEntity.SettingDescription = setting.SettingDescription;
			dbEntity.Value = setting.Value;
		}

		public static CustomSettingDbEntity? Map(CustomSetting entity)
		{
			if (entity == null)
			{
				return null;
			}

			return new CustomSettingDbEntity
			{
				PlatformId = entity.PlatformId,
				Identifier = entity.Identifier,
				SettingDescription = entity.SettingDescription,
				Value = entity.Value
			};
		}
	}
}
