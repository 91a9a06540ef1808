/*
 * Groups a QC job's Blob settings object with five ManualTrackingCollection lists: tab attributes,
 * visibility, attribute precisions and their statistics counterparts. The Blob can be replaced
 * through its setter, which uses ModelBase's SetValue rather than SetValuePersistent, and it stays
 * null until it is assigned. The collections have no setters; each one is created on first read by
 * ??= and kept afterwards, so callers never see null and always get the same instance.
 */
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.DbEntities.SampleAggregate.SampleBlob;

namespace Selratia.Domain.DbEntities.JobAggregate.QcJobBlob;

public class BlobQcJob:ModelBase
{
    private Blob blob;
    private ManualTrackingCollection<TabAttributes> tabAttributes;
    private ManualTrackingCollection<Visibility> visibility;
    private ManualTrackingCollection<AttributePrecision> attributePrecision;
    private ManualTrackingCollection<StatisticsTabAttributes> statisticsTabAttributes;
    private ManualTrackingCollection<StatisticsAttributePrecision> statisticsAttributePrecision;

    [ModelProperty(PropertyAlias = "Bl")]
    public Blob Blob
    {
        get => blob;
        set => SetValue(ref blob, value);
    }

    /// <summary>
    /// Reading any collection property allocates it, so even a read leaves a non-null field behind.
    /// </summary>
    [ModelProperty(PropertyAlias = "TaAt")]
    public ManualTrackingCollection<TabAttributes> TabAttributes =>
        tabAttributes ??= new ManualTrackingCollection<TabAttributes>();

    [ModelProperty(PropertyAlias = "Vi")]
    public ManualTrackingCollection<Visibility> Visibility =>
        visibility ??= new ManualTrackingCollection<Visibility>();

    [ModelProperty(PropertyAlias = "AtPr")]
    public ManualTrackingCollection<AttributePrecision> AttributePrecision =>
        attributePrecision ??=
            new ManualTrackingCollection<AttributePrecision>();

    [ModelProperty(PropertyAlias = "StTaAt")]
    public ManualTrackingCollection<StatisticsTabAttributes> StatisticsTabAttributes =>
        statisticsTabAttributes ??=
            new ManualTrackingCollection<StatisticsTabAttributes>();

    [ModelProperty(PropertyAlias = "StAtPr")]
    public ManualTrackingCollection<StatisticsAttributePrecision>
        StatisticsAttributePrecision =>
        statisticsAttributePrecision ??= new
            ManualTrackingCollection<StatisticsAttributePrecision>();
}
