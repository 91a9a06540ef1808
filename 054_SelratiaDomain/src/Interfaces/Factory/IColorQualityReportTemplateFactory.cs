/*
 * Creates report templates together with their blob and layout parts. Templates and blobs can each
 * be made empty or with default values, and a template can be copied from an existing one.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.DataContext;
using Selratia.Domain.DbEntities.ColorQualityReportTemplateAggregate;

namespace Selratia.Domain.Interfaces.Factory
{
    public interface IColorQualityReportTemplateFactory : IEntityFactoryBase<ColorQualityReportTemplate>
    {
        ColorQualityReportTemplate CreateEmpty();
        ColorQualityReportTemplate CreateWithDefaultValues();
        ColorQualityReportTemplateBlob CreateEmptyBlob();
        ColorQualityReportTemplateBlob CreateBlobWithDefaultValues();

        /// <summary>
        /// Builds a new template from an existing one.
        /// </summary>
        ColorQualityReportTemplate CreateFromTemplate(ColorQualityReportTemplate template);
        ColorQualityReportTemplateLayout CreateEmptyLayout();
    }
}
