/*
 * Holds the observer and illuminant used by IlluminantControl, starting from
 * CoordCalcConditionImpl.DEFAULT_COORD_CALC_COND.
 */
using Selratia.Biz.Interfaces;
using Selratia.Colorimetry;
using Selratia.Utils;

namespace Selratia.Controls.UI
{
    /// <summary>
    /// Представляет слой данных для компонента IlluminantControl
    /// </summary>
    public class IlluminantModel : DataModel
    {
        private ICoordCalcCondition coordCalcCondition = CoordCalcConditionImpl.DEFAULT_COORD_CALC_COND;

        /// <summary>
        /// Наблюдатель и источник света
        /// </summary>
        public ICoordCalcCondition CoordCalcCondition
        {
            get { return coordCalcCondition; }
            set
            {
                // An assignment equal to the current condition does nothing and raises no event.
                // Otherwise a new CoordCalcConditionImpl built from the value is stored and passed
                // to FireValueChanged, rather than the caller's instance.
                if(value.Equals(coordCalcCondition) == false)
                {
                    coordCalcCondition = new CoordCalcConditionImpl(value);
                    FireValueChanged(coordCalcCondition);
                }
            }
        }
    }
}
