/*
 * Offsets for L, A, B, C, H and gloss, each returned as a non-nullable double.
 */
namespace Selratia.Domain.DbEntities.SampleAggregate;

public interface IHasOffset
{
    double GetOffsetLOrDefault();
    double GetOffsetAOrDefault();
    double GetOffsetBOrDefault();
    double GetOffsetCOrDefault();
    double GetOffsetHOrDefault();
    double GetOffsetGlossOrDefault();
}
