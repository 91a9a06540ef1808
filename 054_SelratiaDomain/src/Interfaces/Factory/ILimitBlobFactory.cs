/*
 * Declares parameterless creators for empty LimitBlob instances, one general and four for the
 * specific limit kinds the method names give.
 */
using Selratia.Domain.DbEntities.SampleAggregate;

namespace Selratia.Domain.Interfaces.Factory
{
    public interface ILimitBlobFactory
    {
        LimitBlob CreateEmpty();
        LimitBlob CreateEmptyDotGain();
        LimitBlob CreateEmptySpotColorToneValueIncrease();
        LimitBlob CreateEmptyToneSpread();
        LimitBlob CreateEmptyDeltaSpotColorToneValue();
    }
}
