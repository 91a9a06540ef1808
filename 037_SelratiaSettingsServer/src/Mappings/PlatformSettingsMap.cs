/*
 * Converts platform settings between the domain PlatformSettings and PlatformSettingsDbEntity,
 * copying PlatformId, ConnectionString, InstrumattionId and EMeasPlatformId field for field. Given
 * null, Map returns null and Update has no effect.
 */
using Selratia.SettingsServer.Abstractions.Entities;
using Selratia.SettingsServer.Infrastructure.Db.Models;

namespace Selratia.SettingsServer.Mappings
{
	public class PlatformSettingsMap
	{
		public static PlatformSettings? Map(PlatformSettingsDbEntity dbEntity)
		{
			if (dbEntity == null)
			{
				return null;
			}

			return new PlatformSettings
			{
				PlatformId = dbEntity.PlatformId,
				ConnectionString = dbEntity.ConnectionString,
				InstrumattionId = dbEntity.InstrumattionId,
				EMeasPlatformId = dbEntity.EMeasPlatformId
			};
		}

		public static PlatformSettingsDbEntity? Map(PlatformSettings entity)
		{
			if (entity == null)
			{
				return null;
			}

			return new PlatformSettingsDbEntity
			{
				PlatformId = entity.PlatformId,
				ConnectionString = entity.ConnectionString,
				InstrumattionId = entity.InstrumattionId,
				EMeasPlatformId = entity.EMeasPlatformId
			};
		}

		public static void Update(PlatformSettings entity, PlatformSettingsDbEntity dbEntity)
		{
			if (entity == null || dbEntity == null)
			{
				return;
			}

			// PlatformId is overwritten as well; PlatformSettingsRepository looks the row up by
			// this same id, so the key keeps its value.
			dbEntity.PlatformId = entity.PlatformId;
			dbEntity.ConnectionString = entity.ConnectionString;
			dbEntity.InstrumattionId = entity.InstrumattionId;
			dbEntity.EMeasPlatformId = entity.EMeasPlatformId;
		}
	}
}
