/*
 * Builds an EvmeriaControlAniloxRoller from a stored AniloxRoller entity by copying its fields
 * into a fresh object. No state is kept between calls, so each Create returns a new, independent
 * instance.
 */
using Selratia.DORRORO.Colibri.Domain.Interfaces;
using Selratia.DORRORO.Colibri.Domain.Objects;
using Selratia.Domain.DbEntities.ColorantSetAggregate;

namespace Selratia.DORRORO.Colibri.Biz.Factories;
public class EvmeriaControlAniloxRollerFactory : IEvmeriaControlAniloxRollerFactory
{
    public EvmeriaControlAniloxRoller Create(AniloxRoller aniloxRoller)
    {
        var evmeriaControlAniloxRoller = new EvmeriaControlAniloxRoller();
        CopyValues(aniloxRoller, evmeriaControlAniloxRoller);
        return evmeriaControlAniloxRoller;
    }

    private static void CopyValues(AniloxRoller aniloxRoller, EvmeriaControlAniloxRoller evmeriaControlAniloxRoller)
    {
        evmeriaControlAniloxRoller.Name = aniloxRoller.Name;
        evmeriaControlAniloxRoller.AniloxRollerId = aniloxRoller.Id;
        evmeriaControlAniloxRoller.CreationDate = aniloxRoller.CreationDate;
        evmeriaControlAniloxRoller.ModificationDate = aniloxRoller.ModificationDate;
        // Lines is cast to int, and both unit values are reduced to their DisplayName strings, so
        // the result carries plain text units rather than the unit objects. A null unit here would
        // throw.
        evmeriaControlAniloxRoller.Lines = (int)aniloxRoller.Lines;
        evmeriaControlAniloxRoller.LinesUnit = aniloxRoller.LinesUnit.DisplayName;
        evmeriaControlAniloxRoller.PrintUnitNumber = aniloxRoller.PrintUnitNumber;
        evmeriaControlAniloxRoller.PrintingPressId = aniloxRoller.PrintingPressId;
        evmeriaControlAniloxRoller.Supplier = aniloxRoller.Supplier;
        evmeriaControlAniloxRoller.SupplierId = aniloxRoller.SupplierId;
        evmeriaControlAniloxRoller.Volume = aniloxRoller.Volume;
        evmeriaControlAniloxRoller.VolumeUnit = aniloxRoller.VolumeUnit.DisplayName;
    }
}
