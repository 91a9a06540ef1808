/*
 * Extracts the CMYK print variant of a job measurement's metadata. Both overloads return null
 * instead of throwing when the wrapper or its inner MetaData is null, or when the subtype does not
 * match, because the last step is an as cast.
 */
using Selratia.Domain.DbEntities.ColorQualityAggregate;

namespace Selratia.Domain.Extensions;

public static class JobMeasurementMetaDataExtension
{
    public static JobMeasurementMetaDataCmykPrint AsCmykPrint(this JobMeasurementMetaData? metaData)
    {
        if (metaData is null) return null;
        
        var abstractJobMeasurementMetaData = metaData.MetaData;
        if (abstractJobMeasurementMetaData is null) return null;
        
        return abstractJobMeasurementMetaData.AsCmykPrint();
    }
    
    public static JobMeasurementMetaDataCmykPrint AsCmykPrint(this AbstractJobMeasurementMetaData? abstractJobMeasurementMetaData)
        => abstractJobMeasurementMetaData as JobMeasurementMetaDataCmykPrint;
}
