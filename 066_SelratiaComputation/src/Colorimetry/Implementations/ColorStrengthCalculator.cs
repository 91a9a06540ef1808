/*
 * Holds colour-strength parameters and caches one result per strength method, with all computation
 * handed to a ColorStrengthCalculatorStateless. Setting ColorStrengthParameters runs
 * PreCalculateParameters, which swaps in the precalculated parameters and clears every cached
 * result. Each cached property then computes its method on first read and keeps the result until
 * parameters are set again. Parameters must be set before results are read: Result fails through
 * the private getter, while CalculateColorStrength and the cached properties pass the field on as
 * it is, even when it is null.
 */
using System;
using Selratia.Domain.Constants;
using Selratia.Domain.Computation;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Services;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Computation.Colorimetry.Implementations
{
    /// <summary>
    /// Colorstrength calculations
    /// </summary>
    public class ColorStrengthCalculator : IColorStrengthCalculator
    {
        /// <summary>
        /// The injected stateless calculator from the constructor, which every computation and
        /// parameter precalculation goes through.
        /// </summary>
        private ColorStrengthCalculatorStateless bx;

        private IColorStrengthParameters colorStrengthParameters;
        private IColorStrengthResult colorStrengthDin;
        private IColorStrengthResult colorStrengthColorDepth;
        private IColorStrengthResult colorStrengthRalletec;
        private IColorStrengthResult colorStrengthLambdaMaxSwl;
        private IColorStrengthResult colorStrengthUserSwl;
        private IColorStrengthResult colorStrengthX;
        private IColorStrengthResult colorStrengthY;
        private IColorStrengthResult colorStrengthZ;
        private IColorStrengthResult colorStrengthSum;
        private IColorStrengthResult colorStrengthWSum;
        private IColorStrengthResult colorStrengthConcentrationThickness;
        private IColorStrengthResult colorDepthSelf;

        public ColorStrengthCalculator(ColorStrengthCalculatorStateless colorStrengthCalculatorStateless) {
            bx = colorStrengthCalculatorStateless;
        }

        /// <summary>
        /// The getter is private and throws ApplicationException while no parameters are stored.
        /// </summary>
        public IColorStrengthParameters ColorStrengthParameters {
            private get {
                if (colorStrengthParameters != null)
                    return colorStrengthParameters;
                throw new ApplicationException("ColorStrength parameters not initialized");
            }
            // Every assignment, even of the same object, reruns the precalculation and clears all
            // cached results.
            set {
                colorStrengthParameters = value;
                PreCalculateParameters();
            }
        }

        /// <summary>
        /// Uncached, and it reads the field directly, so it does no initialization check.
        /// </summary>
        public IColorStrengthResult CalculateColorStrength(ColorStrengthMethodEnum method) {
            return bx.CalculateColorStrength(method, colorStrengthParameters);
        }

        /// <summary>
        /// Uncached like CalculateColorStrength, but it reads through the private getter, so it
        /// throws when parameters are unset.
        /// </summary>
        public IColorStrengthResult Result(ColorStrengthMethodEnum method) {
            return bx.CalculateColorStrength(method, ColorStrengthParameters);
        }

        /// <summary>
        /// The ?? caches the first non-null result. A method that returns null is recomputed on
        /// every read.
        /// </summary>
        public IColorStrengthResult ColorStrengthDin {
            get {
                return colorStrengthDin ?? (colorStrengthDin = CalculateColorStrength(ColorStrengthMethodEnum.ColorStrengthDin));
            }
        }

        /// <summary>
        /// The properties from here on follow the same compute-once pattern, each with its own
        /// method value.
        /// </summary>
        public IColorStrengthResult ColorStrengthColorDepth {
            get {
                if (colorStrengthColorDepth != null)
                    return colorStrengthColorDepth;
                colorStrengthColorDepth = CalculateColorStrength(ColorStrengthMethodEnum.ColorStrengthColorDepth);
                return colorStrengthColorDepth;
            }
        }

        public IColorStrengthResult ColorStrengthRalletec {
            get {
                if (colorStrengthRalletec != null)
                    return colorStrengthRalletec;
                colorStrengthRalletec = CalculateColorStrength(ColorStrengthMethodEnum.ColorStrengthRalletec);
                return colorStrengthRalletec;
            }
        }

        public IColorStrengthResult ColorStrengthLambdaMaxSwl {
            get {
                if (colorStrengthLambdaMaxSwl != null)
                    return colorStrengthLambdaMaxSwl;
                colorStrengthLambdaMaxSwl = CalculateColorStrength(ColorStrengthMethodEnum.ColorStrengthLambdaMaxSwl);
                return colorStrengthLambdaMaxSwl;
            }
        }

        public IColorStrengthResult ColorStrengthUserSwl {
            get {
                if (colorStrengthUserSwl != null)
                    return colorStrengthUserSwl;
                colorStrengthUserSwl = CalculateColorStrength(ColorStrengthMethodEnum.ColorStrengthUserSwl);
                return colorStrengthUserSwl;
            }
        }

        public IColorStrengthResult ColorStrengthX {
            get {
                if (colorStrengthX != null)
                    return colorStrengthX;
                colorStrengthX = CalculateColorStrength(ColorStrengthMethodEnum.ColorStrengthX);
                return colorStrengthX;
            }
        }

        public IColorStrengthResult ColorStrengthY {
            get {
                if (colorStrengthY != null)
                    return colorStrengthY;
                colorStrengthY = CalculateColorStrength(ColorStrengthMethodEnum.ColorStrengthY);
                return colorStrengthY;
            }
        }

        public IColorStrengthResult ColorStrengthZ {
            get {
                if (colorStrengthZ != null)
                    return colorStrengthZ;
                colorStrengthZ = CalculateColorStrength(ColorStrengthMethodEnum.ColorStrengthZ);
                return colorStrengthZ;
            }
        }

        public IColorStrengthResult ColorStrengthSum {
            get {
                if (colorStrengthSum != null)
                    return colorStrengthSum;
                colorStrengthSum = CalculateColorStrength(ColorStrengthMethodEnum.ColorStrengthSum);
                return colorStrengthSum;
            }
        }

        public IColorStrengthResult ColorStrengthWSum {
            get {
                if (colorStrengthWSum != null)
                    return colorStrengthWSum;
                colorStrengthWSum = CalculateColorStrength(ColorStrengthMethodEnum.ColorStrengthWsum);
                return colorStrengthWSum;
            }
        }

        public IColorStrengthResult ColorStrengthConcentrationThickness {
            get {
                if (colorStrengthConcentrationThickness != null)
                    return colorStrengthConcentrationThickness;
                colorStrengthConcentrationThickness =
                    CalculateColorStrength(ColorStrengthMethodEnum.ColorStrengthConcentrationThickness);
                return colorStrengthConcentrationThickness;
            }
        }

        /// <summary>
        /// Ignores the parameters and the cache and passes straight through to the stateless
        /// calculator.
        /// </summary>
        public IColorDepthLevel GetNearestColorDepthStandard(ILight light, ReadOnlyColibriSpectrum stdSpectrum) {
            return bx.GetNearestColorDepthStandard(light, stdSpectrum);
        }

        public IColorStrengthResult ColorDepthSelf {
            get {
                return colorDepthSelf ?? (colorDepthSelf = CalculateColorStrength(ColorStrengthMethodEnum.ColorDepthSelf));
            }
        }

        /// <summary>
        /// bx reads the just-assigned value through the getter. Setting null therefore throws here,
        /// after the field has already been cleared. Results are reset after the new parameters are
        /// stored so no cached value from older parameters survives.
        /// </summary>
        private void PreCalculateParameters() {
            colorStrengthParameters = bx.PreCalculateParameters(ColorStrengthParameters);
            colorStrengthDin = null;
            colorStrengthColorDepth = null;
            colorStrengthRalletec = null;
            colorStrengthLambdaMaxSwl = null;
            colorStrengthUserSwl = null;
            colorStrengthX = null;
            colorStrengthY = null;
            colorStrengthZ = null;
            colorStrengthSum = null;
            colorStrengthWSum = null;
            colorStrengthConcentrationThickness = null;
            colorDepthSelf = null;
        }
    }
}
