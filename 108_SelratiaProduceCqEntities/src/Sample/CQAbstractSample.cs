/*
 * Abstract base for a stored sample: identity, string-keyed custom properties, colour values,
 * lifecycle data, optional blob settings and a measurement list. The list can only grow through
 * the two add methods and is read through a read-only view.
 */
using Selratia.Produce.Cq.Entities.Sample.Enums;
using Selratia.Produce.Cq.Entities.Spectrum;

namespace Selratia.Produce.Cq.Entities.Sample;

public abstract class CQAbstractSample
{
    public Guid Oid { get; set; }

    public Dictionary<string, CQDomainCustomProperty> CustomProperties { set; get; } = [];

    public CQSAMPLE_TYPEEnum SampleType { get; set; }

    public string? Name { set; get; }

    public string? Memo { set; get; }

    public double? L { set; get; }

    public double? a { set; get; }

    public double? b { set; get; }

    public double? C { get; set; }

    public double? h { get; set; }

    public double? Contrast { get; set; }

    public DateTime CreationDate { set; get; }

    public DateTime? ModificationDate { set; get; }

    public CQSampleLifeCycleStatusEnum? Status { set; get; }

    public string? MyId { set; get; }

    public string? ColorPreview { set; get; }
    
    public CQBlobSample? BlobSample { set; get; }

    private List<CQMeasurement> measurements = new();
    /// <summary>
    /// Each read wraps the live list, so measurements added later also appear through a view taken
    /// earlier.
    /// </summary>
    public IReadOnlyCollection<CQMeasurement> Measurements => measurements.AsReadOnly();

    public void AddMeasurements(IEnumerable<CQMeasurement> cQMeasurements)
    {
        // Appends in the given order without checking for duplicates or null entries.
        measurements.AddRange(cQMeasurements);
    }

    public void AddMeasurement(CQMeasurement cQMeasurement)
    {
        measurements.Add(cQMeasurement);
    }
}
