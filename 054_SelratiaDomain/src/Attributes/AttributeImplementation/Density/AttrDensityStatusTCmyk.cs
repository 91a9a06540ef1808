/*
 * Exposes only the region letter of the Status T density result: C, M, Y or K, or a blank when no
 * region was found or spectra were missing.
 */
using System;
using Selratia.Domain.Attributes.Levels;

namespace Selratia.Domain.Attributes.AttributeImplementation.Density
{
    public class AttrDensityStatusTCmyk : AttributeCore<char>,  IJobMeasEvalAttr
    {
        private AttrDensityStatusTResult attrDensityStatusTResult;

        /// <summary>
        /// Throws during initialisation if the Status T result is missing.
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

        protected override char CalculateValue()
        {
            return attrDensityStatusTResult.Value.CmykRegion;
        }
    }
}
