/*
 * Computes Status T density by fixing the filter standard to T, which the shared base passes to
 * the general densitometry calculator.
 */
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Compute.Abstractions.Enums;
using Selratia.Framework.Interfaces;

namespace Selratia.Domain.Attributes.AttributeImplementation.Density
{
    public class AttrDensityStatusTResult : AttrDensityBase
    {
        public AttrDensityStatusTResult(IColibriLogger logger, IDensitometryCalculator densitometryCalculator, IDinDensitometryCalculator dinDensitometryCalculator) :
            base(logger, densitometryCalculator, dinDensitometryCalculator)
        {
        }

        /// <summary>
        /// The standard is constant, so this attribute ignores the density parameter.
        /// </summary>
        protected override DensitometryFilterStandardEnum DensityFilterType => DensitometryFilterStandardEnum.T;
    }
}
