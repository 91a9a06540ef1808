using System;
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.Levels;

namespace Selratia.Domain.Attributes.AttributeImplementation.Density
{
    /// <summary>
    /// Exposes only the CMYK region letter of the DIN density result.
    /// </summary>
    public class AttrDensityDinCmyk : AttributeCore<char>,  IJobMeasEvalAttr
    {
        private AttrDensityDinResult attrDensityDinResult;

        protected override void InitDependencies()
        {
            attrDensityDinResult = Context.GetOrCreateAttribute<AttrDensityDinResult>();
            if (attrDensityDinResult == null)
            {
                throw new Exception("Could not find AttrDensityDinResult!");
            }

            WatchDependencyChanges(attrDensityDinResult);
        }

        protected override char CalculateValue()
        {
            return attrDensityDinResult.Value.CmykRegion;
        }
    }
}
