/*
 * After colorant sets are loaded, turns the stored string fields of every optical data record
 * reachable through each set's ingredients into arrays, using the spectrum encrypter. Omega and
 * Tau are converted every time. Br and Param0 to Param4 are converted only when their strings are
 * present; otherwise the matching arrays are left as they were. SaveOpticalDataHandler does the
 * reverse.
 */
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.Interfaces.Computation;

namespace Selratia.Persistence.Common.Handlers.ColorantSetHandler
{
    public class LoadOpticalDataHandler<TEntity> : GenericHandler<TEntity> where TEntity : ColorantSet
    {
        private readonly ISpectrumEncrypter encrypter;

        public LoadOpticalDataHandler(ISpectrumEncrypter encrypter)
        {
            this.encrypter = encrypter;
        }

        protected override void DoWork(IList<TEntity> colorantSets)
        {
            // Flattens the sets to their ingredient entries and then to each ingredient's optical
            // data, so a record is visited once for each entry that reaches it.
            foreach (var od in colorantSets.SelectMany(colorantSet => colorantSet.ColorantSetIngredient,
                         (colorantSet, csI) => new { colorantSet, csI })
                         .SelectMany(c => c.csI.Ingredient.OpticalDatas, (c, od) => od))
            {
                // Omega and Tau have no null check, unlike the optional fields below.
                od.OmegaArray = encrypter.SpectrumStringToArray(od.Omega);
                od.TauArray = encrypter.SpectrumStringToArray(od.Tau);
                if (od.Br is not null)
                {
                    od.BrArray = encrypter.SpectrumStringToArray(od.Br);
                }

                if (od.Param0 is not null)
                {
                    od.Param0Array = encrypter.SpectrumStringToArray(od.Param0);
                }

                if (od.Param1 is not null)
                {
                    od.Param1Array = encrypter.SpectrumStringToArray(od.Param1);
                }

                if (od.Param2 is not null)
                {
                    od.Param2Array = encrypter.SpectrumStringToArray(od.Param2);
                }

                if (od.Param3 is not null)
                {
                    od.Param3Array = encrypter.SpectrumStringToArray(od.Param3);
                }

                if (od.Param4 is not null)
                {
                    od.Param4Array = encrypter.SpectrumStringToArray(od.Param4);
                }
            }
        }
    }
}
