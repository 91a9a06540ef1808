/*
 * Supplies AttrColorStrengthBase with an IColorStrengthRelativeStrengthSwlCalculator through the
 * ColorStrengthCalculator override and forwards the logger to the base. The LambdaMax reader
 * attributes consume its ColorStrengthResultDto value.
 */
using Selratia.Compute.Abstractions.Common;
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Domain.Attributes.Levels;
using Selratia.Framework.Interfaces;

namespace Selratia.Domain.Attributes.AttributeImplementation.StrengthDepth.LambdaMax
{
    public class AttrStrengthLambdaMaxResult : AttrColorStrengthBase, IJobMeasEvalAttr
    {
        private readonly IColorStrengthRelativeStrengthSwlCalculator colorStrengthRelativeStrengthSwlCalculator;

        public AttrStrengthLambdaMaxResult(IColibriLogger selratiaLogger, IColorStrengthRelativeStrengthSwlCalculator colorStrengthRelativeStrengthSwlCalculator) : base(selratiaLogger)
        {
            this.colorStrengthRelativeStrengthSwlCalculator = colorStrengthRelativeStrengthSwlCalculator;
        }
        /// <summary>
        /// The calculator returned here sets this class apart from the Sum, Wsum and LambdaUser
        /// result classes, which otherwise have the same shape.
        /// </summary>
        protected override IColorStrengthCalculator ColorStrengthCalculator
        {
            get { return colorStrengthRelativeStrengthSwlCalculator; }
        }
    }
}
