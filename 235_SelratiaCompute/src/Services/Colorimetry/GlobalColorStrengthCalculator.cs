/*
 * Selects a colour-strength calculator by method enum and runs it on the given parameters. Each
 * call creates a fresh calculator instance, so no state carries between calls.
 */
namespace Selratia.Compute.Services.Colorimetry;

using System;
using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Compute.Abstractions.Enums;

    public class GlobalColorStrengthCalculator : IGlobalColorStrengthCalculator
    {
        public ColorStrengthResultDto CalculateColorStrength(ColorStrengthMethodEnum method,ColorStrengthParametersDto colorStrengthParameters)
        {
            ColorStrengthResultDto result;
            switch (method)
            {
                // Each case maps one enum value to one calculator class, and the names do not
                // always match. ColorStrengthDin runs the ISO 787-26 calculator, and
                // ColorStrengthColorDepth runs the Fati colour-depth calculator.
                case ColorStrengthMethodEnum.ColorStrengthDin:
                    result = new ColorStrengthIso787_26Calculator().Calculate(colorStrengthParameters);
                    break;
                case ColorStrengthMethodEnum.ColorStrengthColorDepth:
                    result = new ColorStrengthColorDepthFatiCalculator().Calculate(colorStrengthParameters);
                    break;
                case ColorStrengthMethodEnum.ColorStrengthRalletec:
                    result = new ColorStrengthRalletecCalculator().Calculate(colorStrengthParameters);
                    break;
                // The LambdaMaxSwl method runs the relative-strength Swl calculator, and UserSwl
                // runs the user-wavelength calculator.
                case ColorStrengthMethodEnum.ColorStrengthLambdaMaxSwl :
                    result = new ColorStrengthRelativeStrengthSwlCalculator().Calculate(colorStrengthParameters);
                    break;
                case ColorStrengthMethodEnum.ColorStrengthUserSwl :
                    result = new ColorStrengthUserWavelengthCalculator().Calculate(colorStrengthParameters);
                    break;
                case ColorStrengthMethodEnum.ColorStrengthX :
                    result = new ColorStrengthXCalculator().Calculate(colorStrengthParameters);
                    break;
                // The Y and Z calculators read indices 3 and 4 of the shared Strengths array.
                case ColorStrengthMethodEnum.ColorStrengthY :
                    result = new ColorStrengthYCalculator().Calculate(colorStrengthParameters);
                    break;
                case ColorStrengthMethodEnum.ColorStrengthZ :
                    result = new ColorStrengthZCalculator().Calculate(colorStrengthParameters);
                    break;
                case ColorStrengthMethodEnum.ColorStrengthSum :
                    result = new ColorStrengthRelativeStrengthSumCalculator().Calculate(colorStrengthParameters);
                    break;
                case ColorStrengthMethodEnum.ColorStrengthWsum :
                    result = new ColorStrengthRelativeStrengthWsumCalculator().Calculate(colorStrengthParameters);
                    break;
                case ColorStrengthMethodEnum.ColorStrengthConcentrationThickness :
                    result = new ColorStrengthConcentrationThicknessCalculator().Calculate(colorStrengthParameters);
                    break;
                // ColorDepthSelf runs its own self-referenced Fati variant, not the
                // ColorStrengthColorDepth calculator.
                case ColorStrengthMethodEnum.ColorDepthSelf :
                    result = new ColorStrengthColorDepthSelfFatiCalculator().Calculate(colorStrengthParameters);
                    break;
                case ColorStrengthMethodEnum.ColorStrengthDin55603V2003Dash01 :
                    result = new ColorStrengthDin55603V2003Dash01Calculator().Calculate(colorStrengthParameters);
                    break;
                // With None, the method returns null instead of a result, and callers must handle
                // that.
                case ColorStrengthMethodEnum.None :
                    result = null;
                    break;
                // Any enum value without a case, including ones added later, throws instead of
                // returning null.
                default:
                    throw new ArgumentException();
            }
            return result;
        }
    }
