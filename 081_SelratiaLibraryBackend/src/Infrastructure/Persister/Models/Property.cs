/*
 * One property value on a record, located by RecordOid and RecordSequence, with optional links to
 * a color quality or a job measurement.
 */
namespace Selratia.Library.Backend.Infrastructure.Persister.Models;

public partial class Property
{
    public Guid PropertyOid { get; set; }

    public string? PropertyTypeId { get; set; }

    public Guid RecordOid { get; set; }

    public int? RecordSequence { get; set; }

    public string? PropertyValue { get; set; }

    public Guid? ColorQualityOid { get; set; }
    public Guid? JobMeasurementOid { get; set; }

    public virtual ColorQuality ColorQualityO { get; set; } = null!;
}
