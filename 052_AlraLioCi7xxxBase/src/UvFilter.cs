/*
 * Defines a fixed set of UV filter options, each created once as a static field whose private
 * constructor registers it in a shared dictionary keyed by its id. Lookups by id, per-instrument
 * listings and the default all read that dictionary. Each option carries a display text resolved
 * on demand, a numeric cutoff, a cutoff flag, an XDS code and the instrument types it supports.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Spectrometer.Localization.Abstractions;

namespace AlraLioCi7xxxBase;

public class UvFilter
{
    /// <summary>
    /// This is declared before the instances because static initializers run in textual order. If
    /// it came after them, each constructor would add to a null dictionary.
    /// </summary>
    private static readonly Dictionary<String, UvFilter> AllElementsDictionary = new();

    /// <summary>
    /// Options with a cutoff of 0 pass false for the cutoff flag, so HasValidWavelengthCutoffValue
    /// separates them from the 400, 420 and 460 filters.
    /// </summary>
    public static readonly UvFilter Included = new(delegate { return SpectroLiteralsResx.MANUAL; }, "included", 0,
        false,
        "included", new List<InstrumentType> { InstrumentType.AlraLioCi7510, InstrumentType.AlraLioCi7610, InstrumentType.AlraLioCi7810, InstrumentType.AlraLioCi7861 });

    public static readonly UvFilter Included420 = new(delegate { return SpectroLiteralsResx.INC420; }, "inc420", 0,
        false,
        "inc420", new List<InstrumentType> { InstrumentType.AlraLioCi7610, InstrumentType.AlraLioCi7810, InstrumentType.AlraLioCi7861 });

    public static readonly UvFilter UvD65 = new(delegate { return SpectroLiteralsResx.D65; }, "d65", 0,
        false,
        "d65", new List<InstrumentType> { InstrumentType.AlraLioCi7510, InstrumentType.AlraLioCi7610, InstrumentType.AlraLioCi7810, InstrumentType.AlraLioCi7861 });

    public static readonly UvFilter Uv400 = new(delegate { return SpectroLiteralsResx.EXC400; }, "exc400", 400, true,
        "exc400", new List<InstrumentType> { InstrumentType.AlraLioCi7510, InstrumentType.AlraLioCi7610, InstrumentType.AlraLioCi7810, InstrumentType.AlraLioCi7861 });

    public static readonly UvFilter Uv420 = new(delegate { return SpectroLiteralsResx.EXC420; }, "exc420", 420, true,
        "exc420", new List<InstrumentType> { InstrumentType.AlraLioCi7610, InstrumentType.AlraLioCi7810, InstrumentType.AlraLioCi7861 });

    public static readonly UvFilter Uv460 = new(delegate { return SpectroLiteralsResx.EXC460; }, "exc460", 460, true,
        "exc460", new List<InstrumentType> { InstrumentType.AlraLioCi7610, InstrumentType.AlraLioCi7810, InstrumentType.AlraLioCi7861 });

    private readonly List<InstrumentType> compatibility;
    private readonly Func<String> literalDelegate;
    private readonly bool wavelengthCutoff;

    private UvFilter(Func<String> literalDelegate, String id, Int32 cutoff, Boolean wavelengthCutoff, String xdsCode,
        List<InstrumentType> compatibility)
    {
        this.literalDelegate = literalDelegate;
        Id = id;
        Cutoff = cutoff;
        this.wavelengthCutoff = wavelengthCutoff;
        XdsCode = xdsCode;
        this.compatibility = compatibility;

        // A second option with the same id would throw here and fail type initialization.
        AllElementsDictionary.Add(Id, this);
    }

    public String Id { get; }
    public Int32 Cutoff { get; }
    public String XdsCode { get; }

    /// <summary>
    /// For AlraLioCi7510 this yields three options: Included, UvD65 and Uv400. The 7610, 7810 and
    /// 7861 types get all six.
    /// </summary>
    public static List<UvFilter> CompatibleElements(InstrumentType instrumentType)
    {
        return AllElementsDictionary.Values.Where(e => e.compatibility.Contains(instrumentType)).ToList();
    }

    public static String CorrespondingXdsOptionName(InstrumentType e)
    {
        return "UV_Mode";
    }

    /// <summary>
    /// The stored delegate runs on each call, so the text is fetched when requested rather than
    /// fixed at construction.
    /// </summary>
    public override String ToString()
    {
        return literalDelegate.Invoke();
    }

    /// <summary>
    /// An unknown id falls back to Default, which returns Included whatever the instrument type. A
    /// null id makes the dictionary lookup throw.
    /// </summary>
    public static UvFilter FromIdOrDefault(String id, InstrumentType instrumentType)
    {
        if (!AllElementsDictionary.ContainsKey(id))
        {
            return Default(instrumentType);
        }

        return AllElementsDictionary[id];
    }

    public static UvFilter Default(InstrumentType e)
    {
        return Included;
    }

    public Boolean HasValidWavelengthCutoffValue()
    {
        return wavelengthCutoff;
    }
}
