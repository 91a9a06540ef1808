/*
 * Turns a colour-strength method into a spectrum adjustment mode with one explicit case per
 * member. Each ColorStrengthMethodEnum value maps to the SpectrumAdjustmentModeEnum value of the
 * same name, and any other value throws.
 */
using System;

using Selratia.Compute.Abstractions.Enums;

namespace Selratia.Compute.Infrastructure.Common
{
    public static  class ColorStrengthMethodEnumExtension
    {
        /// <summary>
        /// The mapping is case by case rather than by numeric value, so the result does not depend
        /// on how either enum orders or numbers its members.
        /// </summary>
        public static SpectrumAdjustmentModeEnum GetSpectrumAdjustmentModeEnum(this ColorStrengthMethodEnum colorStrengthMethod)
        {
            switch(colorStrengthMethod)
            {
                case ColorStrengthMethodEnum.TinctorialStrength:
                    return SpectrumAdjustmentModeEnum.TinctorialStrength;
                case ColorStrengthMethodEnum.TinctorialStrengthRed:
                    return SpectrumAdjustmentModeEnum.TinctorialStrengthRed;
                case ColorStrengthMethodEnum.TinctorialStrengthGreen:
                    return SpectrumAdjustmentModeEnum.TinctorialStrengthGreen;
                case ColorStrengthMethodEnum.TinctorialStrengthBlue:
                    return SpectrumAdjustmentModeEnum.TinctorialStrengthBlue;
                case ColorStrengthMethodEnum.TinctorialStrengthRedSqrtKSQuotient:
                    return SpectrumAdjustmentModeEnum.TinctorialStrengthRedSqrtKSQuotient;
                case ColorStrengthMethodEnum.TinctorialStrengthGreenSqrtKSQuotient:
                    return SpectrumAdjustmentModeEnum.TinctorialStrengthGreenSqrtKSQuotient;
                case ColorStrengthMethodEnum.TinctorialStrengthBlueSqrtKSQuotient:
                    return SpectrumAdjustmentModeEnum.TinctorialStrengthBlueSqrtKSQuotient;
                case ColorStrengthMethodEnum.TinctorialStrengthKSSample:
                    return SpectrumAdjustmentModeEnum.TinctorialStrengthKSSample;
                case ColorStrengthMethodEnum.Brightness:
                    return SpectrumAdjustmentModeEnum.Brightness;
                case ColorStrengthMethodEnum.K:
                    return SpectrumAdjustmentModeEnum.K;
                case ColorStrengthMethodEnum.Reflectance:
                    return SpectrumAdjustmentModeEnum.Reflectance;
                // None has its own case, so a method of None yields mode None rather than an
                // exception.
                case ColorStrengthMethodEnum.None:
                    return SpectrumAdjustmentModeEnum.None;
                default:
                    // Reached by any value outside the listed members, such as an integer cast to
                    // the enum; the exception carries the parameter name and the value. A member
                    // added to ColorStrengthMethodEnum needs its own case above or it ends up
                    // here.
                    throw new ArgumentOutOfRangeException("colorStrengthMethod",colorStrengthMethod,null);
            }
        }
    }
}
