/*
 * Declares read-only calculation settings: K1 to K3, a filter status, relative-mode flags for the
 * filter and four density variants, an illuminant list, the chosen illuminant and the observer.
 */
using System;
using System.Collections.Generic;

namespace Selratia.Biz.Interfaces
{
    public interface ICalculationParameters
    {

        double K1 { get; }

        double K2 { get; }

        double K3 { get; }

        String FilterStatus { get; }

        Boolean FilterRelativeMode { get; }

        Boolean DensityLambdaMaxRelativeMode { get; }

        Boolean DensityDinRelativeMode { get; }

        Boolean DensityIsoERelativeMode { get; }

        Boolean DensityIsoTRelativeMode { get; }

        IList<String> Illuminants { get; }

        String Illuminant { get; }

        Int32 Observer { get; }

    }
}
