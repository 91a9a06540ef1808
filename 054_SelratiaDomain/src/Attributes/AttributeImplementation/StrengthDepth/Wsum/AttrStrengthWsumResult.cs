/*
 * Binds AttrColorStrengthBase to an injected IColorStrengthRelativeStrengthWsumCalculator through
 * the ColorStrengthCalculator override and passes the logger to the base. The Wsum reader
 * attributes consume its ColorStrengthResultDto value.
 */
using Selratia.Compute.Abstractions.Common;
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Domain.Attributes.Levels;
using Selratia.Framework.Interfaces;

namespace Selratia.Domain.Attributes.AttributeImplementation.StrengthDepth.Wsum
{
    public class AttrStrengthWsumResult : AttrColorStrengthBase, IJobMeasEvalAttr
    {
        private readonly IColorStrengthRelativeStrengthWsumCalculator colorStrengthRelativeStrengthWSumCalculator;

        public AttrStrengthWsumResult(IColibriLogger selratiaLogger, IColorStrengthRelativeStrengthWsumCalculator colorStrengthRelativeStrengthWSumCalculator) : base(selratiaLogger)
        {
            this.colorStrengthRelativeStrengthWSumCalculator = colorStrengthRelativeStrengthWSumCalculator;
        }
        /// <summary>
        /// Returns the instance stored by the constructor; the calculator type is what marks this
        /// as the Wsum variant.
        /// </summary>
        protected override IColorStrengthCalculator ColorStrengthCalculator
        {
            get { return colorStrengthRelativeStrengthWSumCalculator; }
        }
    }
}
