/*
 * Holds one input measurement row for the comparison view: its number, outlier status, color
 * values, gloss, opacity, contrast, and the Oid and spectrum of its over-white and over-black
 * parts. It is a plain holder with two factories, one that leaves everything at its default and
 * one that sets every property.
 */
using System;
using Selratia.Domain.Constants;

namespace Selratia.Ui.Widgets.MeasurementsComparison.Models;

public class InputMeasurementModel
{
    /// <summary>
    /// Creates a new empty instance of the <see cref="InputMeasurementModel"/> class.
    /// </summary>
    /// <returns>A new instance of the <see cref="InputMeasurementModel"/> class</returns>
    public static InputMeasurementModel Create()
    {
        // Leaves every property at its default: Number is 0, and the nullable values, Oids and
        // arrays are null.
        return new InputMeasurementModel();
    }

    /// <summary>
    /// Creates a new instance of the <see cref="InputMeasurementModel"/> class with the specified parameters.
    /// </summary>
    public static InputMeasurementModel Create(
        int number,
        OutlierStatus? outlier,
        double? deltaE,
        double? deltaL,
        double? deltaA,
        double? deltaB,
        double? l,
        double? a,
        double? b,
        double? c,
        double? h,
        double? gloss,
        double? opacity,
        double? contrast,
        Guid? overWhiteOid,
        double[] overWhiteSpectraData,
        Guid? overBlackOid,
        double[] overBlackSpectraData)
    {
        // Copies each argument into its same-named property without checks or derivation; the
        // arrays keep the caller's reference.
        return new InputMeasurementModel
        {
            Number = number,
            Outlier = outlier,
            DeltaE = deltaE,
            DeltaL = deltaL,
            DeltaA = deltaA,
            DeltaB = deltaB,
            L = l,
            A = a,
            B = b,
            C = c,
            H = h,
            Gloss = gloss,
            Opacity = opacity,
            Contrast = contrast,
            OverWhiteOid = overWhiteOid,
            OverWhiteSpectraData = overWhiteSpectraData,
            OverBlackOid = overBlackOid,
            OverBlackSpectraData = overBlackSpectraData
        };
    }

    /// <summary>
    /// Number is the only non-nullable scalar, so an empty row still has 0 here.
    /// </summary>
    public int Number { get; set; }
    /// <summary>
    /// Null means no outlier status was supplied.
    /// </summary>
    public OutlierStatus? Outlier { get; set; }
    public double? DeltaE { get; set; }
    public double? DeltaL { get; set; }
    public double? DeltaA { get; set; }
    public double? DeltaB { get; set; }
    public double? L { get; set; }
    public double? A { get; set; }
    public double? B { get; set; }
    public double? C { get; set; }
    public double? H { get; set; }
    public double? Gloss { get; set; }
    public double? Opacity { get; set; }
    public double? Contrast { get; set; }
    /// <summary>
    /// The over-white and over-black Oids are set independently of each other and of their spectrum
    /// arrays, so either can be null on its own.
    /// </summary>
    public Guid? OverWhiteOid { get; set; }
    public double[] OverWhiteSpectraData { get; set; }
    public Guid? OverBlackOid { get; set; }
    public double[] OverBlackSpectraData { get; set; }
}
