/*
 * Reports the complement of opacity: 100 minus the percentage that the injected opacity calculator
 * returns for an over-white and over-black spectrum pair.
 */
using Selratia.Compute.Abstractions.Common;
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using System;

namespace Selratia.Compute.Services.Colorimetry;

public class InverseOpacityCalculator : IInverseOpacityCalculator
{
    private IOpacityCalculator opacityCalculator;

    public InverseOpacityCalculator(IOpacityCalculator opacityCalculator)
    {
        this.opacityCalculator = opacityCalculator;
    }

    public double Calculate(SpectrumDto overwhiteSpectrumDto, SpectrumDto overblackSpectrumDto)
    {
        ArgumentNullException.ThrowIfNull(overwhiteSpectrumDto, nameof(overwhiteSpectrumDto));
        // A missing over-black spectrum yields NaN rather than an exception, unlike a missing
        // over-white one.
        if (overblackSpectrumDto == null)
        {
            return double.NaN;
        }

        double opacity = opacityCalculator.Calculate(overwhiteSpectrumDto, overblackSpectrumDto);
        if (double.IsNaN(opacity))
        {
            return double.NaN;
        }

        // Example: opacity 90 gives 10. NaN from the calculator is passed on as NaN.
        return 100 - opacity;
    }
}
