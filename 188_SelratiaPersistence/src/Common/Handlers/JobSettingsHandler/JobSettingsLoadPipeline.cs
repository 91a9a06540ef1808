/*
 * Builds the load pipeline for JobSettings entities from four handlers for layout, limit template,
 * attribute settings and template data, passed to the GenericLoadPipeline base in that argument
 * order.
 */
using Selratia.Domain.DbEntities.ColorQualityAggregate;

namespace Selratia.Persistence.Common.Handlers.JobSettingsHandler;

public class JobSettingsLoadPipeline<TEntity>(
    LoadJobLayoutSettingsHandler<TEntity> loadJobLayoutSettingsHandler,
    LoadJobLimitTemplateHandler<TEntity> loadJobLimitTemplateHandler,
    LoadJobAttributeSettingsHandler<TEntity> loadJobAttributeSettingsHandler,
    LoadJobTemplateDataSettingsHandler<TEntity> loadJobTemplateDataSettingsHandler)
    : GenericLoadPipeline<TEntity>(loadJobLayoutSettingsHandler, loadJobLimitTemplateHandler,
        loadJobAttributeSettingsHandler, loadJobTemplateDataSettingsHandler)
    where TEntity : JobSettings;
