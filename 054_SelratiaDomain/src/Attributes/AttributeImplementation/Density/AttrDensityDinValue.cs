/*
 * Passes the DIN density number into a compound double for limit evaluation, dropping the region
 * letter; a NaN from missing spectra passes through.
 */
using System;
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Attributes.LimitAttributeImplementation;

namespace Selratia.Domain.Attributes.AttributeImplementation.Density
{
    /// <summary>
    /// Definition::= Density DIN - 16536 or din16536 emission density
    /// </summary>
    public class AttrDensityDinValue : LimitAttribute<AttrResultCompoundDouble>, IJobMeasEvalAttr
    {
        private AttrDensityDinResult attrDensityDinResult;

        /// <summary>
        /// A missing DIN result throws here during initialisation, not during calculation.
        /// </summary>
        protected override void InitDependencies()
        {
            attrDensityDinResult = Context.GetOrCreateAttribute<AttrDensityDinResult>();
            if (attrDensityDinResult == null)
            {
                throw new Exception("Could not find AttrDensityDinResult!");
            }
            WatchDependencyChanges(attrDensityDinResult);
        }

        protected override AttrResultCompoundDouble CalculateValue()
        {
            var result = attrDensityDinResult.Value.Density;
            return CalcDoubleResultCompound(result);
        }
    }
}
