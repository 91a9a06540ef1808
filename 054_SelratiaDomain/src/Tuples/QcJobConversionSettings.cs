/*
 * Wraps the map from QC job keys to colour quality property types.
 */
using Selratia.Framework.Architecture;

namespace Selratia.Domain.Tuples;

public class QcJobConversionSettings
{
    public Dictionary<string, string> QcJobToColorQualityPropertyTypeMap { get; }

    public QcJobConversionSettings(Dictionary<string, string> qcJobToColorQualityPropertyTypeMap)
    {
        // The map is checked before it is stored, and the same dictionary instance is kept, so
        // later changes the caller makes to it show through here.
        Check.ArgumentNullCheck(qcJobToColorQualityPropertyTypeMap, nameof(qcJobToColorQualityPropertyTypeMap), ".ctor");
        
        QcJobToColorQualityPropertyTypeMap = qcJobToColorQualityPropertyTypeMap;
    }
}
