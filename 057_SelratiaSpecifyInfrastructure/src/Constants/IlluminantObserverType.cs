/*
 * Pairs each illuminant name with its two IlluminantObserver values, one for observer 2 and one
 * for observer 10, and lets callers look the pair up by name. Each static instance registers
 * itself in a shared, name-keyed dictionary from its private constructor, so the set of valid
 * names is exactly the set of static fields. GetIlluminantObserver reads that dictionary and picks
 * one member of the pair by the observer number.
 */
using Selratia.Specify.Domain.Enums;

namespace Selratia.Specify.Infrastructure.Constants;

public class IlluminantObserverType
{
    /// <summary>
    /// Must stay declared above the static instances. Static field initializers run in text order,
    /// and each instance's constructor adds itself here, so a dictionary declared later would still
    /// be null when the first instance is built. Keys use the default string comparer, which is
    /// ordinal and case-sensitive.
    /// </summary>
    private static readonly Dictionary<string, IlluminantObserverType> IlluminantToIlluminantObserver = new();

    //D50

    public static readonly IlluminantObserverType D50 =
        new("D50", IlluminantObserver.D50Two, IlluminantObserver.D50Ten);


    //D55

    public static readonly IlluminantObserverType D55 =
        new("D55", IlluminantObserver.D55Two, IlluminantObserver.D55Ten);


    //D65

    public static readonly IlluminantObserverType D65 =
        new("D65", IlluminantObserver.D65Two, IlluminantObserver.D65Ten);


    //D65Uv

    public static readonly IlluminantObserverType D65Uv = 
        new("D65Uv", IlluminantObserver.D65UvCutTwo, IlluminantObserver.D65UvCutTen);


    //D75

    public static readonly IlluminantObserverType D75 =
        new("D75", IlluminantObserver.D75Two, IlluminantObserver.D75Ten);


    //A

    public static readonly IlluminantObserverType A = 
        new("A", IlluminantObserver.ATwo, IlluminantObserver.ATen);


    //C

    public static readonly IlluminantObserverType C = 
        new("C", IlluminantObserver.CTwo, IlluminantObserver.CTen);


    //F2

    public static readonly IlluminantObserverType F2 =
        new("F2", IlluminantObserver.F2Two, IlluminantObserver.F2Ten);


    //F7

    public static readonly IlluminantObserverType F7 =
        new("F7", IlluminantObserver.F7Two, IlluminantObserver.F7Ten);


    //F11

    public static readonly IlluminantObserverType F11 =
        new("F11", IlluminantObserver.F11Two, IlluminantObserver.F11Ten);


    //Na

    public static readonly IlluminantObserverType Na =
        new("Na", IlluminantObserver.NaTwo, IlluminantObserver.NaTen);


    //Ul30

    public static readonly IlluminantObserverType Ul30 = 
        new("Ul30", IlluminantObserver.Ul30Two, IlluminantObserver.Ul30Ten);


    //LedB1

    public static readonly IlluminantObserverType LedB1 =
        new("LedB1", IlluminantObserver.LedB1Two, IlluminantObserver.LedB1Ten);


    //LedB2

    public static readonly IlluminantObserverType LedB2 =
        new("LedB2", IlluminantObserver.LedB2Two, IlluminantObserver.LedB2Ten);


    //LedB3

    public static readonly IlluminantObserverType LedB3 =
        new("LedB3", IlluminantObserver.LedB3Two, IlluminantObserver.LedB3Ten);


    //LedB4

    public static readonly IlluminantObserverType LedB4 =
        new("LedB4", IlluminantObserver.LedB4Two, IlluminantObserver.LedB4Ten);


    //LedB5

    public static readonly IlluminantObserverType LedB5 =
        new("LedB5", IlluminantObserver.LedB5Two, IlluminantObserver.LedB5Ten);


    //LedBh1

    public static readonly IlluminantObserverType LedBh1 = 
        new("LedBh1", IlluminantObserver.LedBh1Two, IlluminantObserver.LedBh1Ten);


    //LedRgb1

    public static readonly IlluminantObserverType LedRgb1 =
        new("LedRgb1", IlluminantObserver.LedRgb1Two, IlluminantObserver.LedRgb1Ten);


    //LedV1

    public static readonly IlluminantObserverType LedV1 =
        new("LedV1", IlluminantObserver.LedV1Two, IlluminantObserver.LedV1Ten);


    //LedV2

    public static readonly IlluminantObserverType LedV2 =
        new("LedV2", IlluminantObserver.LedV2Two, IlluminantObserver.LedV2Ten);


    //Horizon

    public static readonly IlluminantObserverType Horizon =
        new("Horizon", IlluminantObserver.HorizonTwo, IlluminantObserver.HorizonTen);

    
    
    //--- pair management

    public string Illuminant { get; }
    
    /// <summary>
    /// Returned by GetIlluminantObserver when the observer is 2.
    /// </summary>
    public IlluminantObserver IlluminantObserverTwo { get; }
    
    /// <summary>
    /// Returned for any other non-null observer number, not just 10.
    /// </summary>
    public IlluminantObserver IlluminantObserverTen { get; }

    /// <summary>
    /// Private, so only the static fields above can create instances and fill the lookup.
    /// </summary>
    private IlluminantObserverType(
        string                                  illuminant, 
        IlluminantObserver                      illuminantObserverTwo,
        IlluminantObserver                      illuminantObserverTen)
    {
        this.Illuminant           = illuminant;
        this.IlluminantObserverTwo    = illuminantObserverTwo;
        this.IlluminantObserverTen    = illuminantObserverTen;

        // Dictionary.Add throws on a repeated key, so two fields with the same illuminant string
        // would make type initialization fail.
        IlluminantToIlluminantObserver.Add(illuminant, this);
    }

    public static IlluminantObserver GetIlluminantObserver(string illuminant, int? observer)
    {
        // Order matters here: the null check on illuminant runs before TryGetValue, which throws
        // on a null key. Names must match exactly, so "d50" is not found.
        if (    observer == null 
             || illuminant == null 
             || !IlluminantToIlluminantObserver.TryGetValue(illuminant, out var value))
        {
            // A null observer, a null illuminant and an unknown name all end here.
            throw new NotImplementedException($"Invalid illuminant observer pair. Illuminant: {illuminant}, Observer: {observer}");
        }

        // Only 2 selects the Two value; 10, 0 or 5 all select the Ten value. Example: ("D65", 2)
        // gives IlluminantObserver.D65Two, and ("D65", 10) gives D65Ten.
        return
            observer == 2
                ? value.IlluminantObserverTwo
                : value.IlluminantObserverTen;
    }
}
