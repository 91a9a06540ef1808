/*
 * Connects the per-user settings base class to ProductionAssessmentUserSettings. Rows are looked
 * up by user id and the ProductionAssessmentUserSettings type, blobs are compressed, and a new
 * object fills in when nothing readable is stored.
 */
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.Settings;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Services;

namespace Selratia.Domain.RepositoryExtensions.Settings;

public class ProductionAssessmentUserSettingsSaveLoadService(ISerializationService serializationService, IStreamCompressor streamCompressor, IColibriLoggerSingleton logger, SettingsSaveLoadService settingsSaveLoadService, IColibriClaimsPrincipalProvider selratiaClaimsPrincipalProvider)
    : AbstractUserSettingsSaveLoadService<ProductionAssessmentUserSettings>(serializationService, streamCompressor, logger, settingsSaveLoadService, selratiaClaimsPrincipalProvider)
{
    protected override ProductionAssessmentUserSettings CreateDefault()
    {
        return new ProductionAssessmentUserSettings();
    }

    /// <summary>
    /// The base class pairs this key with the user id on both save and load, so changing it leaves
    /// earlier rows unfound.
    /// </summary>
    protected override SettingsType SettingsType => SettingsType.ProductionAssessmentUserSettings;
    protected override bool UseStreamCompressor => true;
}
