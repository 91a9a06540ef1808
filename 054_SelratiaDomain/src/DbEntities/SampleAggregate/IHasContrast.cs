/*
 * Reads contrast as a non-nullable double through the OrDefault getter.
 */
namespace Selratia.Domain.DbEntities.SampleAggregate;

public interface IHasContrast
{
    double GetContrastOrDefault();
}
