/*
 * Wires the colour quality report template handlers into the generic pipelines. Each pipeline is
 * given a one-element handler array: the load pipeline runs only the handler that turns stored
 * blobs into data, and the save pipeline runs only its blob-saving counterpart.
 */
using Selratia.Domain.DbEntities.ColorQualityReportTemplateAggregate;

namespace Selratia.Persistence.Common.Handlers.ColorQualityReportTemplateHandler
{
    public class ColorQualityReportTemplateLoadPipeline<TEntity> :
        GenericLoadPipeline<TEntity> where TEntity : ColorQualityReportTemplate
    {
        /// <summary>
        /// The pipeline has no behaviour of its own; everything it does comes from the single
        /// injected handler placed in the base array.
        /// </summary>
        public ColorQualityReportTemplateLoadPipeline(LoadBlobColorQualityReportTemplateHandler<TEntity> loadBlobColorQualityReportTemplateHandler) : base(new GenericHandler<TEntity>[] {loadBlobColorQualityReportTemplateHandler})
        {
        }
    }

    public class ColorQualityReportTemplateSavePipeline<TEntity> :
        GenericSavePipeline<TEntity> where TEntity : ColorQualityReportTemplate
    {
        public ColorQualityReportTemplateSavePipeline(SaveBlobColorQualityReportTemplateHandler<TEntity> saveBlobColorQualityReportTemplateHandler) : base(new GenericHandler<TEntity>[] {saveBlobColorQualityReportTemplateHandler})
        {
        }
    }
}
