/*
 * Before colorant sets are saved, writes the array fields of every optical data record reachable
 * through the sets' ingredients back into their string fields with the spectrum encrypter,
 * reversing LoadOpticalDataHandler.
 */
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.Interfaces.Computation;

namespace Selratia.Persistence.Common.Handlers.ColorantSetHandler;

public class SaveOpticalDataHandler<TEntity>(ISpectrumEncrypter encrypter)
    : GenericHandler<TEntity> where TEntity : ColorantSet
{
    protected override void DoWork(IList<TEntity> colorantSets)
    {
        foreach (var od in colorantSets.SelectMany(colorantSet => colorantSet.ColorantSetIngredient,
                     (colorantSet, csI) => new { colorantSet, csI })
                     .SelectMany(c => c.csI.Ingredient.OpticalDatas, (c, od) => od))
        {
            // Omega and Tau are written for every record, with no null check on their arrays.
            od.Omega = encrypter.SpectrumArrayToString(od.OmegaArray);
            od.Tau = encrypter.SpectrumArrayToString(od.TauArray);
            // The optional fields are only overwritten when their arrays exist; with a null array,
            // the string already stored is kept rather than cleared.
            if (od.BrArray is not null)
            {
                od.Br = encrypter.SpectrumArrayToString(od.BrArray);
            }

            if (od.Param0Array is not null)
            {
                od.Param0 = encrypter.SpectrumArrayToString(od.Param0Array);
            }

            if (od.Param1Array is not null)
            {
                od.Param1 = encrypter.SpectrumArrayToString(od.Param1Array);
            }

            if (od.Param2Array is not null)
            {
                od.Param2 = encrypter.SpectrumArrayToString(od.Param2Array);
            }

            if (od.Param3Array is not null)
            {
                od.Param3 = encrypter.SpectrumArrayToString(od.Param3Array);
            }

            if (od.Param4Array is not null)
            {
                od.Param4 = encrypter.SpectrumArrayToString(od.Param4Array);
            }
        }
    }
}
