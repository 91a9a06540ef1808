namespace Selratia.Domain.DbEntities.ColorQualityReportTemplateAggregate
{
    /// <summary>
    /// This enumeration determines what kind of unit we can use within a report template.
    /// </summary>
    public enum ReportTemplateUnitEnumeration
    {
        /// <summary>
        /// A point entity is devided by 72 points within a inch.
        /// </summary>
        Point,

        /// <summary>
        /// A inch within our temporary datamodels (aka JobReportTemplate)
        /// </summary>
        Inch,

        /// <summary>
        ///A millimeter entity within our temporary datamodels (aka JobReportTemplate)
        /// </summary>
        Millimeter,
        /// <summary>
        ///A centimeter entity within our temporary datamodels (aka JobReportTemplate)
        /// </summary>
        Centimeter,
        
        /// <summary>
        /// A pixel entity within our temporary datamodels (aka JobReportTemplate).
        /// Note: pixel representation is dependent on the display resolution (aka standard dpi) !
        /// </summary>
        Pixel
    }
}
