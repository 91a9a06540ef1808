/*
 * Returns the user wavelength from the ParametersStrengthLambdaUser parameter, or 550 when none is
 * available.
 */
using Selratia.Domain.Attributes.AttributeImplementation.Parameters;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Attributes.LimitAttributeImplementation;

namespace Selratia.Domain.Attributes.AttributeImplementation.StrengthDepth.LambdaUser
{
    public class AttrStrengthLambdaUserWavelength : AttrWithParameters<int, ParametersStrengthLambdaUser>, IJobMeasEvalAttr
    {
        protected override void InitDependencies()
        { }

        protected override int CalculateValue()
        {
            var userWl = GetParameter()?.GetUserWaveLength();
            // 550 is used whenever the null-conditional chain yields null, for example when
            // GetParameter returns null.
            return userWl ?? 550;
        }
    }
}
