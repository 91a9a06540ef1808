/*
 * Produces LimitBlob objects that are either empty or seeded with one empty breakdown limit of a
 * single kind. Each seeded method starts from the private Create, asks the injected factory for
 * that kind to make an empty limit, and adds it to the blob's list for that kind. The four
 * injected factories are used only for these seed entries and are not shared between the methods.
 */
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.DbEntities.SampleAggregate;

namespace Selratia.Biz.Factories.SampleAggregate;

public class LimitBlobFactory : ILimitBlobFactory
{
    private readonly ISpotColorToneValueIncreaseBreakdownLevelLimitFactory spotColorToneValueIncreaseBreakdownLevelLimitFactory;
    private readonly IDotGainBreakdownLevelLimitFactory dotGainBreakdownLevelLimitFactory;
    private readonly IToneSpreadBreakdownLevelLimitFactory toneSpreadBreakdownLevelLimitFactory;
    private readonly IDeltaSpotColorToneValueBreakdownLevelLimitFactory deltaSpotColorToneValueBreakdownLevelLimitFactory;

    public LimitBlobFactory(
        ISpotColorToneValueIncreaseBreakdownLevelLimitFactory spotColorToneValueIncreaseBreakdownLevelLimitFactory,
        IDotGainBreakdownLevelLimitFactory dotGainBreakdownLevelLimitFactory,
        IToneSpreadBreakdownLevelLimitFactory toneSpreadBreakdownLevelLimitFactory,
        IDeltaSpotColorToneValueBreakdownLevelLimitFactory deltaSpotColorToneValueBreakdownLevelLimitFactory)
    {
        this.spotColorToneValueIncreaseBreakdownLevelLimitFactory = spotColorToneValueIncreaseBreakdownLevelLimitFactory;
        this.dotGainBreakdownLevelLimitFactory = dotGainBreakdownLevelLimitFactory;
        this.toneSpreadBreakdownLevelLimitFactory = toneSpreadBreakdownLevelLimitFactory;
        this.deltaSpotColorToneValueBreakdownLevelLimitFactory = deltaSpotColorToneValueBreakdownLevelLimitFactory;
    }

    /// <summary>
    /// This returns a blob whose limit lists receive no entries from this factory.
    /// </summary>
    public LimitBlob CreateEmpty()
    {
        return Create();
    }
    public LimitBlob CreateEmptyDotGain()
    {
        LimitBlob output = Create();
        // The factory's CreateEmpty result is cast with as, so a result that is not a
        // DotGainBreakdownLimit is added to the list as null. The same rule holds for the other
        // three seeded methods.
        output.DotGainBreakdownLimits.Add(dotGainBreakdownLevelLimitFactory.CreateEmpty() as DotGainBreakdownLimit);
        return output;
    }
    public LimitBlob CreateEmptySpotColorToneValueIncrease()
    {
        LimitBlob output = Create();
        output.SpotColorToneValueIncreaseBreakdownLimits.Add(spotColorToneValueIncreaseBreakdownLevelLimitFactory.CreateEmpty() as SpotColorToneValueIncreaseBreakdownLimit);
        return output;
    }

    public LimitBlob CreateEmptyToneSpread()
    {
        LimitBlob output = Create();
        output.ToneSpreadBreakdownLimits.Add(toneSpreadBreakdownLevelLimitFactory.CreateEmpty() as ToneSpreadBreakdownLimit);
        return output;
    }

    public LimitBlob CreateEmptyDeltaSpotColorToneValue()
    {
        LimitBlob output = Create();
        output.DeltaSpotColorToneValueBreakdownLimits.Add(deltaSpotColorToneValueBreakdownLevelLimitFactory.CreateEmpty() as DeltaSpotColorToneValueBreakdownLimit);
        return output;
    }


    /// <summary>
    /// Every public method gets its blob from here, so setup added to this method applies to each
    /// of them.
    /// </summary>
    private static LimitBlob Create()
    {
        LimitBlob output = new LimitBlob();
        return output;
    }
}
