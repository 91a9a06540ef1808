using Selratia.Specify.Domain.Enums;

namespace Selratia.Specify.Infrastructure.Constants;

/// <summary>
/// Maps an illuminant name to its 2° and 10° observer pairs. Every instance registers itself in the
/// lookup when it is constructed.
/// </summary>
public class IlluminantObserverType
{
    /// <summary>
    /// This must stay declared above the static instances. Static fields initialise in textual
    /// order, so moving it below them would leave it null when their constructors call Add.
    /// </summary>
    private static readonly Dictionary<string, IlluminantObserverType> IlluminantToIlluminantObserver = new();

    //D50

    public static readonly IlluminantObserverType D50 =
        new("D50", IlluminantObserver.D50_2, IlluminantObserver.D50_10);


    //D55

    public static readonly IlluminantObserverType D55 =
        new("D55", IlluminantObserver.D55_2, IlluminantObserver.D55_10);


    //D65

    public static readonly IlluminantObserverType D65 =
        new("D65", IlluminantObserver.D65_2, IlluminantObserver.D65_10);


    //D65Uv

    public static readonly IlluminantObserverType D65Uv = 
        new("D65Uv", IlluminantObserver.D65Uv_2, IlluminantObserver.D65Uv_10);


    //D75

    public static readonly IlluminantObserverType D75 =
        new("D75", IlluminantObserver.D75_2, IlluminantObserver.D75_10);


    //A

    public static readonly IlluminantObserverType A = 
        new("A", IlluminantObserver.A_2, IlluminantObserver.A_10);


    //C

    public static readonly IlluminantObserverType C = 
        new("C", IlluminantObserver.C_2, IlluminantObserver.C_10);


    //F2

    public static readonly IlluminantObserverType F2 =
        new("F2", IlluminantObserver.F2_2, IlluminantObserver.F2_10);


    //F7

    public static readonly IlluminantObserverType F7 =
        new("F7", IlluminantObserver.F7_2, IlluminantObserver.F7_10);


    //F11

    public static readonly IlluminantObserverType F11 =
        new("F11", IlluminantObserver.F11_2, IlluminantObserver.F11_10);


    //Na

    public static readonly IlluminantObserverType Na =
        new("Na", IlluminantObserver.Na_2, IlluminantObserver.Na_10);


    //Ul30

    public static readonly IlluminantObserverType Ul30 = 
        new("Ul30", IlluminantObserver.Ul30_2, IlluminantObserver.Ul30_10);


    //LedB1

    public static readonly IlluminantObserverType LedB1 =
        new("LedB1", IlluminantObserver.LedB1_10, IlluminantObserver.LedB1_2);


    //LedB2

    public static readonly IlluminantObserverType LedB2 =
        new("LedB2", IlluminantObserver.LedB2_10, IlluminantObserver.LedB2_2);


    //LedB3

    public static readonly IlluminantObserverType LedB3 =
        new("LedB3", IlluminantObserver.LedB3_10, IlluminantObserver.LedB3_2);


    //LedB4

    public static readonly IlluminantObserverType LedB4 =
        new("LedB4", IlluminantObserver.LedB4_10, IlluminantObserver.LedB4_2);


    //LedB5

    public static readonly IlluminantObserverType LedB5 =
        new("LedB5", IlluminantObserver.LedB5_10, IlluminantObserver.LedB5_2);


    //LedBh1

    public static readonly IlluminantObserverType LedBh1 = 
        new("LedBh1", IlluminantObserver.LedBh1_10, IlluminantObserver.LedBh1_2);


    //LedRgb1

    public static readonly IlluminantObserverType LedRgb1 =
        new("LedRgb1", IlluminantObserver.LedRgb1_10, IlluminantObserver.LedRgb1_2);


    //LedV1

    public static readonly IlluminantObserverType LedV1 =
        new("LedV1", IlluminantObserver.LedV1_10, IlluminantObserver.LedV1_2);


    //LedV2

    public static readonly IlluminantObserverType LedV2 =
        new("LedV2", IlluminantObserver.LedV2_10, IlluminantObserver.LedV2_2);


    //Horizon

    public static readonly IlluminantObserverType Horizon =
        new("Horizon", IlluminantObserver.Horizon_10, IlluminantObserver.Horizon_2);

    
    
    //--- pair management

    public string Illuminant { get; }
    
    /// <summary>
    /// This is the value returned when observer equals 2.
    /// </summary>
    public IlluminantObserver IlluminantObserverTwo { get; }
    
    /// <summary>
    /// This is returned for any observer other than 2, so it is not limited to 10.
    /// </summary>
    public IlluminantObserver IlluminantObserverTen { get; }

    /// <summary>
    /// A second instance with an existing name throws ArgumentException from Dictionary.Add and
    /// breaks type initialisation.
    /// </summary>
    private IlluminantObserverType(
        string                                  illuminant, 
        IlluminantObserver                      illuminantObserverTwo,
        IlluminantObserver                      illuminantObserverTen)
    {
        this.Illuminant           = illuminant;
        this.IlluminantObserverTwo    = illuminantObserverTwo;
        this.IlluminantObserverTen    = illuminantObserverTen;

        IlluminantToIlluminantObserver.Add(illuminant, this);
    }

    /// <summary>
    /// Lookup is case-sensitive, so "d65" is not found. An unknown illuminant, a null illuminant or
    /// a null observer all throw NotImplementedException.
    /// </summary>
    public static IlluminantObserver GetIlluminantObserver(string illuminant, int? observer)
    {
        if (    observer == null 
             || illuminant == null 
             || !IlluminantToIlluminantObserver.TryGetValue(illuminant, out var value))
        {
            throw new NotImplementedException($"Invalid illuminant observer pair. Illuminant: {illuminant}, Observer: {observer}");
        }

        // Observer 2 selects the two-degree value. Every other number, including 0 or 15, selects
        // the ten-degree value.
        return
            observer == 2
                ? value.IlluminantObserverTwo
                : value.IlluminantObserverTen;
    }
}
