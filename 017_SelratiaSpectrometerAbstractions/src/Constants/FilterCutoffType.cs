/*
 * Fixed set of filter cutoff values: each static instance adds itself to a shared dictionary keyed
 * by its cutoff, and lookups turn an integer back into one of the four instances.
 */
namespace Selratia.Spectrometer.Abstractions.Constants;

public class FilterCutoffType
{
    private FilterCutoffType(int cutoff)
    {
        // A duplicate cutoff would make Add throw while the type initializes.
        Dict.Add(cutoff, this);
        Cutoff = cutoff;
    }

    /// <summary>
    /// Must stay above the instances: static initializers run in text order, so Dict would be null
    /// when the constructors call Add.
    /// </summary>
    private static readonly Dictionary<int, FilterCutoffType> Dict = new();

    public static readonly FilterCutoffType Cutoff400 = new(400);
    public static readonly FilterCutoffType Cutoff420 = new(420);
    public static readonly FilterCutoffType Cutoff460 = new(460);
    public static readonly FilterCutoffType CutoffAnyM2 = new(100);

    public int Cutoff { get; }

    public static IReadOnlyCollection<FilterCutoffType> GetAll() => Dict.Values;

    public static FilterCutoffType? FromCutoffOrNull(int? cutOff) => cutOff is not null ? FromCutoffOrNull(cutOff.Value) : null;

    /// <summary>
    /// A fixed switch rather than Dict, so a new instance must be added here too; 420 gives
    /// Cutoff420, 410 gives null.
    /// </summary>
    public static FilterCutoffType? FromCutoffOrNull(int cutOff)
        => cutOff switch
        {
            400 => Cutoff400,
            420 => Cutoff420,
            460 => Cutoff460,
            100 => CutoffAnyM2,
            _ => null
        };

    public static FilterCutoffType DefaultForM2() => CutoffAnyM2;
}
