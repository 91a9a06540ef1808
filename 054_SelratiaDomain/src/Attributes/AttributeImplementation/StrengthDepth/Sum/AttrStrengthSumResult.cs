/*
 * Gives AttrColorStrengthBase an IColorStrengthRelativeStrengthSumCalculator through the
 * ColorStrengthCalculator override and forwards the logger to the base constructor. The Sum reader
 * attributes read the resulting ColorStrengthResultDto value.
 */
using Selratia.Compute.Abstractions.Common;
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Attributes.LimitAttributeImplementation;
using Selratia.Framework.Interfaces;

namespace Selratia.Domain.Attributes.AttributeImplementation.StrengthDepth.Sum
{
    public class AttrStrengthSumResult : AttrColorStrengthBase, IJobMeasEvalAttr
    {
        private readonly IColorStrengthRelativeStrengthSumCalculator colorStrengthRelativeStrengthSumCalculator;

        public AttrStrengthSumResult(IColibriLogger selratiaLogger, IColorStrengthRelativeStrengthSumCalculator colorStrengthRelativeStrengthSumCalculator) : base(selratiaLogger)
        {
            this.colorStrengthRelativeStrengthSumCalculator = colorStrengthRelativeStrengthSumCalculator;
        }

        /// <summary>
        /// Choosing this calculator is what separates the Sum result from the LambdaMax, LambdaUser
        /// and Wsum result classes of the same shape.
        /// </summary>
        protected override IColorStrengthCalculator ColorStrengthCalculator
        {
            get { return colorStrengthRelativeStrengthSumCalculator; }
        }
    }
}
