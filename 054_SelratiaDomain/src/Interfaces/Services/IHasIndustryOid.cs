/*
 * Marks a type that exposes a read-only industry Guid.
 */
namespace Selratia.Domain.Interfaces.Services;

public interface IHasIndustryOid
{
    Guid IndustryOid { get; }
}
