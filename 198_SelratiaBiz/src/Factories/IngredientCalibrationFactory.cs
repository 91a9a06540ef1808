/*
 * Creates blank IngredientCalibration entities through the shared base, which gives each a new
 * sequential Oid and the Added state.
 */
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.Interfaces.Factory;

namespace Selratia.Biz.Factories
{
    public class IngredientCalibrationFactory : EntityFactoryBase<IngredientCalibration>, IIngredientCalibrationFactory
    {
        #region IIngredientCalibrationFactory

        public IngredientCalibration CreateIngredientCalibration()
        {
            return Create();
        }

        #endregion
    }
}
