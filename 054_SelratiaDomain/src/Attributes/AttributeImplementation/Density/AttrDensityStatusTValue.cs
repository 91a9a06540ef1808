/*
 * Passes the Status T density number into a compound double for limit evaluation, dropping the
 * region letter; a NaN from missing spectra passes through.
 */
using System;
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Attributes.LimitAttributeImplementation;

namespace Selratia.Domain.Attributes.AttributeImplementation.Density
{
    public class AttrDensityStatusTValue : LimitAttribute<AttrResultCompoundDouble>, IJobMeasEvalAttr
    {
        private AttrDensityStatusTResult attrDensityStatusTResult;

        /// <summary>
        /// A missing Status T result throws here during initialisation, not during calculation.
        /// </summary>
        protected override void InitDependencies()
        {
            attrDensityStatusTResult = Context.GetOrCreateAttribute<AttrDensityStatusTResult>();
            if (attrDensityStatusTResult == null)
            {
                throw new Exception("Could not find AttrDensityAnsiTResult!");
            }
            WatchDependencyChanges(attrDensityStatusTResult);
        }

        protected override AttrResultCompoundDouble CalculateValue()
        {
            var result = attrDensityStatusTResult.Value.Density;
            return CalcDoubleResultCompound(result);
        }
    }
}
