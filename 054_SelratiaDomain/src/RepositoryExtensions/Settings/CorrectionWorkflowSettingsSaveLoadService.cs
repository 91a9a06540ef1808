/*
 * Configures the single-row settings base class to keep one ProductionAssessmentSettings object,
 * tied to no user. It lives in the row with the id SettingsKey.CorrectionWorkflowSettingsOid, is
 * tagged with the CorrectionWorkflowSettings type, and is stored compressed.
 */
using System;

using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.Settings;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;

namespace Selratia.Domain.RepositoryExtensions.Settings;

public class CorrectionWorkflowSettingsSaveLoadService(ISerializationService serializationService, IStreamCompressor streamCompressor, IColibriLoggerSingleton logger, SettingsSaveLoadService settingsSaveLoadService, ISettingsRepository settingsRepository)
    : AbstractDatabaseSettingsSaveLoadService<ProductionAssessmentSettings>(serializationService, streamCompressor, logger, settingsSaveLoadService, settingsRepository)
{
    protected override ProductionAssessmentSettings CreateDefault()
    {
        return new ProductionAssessmentSettings();
    }

    protected override SettingsType SettingsType => SettingsType.CorrectionWorkflowSettings;
    protected override bool UseStreamCompressor => true;
    /// <summary>
    /// Save and load both fetch the row by this fixed id, so every caller shares the same stored
    /// object.
    /// </summary>
    protected override Guid SettingsOid => SettingsKey.CorrectionWorkflowSettingsOid;
}
