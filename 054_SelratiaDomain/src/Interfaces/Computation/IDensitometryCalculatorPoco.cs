using System;

namespace Selratia.Domain.Interfaces.Computation;

/// <summary>
/// Density calculations for print: conversion between density and reflectance spectra, dot gain,
/// and filter-weighted densities.
/// </summary>
public interface IDensitometryCalculatorPoco
{
    /// <summary>
    /// Converts reflectance to density relative to the substrate.
    /// </summary>
    double[] GetDensitySpectrum(double[] sampleSpectrum, double[] substrateSpectrum);


    /// <summary>
    /// Inverse of GetDensitySpectrum, using the same substrate spectrum.
    /// </summary>
    double[] GetSampleSpectrum(double[] densitySpectrum, double[] substrateSpectrum);

    /// <summary>
    ///     Returns the dotgain for a Printing Press. (print AS Bad standard)
    /// </summary>
    /// <param name="breakdownLevelPercent">
    ///     Breakdown level refering to AS Bad standard. 25 for amplitude screening,
    ///     16 for frequency screening
    /// </param>
    /// <param name="filterStandard">"T","E","DIN","DIN NB" or "" for no density weighting</param>
    /// <param name="cmyk">returns c,m,y or k (most often used when filter standard is de exempli)</param>
    double
        DotGain(double[] substrate, double[] fulltoneStandard,
            double[] fulltoneSample, double[] sample,
            double breakdownLevelPercent, string filterStandard,
            bool relativeMode, out char cmyk);

    /// <summary>
    ///     returns the CMYK density of the given spectral array in relative or absolute mode.
    /// </summary>
    /// <param name="substrate">Substrate spectrum</param>
    /// <param name="sample">sample spectrum</param>
    /// <param name="relativeMode">true if relative standard is required.</param>
    double DensityLambda(double[] substrate,
        double[] sample,
        int lambda,
        bool relativeMode);

    /// <summary>
    ///     returns the CMYK density of the given spectral array in relative or absolute mode.
    /// </summary>
    double DensityLambdaMax(double[] substrate,
        double[] sample,
        bool relativeMode,
        out int lambdaMax);


    /// <summary>
    ///     Returns the density using either the DIN far standard for printing or the spektral density T.
    /// </summary>
    /// <param name="filterStandard">"T","E","DIN","DIN NB" or "" for no density weighting</param>
    /// <param name="cmyk">returns c,m,y or k (most often used when FilterStandard is e.g "T20010" (with pol) or "DIN16536NB")</param>
    double
        Density(double[] substrate,
            double[] sample, string filterStandard,
            bool relativeMode, out char cmyk);

    /// <summary>
    ///     Returns the density using either the DIN far standard for printing or the spectral density T.
    ///     This method assigns existing CMYK parameter to Density.Cmyk.
    /// </summary>
    /// <param name="filterStandard">"T","E","DIN","DIN NB" or "" for no density weighting</param>
    /// <param name="cmyk">c,m,y or k</param>
    double Density(double[] substrate, double[] sample,
        string filterStandard, char cmyk);


    /// <summary>
    /// Relative-mode overload with the CMYK channel given by the caller rather than detected.
    /// </summary>
    double Density(double[] substrate,
        double[] sample,
        string filterStandard,
        bool relativeMode,
        char cmyk);


    /// <summary>
    ///     Returns the density using either the DIN far standard for printing or the spectral density T.
    /// </summary>
    /// <param name="standard">sample density of overprint color (i.e. cp+ym) for mixed densities!</param>
    double Density(double[] substrate,
        double[] standard,
        double[] sample, IEquatable<string> filterStandard,
        bool relativeMode, out char cmyk);


    /// <summary>
    ///     Returns the density using either the DIN far standard for printing or the spectral density T.
    /// </summary>
    /// <param name="filterStandard">"T","E","DIN","DIN NB"</param>
    double[] Density(double[] substrate, double[] sample, IEquatable<string> filterStandard,
        bool relativeMode);

    /// <summary>
    ///     Guesses the CMYK component of the printer standard
    /// </summary>
    /// <param name="standard">spectral reflectance data (inversted reflectance, k)</param>
    char CmykRegion(double[] standard);

    /// <summary>
    /// Filter standard names to pass as the filterStandard argument of the Density methods.
    /// </summary>
    string FilterStandardStatusT { get; }
    string FilterStandardStatusE { get; }
    string FilterStandardDin { get; }
}
