/*
 * Enumerations for the QC display model: which statistic a summary row shows, what kind of
 * attribute a column holds, and the parameter group a column is filed under.
 */
namespace Selratia.QC.Model
{
    public enum QC_STATISTICS_ATTRIBUTE_TYPE
    {
        AVERAGE,
        STD_DEV,
        MIN,
        MAX,
        MEDIAN,
        DISPERSION_95
    }

    public enum QC_ATTRIBUTE_TYPE
    {
        LIMIT,
        COORD,
        STANDARD_COORD,
        OTHER,
        SAMPLE_FIELD,
        STANDARD_FIELD,
        MASTER_STANDARD_FIELD,
        JOB_FIELD,
        LIMIT_FIELD,
        RESULT_FIELD
    }

    public enum QC_PARAMETER_GROUP
    {
        ALL,
        COLOR_COORDINATE,
        COLOR_DIFFERENCE,
        WHITENESS_YELLOWNESS,
        STRENGTH_DEPTH,
        PRINTING_INDUSTRY,
        TRANSPARENCY,
        INFO,
        CUSTOM_PROPERTIES,
        Sample
    }
}
