/*
 * Adds a contrast setter to the contrast-or-default getter.
 */
namespace Selratia.Domain.DbEntities.SampleAggregate;

public interface ICanSetContrast : IHasContrast
{
    void SetContrast(double newContrast);
}
