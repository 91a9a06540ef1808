/*
 * Holds one named row of averaged colour measurement values: colour differences, L, a, b, C and h
 * coordinates, gloss, opacity and contrast, any of which may be null. It implements
 * INotifyPropertyChanged and IEntity<Guid> so it can be handled as a keyed entity.
 */
using System;
using Selratia.Domain.Abstractions.Interfaces;
using System.ComponentModel;
using Selratia.Framework.SequentialGuids;

namespace Selratia.Domain.Tuples;

public class MeasurementAverageTuple(
    string name,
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
    /// Every instance gets a new sequential GUID when it is built; the setter lets a caller replace
    /// it.
    /// </summary>
    public  Guid    Oid     { get; set; } =   SequentialGuidCreator.NewGuid();
    public  string  Name    { get; } =  name;
    
    /// <summary>
    /// Only the four delta values can change after construction; the L through Contrast values are
    /// fixed by the constructor.
    /// </summary>
    public double? DeltaE       { get; set; } =  deltaE;
    public double? DeltaL       { get; set; } =  deltaL;
    public double? DeltaA       { get; set; } =  deltaA;
    public double? DeltaB       { get; set; } =  deltaB;
    public double? L            { get; } = l;
    public double? A            { get; } = a;
    public double? B            { get; } = b;
    public double? C            { get; } = c;
    public double? H            { get; } = h;
    public double? Gloss        { get; } = gloss;
    public double? Opacity      { get; } = opacity;
    public double? Contrast     { get; } = contrast;
}
