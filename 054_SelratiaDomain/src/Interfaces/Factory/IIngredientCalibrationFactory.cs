/*
 * Declares a factory building an IngredientCalibration of the colorant-set aggregate without
 * arguments.
 */
using Selratia.Domain.DbEntities.ColorantSetAggregate;

namespace Selratia.Domain.Interfaces.Factory
{
    public interface IIngredientCalibrationFactory : IEntityFactoryBase<IngredientCalibration>
    {
        IngredientCalibration CreateIngredientCalibration();
    }
}
