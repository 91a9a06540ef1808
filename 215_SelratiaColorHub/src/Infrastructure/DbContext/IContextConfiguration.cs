/*
 * Common contract for entity configurators: Configure applies one entity's mapping rules.
 */
using Microsoft.EntityFrameworkCore;

namespace Selratia.ColorHub.Infrastructure.DbContext;

public interface IContextConfiguration
{
    void Configure();
}
