/*
 * Binds AttrColorStrengthBase to an injected IColorStrengthUserWavelengthCalculator through the
 * ColorStrengthCalculator override and passes the logger to the base. The LambdaUser reader
 * attributes read its ColorStrengthResultDto value.
 */
using Selratia.Compute.Abstractions.Common;
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Domain.Attributes.Levels;
using Selratia.Framework.Interfaces;

namespace Selratia.Domain.Attributes.AttributeImplementation.StrengthDepth.LambdaUser
{
    public class AttrStrengthLambdaUserResult : AttrColorStrengthBase, IJobMeasEvalAttr
    {
        private readonly IColorStrengthUserWavelengthCalculator colorStrengthUserWavelengthCalculator;

        public AttrStrengthLambdaUserResult(IColibriLogger selratiaLogger, IColorStrengthUserWavelengthCalculator colorStrengthUserWavelengthCalculator) : base(selratiaLogger)
        {
            this.colorStrengthUserWavelengthCalculator = colorStrengthUserWavelengthCalculator;
        }
        /// <summary>
        /// The injected calculator interface must be assignable to IColorStrengthCalculator for
        /// this getter to compile.
        /// </summary>
        protected override IColorStrengthCalculator ColorStrengthCalculator
        {
            get { return colorStrengthUserWavelengthCalculator; }
        }
    }
}
