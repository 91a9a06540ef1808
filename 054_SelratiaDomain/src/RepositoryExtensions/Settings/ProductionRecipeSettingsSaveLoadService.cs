/*
 * Configures the single-row settings base class to keep one ProductionRecipeSettings object. It
 * lives in the row with the fixed id SettingsKey.ProductionRecipeSettingsOid, is tagged with the
 * ProductionRecipeSettings type, and is stored compressed.
 */
using System;

using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.Settings;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;

namespace Selratia.Domain.RepositoryExtensions.Settings;

public class ProductionRecipeSettingsSaveLoadService(ISerializationService serializationService, IStreamCompressor streamCompressor, IColibriLoggerSingleton logger, SettingsSaveLoadService settingsSaveLoadService, ISettingsRepository settingsRepository)
    : AbstractDatabaseSettingsSaveLoadService<ProductionRecipeSettings>(serializationService, streamCompressor, logger, settingsSaveLoadService, settingsRepository)
{
    protected override ProductionRecipeSettings CreateDefault()
    {
        return new ProductionRecipeSettings();
    }

    protected override SettingsType SettingsType => SettingsType.ProductionRecipeSettings;
    /// <summary>
    /// Compressed, so a save streams the serializer's output through IStreamCompressor and a load
    /// decompresses before parsing.
    /// </summary>
    protected override bool UseStreamCompressor => true;
    protected override Guid SettingsOid => SettingsKey.ProductionRecipeSettingsOid;
}
