/*
 * Builds Breakdown samples either as copies of existing breakdowns or from any AbstractSample plus
 * a breakdown level. Both paths copy the measurements through the measurement factory, then call
 * the private Set. Set lets the abstract sample factory write the common sample fields and
 * afterwards stores the breakdown level. Custom properties are never carried over, because Set
 * always passes null for them.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.DbEntities.SampleAggregate.SampleBlob;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Tracking;
using Selratia.Framework.Architecture;

namespace Selratia.Biz.Factories.SampleAggregate;

public class BreakdownFactory : EntityFactoryBase<Breakdown>, IBreakdownFactory
{
    private readonly INewMeasurementFactory measurementFactory;
    private readonly IAbstractSampleFactory abstractSampleFactory;

    public BreakdownFactory(INewMeasurementFactory measurementFactory, IAbstractSampleFactory abstractSampleFactory)
    {
        this.measurementFactory = measurementFactory;
        this.abstractSampleFactory = abstractSampleFactory;
    }
    
    /// <summary>
    /// Copies each breakdown in input order; an empty collection gives an empty list.
    /// </summary>
    public List<Breakdown> CopyBreakdown(IReadOnlyCollection<Breakdown> breakdowns)
    {
        Check.ArgumentNullCheck(breakdowns, nameof(breakdowns), nameof(CopyBreakdown));
        List<Breakdown> breakdownList = new();
        foreach (var breakdown in breakdowns)
        {
            breakdownList.Add(CopyBreakdown(breakdown));
        }

        return breakdownList;
    }

    public Breakdown CopyBreakdown(Breakdown breakdown)
    {
        Check.ArgumentNullCheck(breakdown, nameof(breakdown), nameof(CopyBreakdown));

        // The new breakdown is created with the source's Oid passed in, whereas InternalCreate
        // uses the parameterless Create.
        Breakdown newBreakdown = Create(breakdown.Oid);
        Set(newBreakdown, breakdown.BreakdownLevel, breakdown.CreationDate, breakdown.ModificationDate,
            breakdown.GetSampleType(), breakdown.MyId, breakdown.Name, breakdown.Memo, breakdown.SampleLifeCycleStatus,
            measurementFactory.Copy(breakdown.Measurements), breakdown.Contrast, breakdown.BlobSample);

        return newBreakdown;
    }


    /// <summary>
    /// The level may be null; the sample's header fields and copied measurements become the
    /// breakdown's content.
    /// </summary>
    public Breakdown CreateBreakdown(double? breakdownLevel, AbstractSample sample)
    {
        Check.ArgumentNullCheck(sample, nameof(sample), nameof(CreateBreakdown));
        return InternalCreate(breakdownLevel, sample);
    }

    private Breakdown InternalCreate(double? breakdownLevel, AbstractSample sample)
    {
        Breakdown newBreakdown = base.Create();
        Set(newBreakdown, breakdownLevel, sample.CreationDate, sample.ModificationDate, sample.GetSampleType(), sample.MyId, sample.Name, sample.Memo, sample.SampleLifeCycleStatus,
            measurementFactory.Copy(sample.Measurements), sample.Contrast, sample.BlobSample);
        return newBreakdown;
    }    
    
    private void Set(Breakdown breakdown, double? breakdownLevel, DateTime creationDate, DateTime? modificationDate, SAMPLE_TYPE sampleType, string myId, string name, 
        string memo, SampleLifeCycleStatus lifeCycleStatus, IList<Measurement> measurements, double? contrast, BlobSample? blobSample)
    {
        // A null blob sample makes the shared Set create the default D65 / 10° blob. Passing null
        // for custom properties leaves them uncopied.
        abstractSampleFactory.Set(breakdown, sampleType, myId, name, memo, creationDate, modificationDate, lifeCycleStatus, measurements, contrast, blobSample, null);
        breakdown.BreakdownLevel = breakdownLevel;
    }
   
}
