/*
 * Holds one numbered row for comparing measurements: optional links to an over-white and an
 * over-black measurement, an optional outlier status, and nullable colour differences and colour
 * values. Apart from Oid, every value is fixed at construction.
 */
using System;
using Selratia.Domain.Abstractions.Interfaces;
using System.ComponentModel;
using Selratia.Domain.Constants;
using Selratia.Framework.SequentialGuids;

namespace Selratia.Domain.Tuples;

public class MeasurementsComparisonTuple(
    Guid? overWhiteOid,
    Guid? overBlackOid,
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
    double? contrast)
    : INotifyPropertyChanged, IEntity<Guid>
{
    public event PropertyChangedEventHandler? PropertyChanged;

    /// <summary>
    /// Each new row gets a fresh sequential GUID; this is the only property with a setter.
    /// </summary>
    public Guid     Oid             { get; set; } =   SequentialGuidCreator.NewGuid();
    /// <summary>
    /// Either link may be null, so a row can refer to one measurement, both or neither.
    /// </summary>
    public Guid?    OverWhiteOid    { get; }    =   overWhiteOid;
    public Guid?    OverBlackOid    { get; }    =   overBlackOid;
    /// <summary>
    /// Number is the only non-nullable value passed in, so every row carries a number even when all
    /// its colour values are null.
    /// </summary>
    public int      Number          { get; }    =   number;
    public OutlierStatus? Outlier   { get; }    =   outlier;
    public double?  DeltaE          { get; }    =   deltaE;
    public double?  DeltaL          { get; }    =   deltaL;
    public double?  DeltaA          { get; }    =   deltaA;
    public double?  DeltaB          { get; }    =   deltaB;
    public double?  L               { get; }    =   l;
    public double?  A               { get; }    =   a;
    public double?  B               { get; }    =   b;
    public double?  C               { get; }    =   c;
    public double?  H               { get; }    =   h;
    public double?  Gloss           { get; }    =   gloss;
    public double?  Opacity         { get; }    =   opacity;
    public double?  Contrast        { get; }    =   contrast;

}
