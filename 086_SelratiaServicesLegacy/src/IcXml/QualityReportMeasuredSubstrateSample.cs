/*
 * Holds three id strings, Id, SampleId and SubstrateId, with no constructor or validation. Each
 * starts null, and a null one is left out when serialized.
 */
namespace Selratia.Services.Legacy.IcXml;

/// <summary>
/// Legacy substrate-sample link record from ImageControl QualityReport.
/// </summary>
public class QualityReportMeasuredSubstrateSample
{
    private string idField;
    private string sampleIdField;
    private string substrateIdField;

    public string Id
    {
        get => idField;
        set => idField = value;
    }

    public string SampleId
    {
        get => sampleIdField;
        set => sampleIdField = value;
    }

    public string SubstrateId
    {
        get => substrateIdField;
        set => substrateIdField = value;
    }
}
