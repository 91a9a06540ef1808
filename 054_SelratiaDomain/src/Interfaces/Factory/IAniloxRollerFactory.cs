/*
 * Creates anilox rollers from an id, a line count with its unit, a volume with its unit, supplier
 * name and id, a printing press id and an optional print unit number.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorantSetAggregate;

namespace Selratia.Domain.Interfaces.Factory
{
    public interface IAniloxRollerFactory : IEntityFactoryBase<AniloxRoller>
    {
        /// <summary>
        ///     Use with caution!
        ///     This automatically generates a non-unique name.
        /// </summary>
        AniloxRoller CreateWithGeneratedName(
            string id,
            RollerLinesUnit rollerLinesUnit,
            double lines,
            RollerVolumeUnit rollerVolumeUnit,
            double volume,
            string supplier,
            string supplierId,
            string printingPressId,
            int? printUnitNumber);

        /// <summary>
        /// Takes the same inputs as CreateWithGeneratedName plus a name given by the caller, so the
        /// caller is responsible for whether that name is unique.
        /// </summary>
        AniloxRoller Create(
            string name,
            string id,
            RollerLinesUnit rollerLinesUnit,
            double lines,
            RollerVolumeUnit rollerVolumeUnit,
            double volume,
            string supplier,
            string supplierId,
            string printingPressId,
            int? printUnitNumber);
    }
}
