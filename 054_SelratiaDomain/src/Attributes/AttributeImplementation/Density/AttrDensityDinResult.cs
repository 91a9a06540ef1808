/*
 * Computes DIN density by fixing the filter standard to DIN, which routes the shared base
 * calculation to the DIN calculator.
 */
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Compute.Abstractions.Enums;
using Selratia.Framework.Interfaces;

namespace Selratia.Domain.Attributes.AttributeImplementation.Density
{
    /// <summary>
    /// Definition::= Density DIN - 16536 or din16536 emission density
    /// </summary>
    public class AttrDensityDinResult : AttrDensityBase
    {
        public AttrDensityDinResult(IColibriLogger logger, IDensitometryCalculator densitometryCalculator, IDinDensitometryCalculator dinDensitometryCalculator) : base(logger, densitometryCalculator, dinDensitometryCalculator)
        {
        }

        /// <summary>
        /// The standard is constant, so this attribute does not depend on density settings.
        /// </summary>
        protected override DensitometryFilterStandardEnum DensityFilterType => DensitometryFilterStandardEnum.DIN;
    }
}
