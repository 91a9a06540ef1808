/*
 * Adds setters for the L, A, B, C and H offsets; the gloss offset has a getter only.
 */
namespace Selratia.Domain.DbEntities.SampleAggregate;

public interface ICanSetOffset : IHasOffset
{
    void SetOffsetL(double newOffsetL);
    void SetOffsetA(double newOffsetA);
    void SetOffsetB(double newOffsetB);
    void SetOffsetC(double newOffsetC);
    void SetOffsetH(double newOffsetH);
}
