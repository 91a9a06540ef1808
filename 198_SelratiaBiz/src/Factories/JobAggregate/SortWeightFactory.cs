/*
 * Builds SortWeight entities from explicit values, from another read-only sort weight, or from
 * fixed defaults. Every path ends in the eight-argument Create, which sets each field on an entity
 * from the base Create().
 */
namespace Selratia.Biz.Factories.JobAggregate
{
    using Selratia.Domain.Constants;
    using Selratia.Domain.DbEntities.JobAggregate.CalculationParametersBlob;
    using Selratia.Domain.Interfaces.Factory;
    using Framework.Architecture;

    public class SortWeightFactory : EntityFactoryBase<SortWeight>, ISortWeightFactory
    {
        /// <summary>
        /// Defaults by position: DEFAULT_EXPERT_SORT mode, deltaE 1000, contrast 200, metamerism
        /// indices 100, 50 and 50, cost 50 and expert system 10000.
        /// </summary>
        public SortWeight CreateEmpty()
        {
            return Create(SORT_WEIGHT_MODE.DEFAULT_EXPERT_SORT, 1000, 200, 100, 50, 50, 50, 10000);
        }

        /// <summary>
        /// After the argument's null check, the values are read through the interface getters in
        /// the same order as the explicit overload's parameters.
        /// </summary>
        public SortWeight Create(IReadOnlySortWeight sortWeight)
        {
            Check.ArgumentNullCheck(sortWeight, nameof(sortWeight), nameof(Create));
            return Create(sortWeight.GetMode(), sortWeight.GetDeltaE(), sortWeight.GetContrast(), sortWeight.GetMetamerismIndex1(), sortWeight.GetMetamerismIndex2(), sortWeight.GetMetamerismIndex3(), sortWeight.GetCost(), sortWeight.GetExpertSystem());
        }

        public SortWeight Create(SORT_WEIGHT_MODE mode, double deltaE, double contrast, double metamerismIndex1, double metamerismIndex2, double metamerismIndex3, double cost, double expertSystem)
        {
            var result = Create();
            result.Mode = mode;
            result.DeltaE = deltaE;
            result.Contrast = contrast;
            result.MetamerismIndex1 = metamerismIndex1;
            result.MetamerismIndex2 = metamerismIndex2;
            result.MetamerismIndex3 = metamerismIndex3;
            result.Cost = cost;
            result.ExpertSystem = expertSystem;

            return result;
        }
    }
}
