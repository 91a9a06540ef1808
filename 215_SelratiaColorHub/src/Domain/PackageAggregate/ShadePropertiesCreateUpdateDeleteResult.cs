/*
 * Carries the shade aliases created, updated and deleted by one operation as three lists, kept
 * exactly as passed in.
 */
namespace Selratia.ColorHub.Domain.PackageAggregate;

public class ShadePropertiesCreateUpdateDeleteResult(
    IList<ShadeAliasDetail> createdShadeAliases,
    IList<ShadeAliasDetail> updatedShadeAliases,
    IList<ShadeAliasDetail> deletedShadeAliases)
{
    public IList<ShadeAliasDetail> CreatedShadeAliases { get; } = createdShadeAliases;

    public IList<ShadeAliasDetail> UpdatedShadeAliases { get; } = updatedShadeAliases;

    public IList<ShadeAliasDetail> DeletedShadeAliases { get; } = deletedShadeAliases;
}
