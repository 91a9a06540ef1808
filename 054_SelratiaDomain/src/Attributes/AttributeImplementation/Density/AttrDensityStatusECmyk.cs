/*
 * Exposes only the region letter of the Status E density result: C, M, Y or K, or a blank when no
 * region was found or spectra were missing.
 */
using Selratia.Domain.Attributes.Levels;

namespace Selratia.Domain.Attributes.AttributeImplementation.Density
{
    public class AttrDensityStatusECmyk : AttributeCore<char>,  IJobMeasEvalAttr
    {
        private AttrDensityStatusEResult attrDensityStatusEResult;

        /// <summary>
        /// Throws during initialisation if the Status E result is missing.
        /// </summary>
        protected override void InitDependencies()
        {
            attrDensityStatusEResult = Context.GetOrCreateAttribute<AttrDensityStatusEResult>();
            if (attrDensityStatusEResult == null)
            {
                throw new System.Exception("AttrDensityAnsiEResult was null");
            }

            WatchDependencyChanges(attrDensityStatusEResult);
        }

        protected override char CalculateValue()
        {
            return attrDensityStatusEResult.Value.CmykRegion;
        }
    }
}
