/*
 * Builds the save pipeline for JobSettings entities from four handlers for layout, limit template,
 * attribute settings and template data, passed to the GenericSavePipeline base in that argument
 * order.
 */
using Selratia.Domain.DbEntities.ColorQualityAggregate;

namespace Selratia.Persistence.Common.Handlers.JobSettingsHandler;

public class JobSettingsSavePipeline<TEntity>(
    SaveJobLayoutSettingsHandler<TEntity> saveJobLayoutSettingsHandler,
    SaveJobLimitTemplateHandler<TEntity> saveJobLimitTemplateHandler,
    SaveJobAttributeSettingsHandler<TEntity> saveJobAttributeSettingsHandler,
    SaveJobTemplateDataSettingsHandler<TEntity> saveJobTemplateDataSettingsHandler)
    : GenericSavePipeline<TEntity>(saveJobLayoutSettingsHandler, saveJobLimitTemplateHandler,
        saveJobAttributeSettingsHandler, saveJobTemplateDataSettingsHandler)
    where TEntity : JobSettings;
