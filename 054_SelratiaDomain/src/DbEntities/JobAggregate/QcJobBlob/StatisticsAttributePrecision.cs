using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Tracking;

namespace Selratia.Domain.DbEntities.JobAggregate.QcJobBlob;

/// <summary>
/// Precision setting for a single attribute of the statistics display, held in
/// BlobQcJob.StatisticsAttributePrecision.
/// </summary>
public class StatisticsAttributePrecision : ModelBase
{
    private string attribute;
    private int precision;

    [ModelProperty(PropertyAlias = "At")]
    public string Attribute
    {
        get => attribute;
        set => SetValuePersistent(ref attribute, value);
    }

    [ModelProperty(PropertyAlias = "Pr")]
    public int Precision
    {
        get => precision;
        set => SetValuePersistent(ref precision, value);
    }
}
