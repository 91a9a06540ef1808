using Microsoft.EntityFrameworkCore;

namespace Selratia.ColorHub.Infrastructure.DbContext;

/// <summary>
/// Common entry point so each entity mapping can be applied uniformly.
/// </summary>
public interface IContextConfiguration
{
    void Configure();
}
