/*
 * Defines a closed set of shared illuminant/observer pairs, one per static field, each registering
 * itself in a static dictionary keyed by a numeric id as its initializer runs. Static initializers
 * run in textual order, so the dictionary comes first, the instance fields next, and the AllValues
 * and PrivateInitialDefaults arrays are built last from what was registered. Lookups go by id, by
 * illuminant and observer objects, by display name or from two external enums, and they return
 * registered instances, never new ones. Id lists round-trip through semicolon-terminated strings,
 * and SetDefault flags one pair as the default.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Selratia.Compute.Abstractions.Enums;
using Selratia.Domain.Abstractions;
using Selratia.ImportExportTools.Abstractions;
using Selratia.ImportExportTools.Abstractions.Dtos;
using Selratia.Localization.Abstractions;

namespace Selratia.Domain.Constants;

/// <summary>
/// Every pair is a shared object made only by the private constructor from the static fields below,
/// so two references to the same illuminant/observer combination are always the same object.
/// </summary>
public class StdIlluminantObserver
{
    #region Static Fields

    /// <summary>
    /// Id-to-instance registry filled by the constructor. It must be declared above every instance
    /// field, because static initializers run top to bottom and an instance created before this
    /// line runs would call Add on a null dictionary.
    /// </summary>
    private static readonly Dictionary<int, StdIlluminantObserver> Dictionary = new();

    #endregion

    #region Constructors

    /// <summary>
    /// Illuminant and Observer are assigned before the registration because Id is computed from
    /// their Enum values; reversing the order would read a null property and throw.
    /// </summary>
    private StdIlluminantObserver(StdIlluminant illuminant, StdObserver observer)
    {
        Illuminant = illuminant;
        Observer = observer;
        // Id puts the illuminant enum value in the hundreds and adds the observer enum value: an
        // illuminant value of 3 with an observer value of 10 gives 3 * 100 + 10 = 310. Distinct
        // pairs are guaranteed distinct keys only while observer values stay within 0–99. A
        // duplicate key makes Add throw, which aborts type initialization and leaves the whole
        // class unusable.
        Dictionary.Add(Id, this);
    }

    #endregion

    #region Public Properties

    /// <summary>
    ///   Unique numeric identifier.
    /// </summary>
    public int Id => (int)Illuminant.Enum * 100 + (int)Observer.Enum;

    /// <summary>
    /// Built from each part's ToString, and the observer part is its bare degree number, so a
    /// ten-degree pair ends in "/10°". This text is also the key that TryFromDisplayName matches
    /// against.
    /// </summary>
    public string DisplayName => Illuminant + "/" + Observer + "°";

    /// <summary>
    /// Only the one pair flagged by SetDefault gets the localized default label in parentheses; for
    /// every other pair this equals DisplayName.
    /// </summary>
    public string DetailedDisplayName =>
        IsDefault ? DisplayName + " (" + LiteralsResx.DEFAULT + ")" : DisplayName;

    /// <summary>
    /// Starts false for every pair and changes only through SetDefault, which leaves at most one
    /// pair flagged at a time.
    /// </summary>
    public bool IsDefault { get; private set; } // Will be reassigned by whoever takes care of defaults

    [DoNotSerializeToUi]
    public StdIlluminant Illuminant { get; }

    [DoNotSerializeToUi]
    public StdObserver Observer { get; }


    #endregion

    #region Public Methods

    /// <summary>
    /// Returns DisplayName, so text shown for a pair can be turned back into the pair with
    /// TryFromDisplayName.
    /// </summary>
    public override string ToString()
    {
        return DisplayName;
    }

    /// <summary>
    /// A null id and an id with no registered pair both yield null instead of throwing.
    /// </summary>
    public static StdIlluminantObserver? TryFromId(int? id)
    {
        return id == null ? null : Dictionary.GetValueOrDefault(id.Value);
    }

    /// <summary>
    /// Returns the same cached array on every call, so writing into its elements changes what all
    /// later callers see.
    /// </summary>
    public static StdIlluminantObserver[] AllStdIlluminantObservers => AllValues;

    /// <summary>
    ///   Illuminant/Observer options to show in dropdown in Views
    /// </summary>
    public static StdIlluminantObserver[] InitialDefaults => PrivateInitialDefaults;

    /// <summary>
    /// Written after every id, including the last, so a non-empty list string always ends with this
    /// character.
    /// </summary>
    private const char Separator = ';';

    /// <summary>
    /// Null and empty lists both give an empty string, which IdListStringToArray maps back to an
    /// empty array. Ids 310 and 1002 give "310;1002;", with the trailing separator. Duplicates are
    /// written once per occurrence, and a null element throws when its Id is read.
    /// </summary>
    public static string ArrayToIdListString(IList<StdIlluminantObserver> values)
    {
        if (values == null || values.Count == 0)
        {
            return string.Empty;
        }

        var sb = new StringBuilder();
        foreach (var value in values)
        {
            sb.Append(value.Id).Append(Separator);
        }

        return sb.ToString();
    }

    /// <summary>
    /// Reverses ArrayToIdListString. Split leaves an empty last piece after the trailing separator,
    /// and int.TryParse rejects it, so that piece is skipped. Non-numeric pieces and ids with no
    /// registered pair are also dropped silently instead of failing the whole parse. For example,
    /// "310;abc;99999;" yields only the pair under 310, assuming 99999 has none. The order and
    /// duplicates of valid ids are kept.
    /// </summary>
    public static StdIlluminantObserver[] IdListStringToArray(string idListString)
    {
        var list = new List<StdIlluminantObserver>();

        if (string.IsNullOrEmpty(idListString))
        {
            return Array.Empty<StdIlluminantObserver>();
        }

        var ids = idListString.Split(Separator);
        foreach (var id in ids)
        {
            if (int.TryParse(id, out var nId))
            {
                var newElement = TryFromId(nId);
                if (newElement != null)
                {
                    list.Add(newElement);
                }
            }
        }

        return list.ToArray();
    }


    /// <summary>
    /// A null for either argument returns null before any search. Matching is by reference, so the
    /// arguments must be the same objects the pairs were built with, such as StdObserver.TenDegree,
    /// and a distinct object with equal values finds nothing. The search is a linear scan over all
    /// registered pairs.
    /// </summary>
    public static StdIlluminantObserver? TryFromIllAndObs(StdIlluminant? illuminant,
        StdObserver? observer)
    {
        if (illuminant == null || observer == null)
        {
            return null;
        }

        foreach (var item in AllValues)
        {
            if (ReferenceEquals(item.Observer, observer) && ReferenceEquals(item.Illuminant, illuminant))
            {
                return item;
            }
        }

        return null;
    }

    /// <summary>
    /// Clears the flag on every registered pair and then sets it on newDefault, so afterwards
    /// exactly one pair is the default. Passing null clears all flags and then throws
    /// NullReferenceException, which leaves no default.
    /// </summary>
    public static void SetDefault(StdIlluminantObserver newDefault)
    {
        foreach (var value in AllValues)
        {
            value.IsDefault = false;
        }

        newDefault.IsDefault = true;
    }

    /// <summary>
    /// Uses string.Equals, which is ordinal and case-sensitive, against DisplayName, so text that
    /// carries the default suffix from DetailedDisplayName does not match. A null argument matches
    /// nothing and returns null. If several pairs share the text, the first one in AllValues wins.
    /// </summary>
    public static StdIlluminantObserver? TryFromDisplayName(string s)
    {
        foreach (var value in AllValues)
        {
            if (value.DisplayName.Equals(s)) return value;
        }

        return null;
    }

    #endregion

    #region Instances

    /// <summary>
    /// Each initializer below registers its pair through the constructor. These fields must stay
    /// above AllValues and PrivateInitialDefaults, which are built from them in textual order.
    /// Reading StdObserver.TwoDegree here initializes StdObserver if that has not happened yet.
    /// </summary>
    public static readonly StdIlluminantObserver D50TwoDegree =
        new(StdIlluminant.D50, StdObserver.TwoDegree);

    public static readonly StdIlluminantObserver D50TenDegree =
        new(StdIlluminant.D50, StdObserver.TenDegree);

    public static readonly StdIlluminantObserver D55TwoDegree =
        new(StdIlluminant.D55, StdObserver.TwoDegree);

    public static readonly StdIlluminantObserver D55TenDegree =
        new(StdIlluminant.D55, StdObserver.TenDegree);

    public static readonly StdIlluminantObserver D65TwoDegree =
        new(StdIlluminant.D65, StdObserver.TwoDegree);

    public static readonly StdIlluminantObserver D65TenDegree =
        new(StdIlluminant.D65, StdObserver.TenDegree);

    public static readonly StdIlluminantObserver D75TwoDegree =
        new(StdIlluminant.D75, StdObserver.TwoDegree);

    public static readonly StdIlluminantObserver D75TenDegree =
        new(StdIlluminant.D75, StdObserver.TenDegree);

    public static readonly StdIlluminantObserver ATwoDegree =
        new(StdIlluminant.A, StdObserver.TwoDegree);

    public static readonly StdIlluminantObserver ATenDegree =
        new(StdIlluminant.A, StdObserver.TenDegree);

    public static readonly StdIlluminantObserver CTwoDegree =
        new(StdIlluminant.C, StdObserver.TwoDegree);

    public static readonly StdIlluminantObserver CTenDegree =
        new(StdIlluminant.C, StdObserver.TenDegree);

    public static readonly StdIlluminantObserver F2TwoDegree =
        new(StdIlluminant.F2, StdObserver.TwoDegree);

    public static readonly StdIlluminantObserver F2TenDegree =
        new(StdIlluminant.F2, StdObserver.TenDegree);

    public static readonly StdIlluminantObserver F7TwoDegree =
        new(StdIlluminant.F7, StdObserver.TwoDegree);

    public static readonly StdIlluminantObserver F7TenDegree =
        new(StdIlluminant.F7, StdObserver.TenDegree);

    public static readonly StdIlluminantObserver F11TwoDegree =
        new(StdIlluminant.F11, StdObserver.TwoDegree);

    public static readonly StdIlluminantObserver F11TenDegree =
        new(StdIlluminant.F11, StdObserver.TenDegree);

    public static readonly StdIlluminantObserver NaTwoDegree =
        new(StdIlluminant.Na, StdObserver.TwoDegree);

    public static readonly StdIlluminantObserver NaTenDegree =
        new(StdIlluminant.Na, StdObserver.TenDegree);

    public static readonly StdIlluminantObserver Ul30TwoDegree =
        new(StdIlluminant.UL30, StdObserver.TwoDegree);

    public static readonly StdIlluminantObserver Ul30TenDegree =
        new(StdIlluminant.UL30, StdObserver.TenDegree);

    public static readonly StdIlluminantObserver D65UvCutTwoDegree =
        new(StdIlluminant.D65_UVCut, StdObserver.TwoDegree);

    public static readonly StdIlluminantObserver D65UvCutTenDegree =
        new(StdIlluminant.D65_UVCut, StdObserver.TenDegree);

    public static readonly StdIlluminantObserver LedB1TwoDegree =
        new(StdIlluminant.LED_B1, StdObserver.TwoDegree);

    public static readonly StdIlluminantObserver LedB1TenDegree =
        new(StdIlluminant.LED_B1, StdObserver.TenDegree);

    public static readonly StdIlluminantObserver LedB2TwoDegree =
        new(StdIlluminant.LED_B2, StdObserver.TwoDegree);

    public static readonly StdIlluminantObserver LedB2TenDegree =
        new(StdIlluminant.LED_B2, StdObserver.TenDegree);

    public static readonly StdIlluminantObserver LedB3TwoDegree =
        new(StdIlluminant.LED_B3, StdObserver.TwoDegree);

    public static readonly StdIlluminantObserver LedB3TenDegree =
        new(StdIlluminant.LED_B3, StdObserver.TenDegree);

    public static readonly StdIlluminantObserver LedB4TwoDegree =
        new(StdIlluminant.LED_B4, StdObserver.TwoDegree);

    public static readonly StdIlluminantObserver LedB4TenDegree =
        new(StdIlluminant.LED_B4, StdObserver.TenDegree);

    public static readonly StdIlluminantObserver LedB5TwoDegree =
        new(StdIlluminant.LED_B5, StdObserver.TwoDegree);

    public static readonly StdIlluminantObserver LedB5TenDegree =
        new(StdIlluminant.LED_B5, StdObserver.TenDegree);

    public static readonly StdIlluminantObserver LedBh1TwoDegree =
        new(StdIlluminant.LED_BH1, StdObserver.TwoDegree);
    
    public static readonly StdIlluminantObserver LedBh1TenDegree =
        new(StdIlluminant.LED_BH1, StdObserver.TenDegree);

    public static readonly StdIlluminantObserver LedRgb1TwoDegree =
        new(StdIlluminant.LED_RGB1, StdObserver.TwoDegree);

    public static readonly StdIlluminantObserver LedRgb1TenDegree =
        new(StdIlluminant.LED_RGB1, StdObserver.TenDegree);

    public static readonly StdIlluminantObserver LedV1TwoDegree =
        new(StdIlluminant.LED_V1, StdObserver.TwoDegree);

    public static readonly StdIlluminantObserver LedV1TenDegree =
        new(StdIlluminant.LED_V1, StdObserver.TenDegree);

    public static readonly StdIlluminantObserver LedV2TwoDegree =
        new(StdIlluminant.LED_V2, StdObserver.TwoDegree);

    public static readonly StdIlluminantObserver LedV2TenDegree =
        new(StdIlluminant.LED_V2, StdObserver.TenDegree);

    public static readonly StdIlluminantObserver HorizonTwoDegree =
        new(StdIlluminant.Horizon, StdObserver.TwoDegree);

    public static readonly StdIlluminantObserver HorizonTenDegree =
        new(StdIlluminant.Horizon, StdObserver.TenDegree);

    /// <summary>
    /// The UD1 and UD2 pairs are registered like the others, so they can be found by id, by
    /// illuminant/observer lookup and through FromCompute.
    /// </summary>
    public static readonly StdIlluminantObserver Ud1TwoDegree =
        new(StdIlluminant.UD1, StdObserver.TwoDegree);

    public static readonly StdIlluminantObserver Ud1TenDegree =
        new(StdIlluminant.UD1, StdObserver.TenDegree);

    public static readonly StdIlluminantObserver Ud2TwoDegree =
        new(StdIlluminant.UD2, StdObserver.TwoDegree);

    public static readonly StdIlluminantObserver Ud2TenDegree =
        new(StdIlluminant.UD2, StdObserver.TenDegree);

    #endregion

    #region --- Init ---

    /// <summary>
    /// Snapshot of the registry taken once, after the instance fields above have registered. A pair
    /// declared below this line would be missing from every scan over AllValues, though TryFromId
    /// would still find it in the dictionary.
    /// </summary>
    private static readonly StdIlluminantObserver[] AllValues =
        Dictionary.Values.ToArray();

    /// <summary>
    /// Fixed list of four pairs exposed through InitialDefaults. Its entries must be declared above
    /// it, because an instance field read here before its own initializer had run would still be
    /// null.
    /// </summary>
    private static readonly StdIlluminantObserver[] PrivateInitialDefaults =
    [
        D65TenDegree, F11TenDegree, ATenDegree, D50TwoDegree
    ];

    #endregion

    #region --- Import Export Methods ---

    /// <summary>
    /// This maps an import/export code to its shared instance. Undefined has no fixed pair and throws
    /// NotSupportedException. Any code without a case here throws ArgumentOutOfRangeException.
    /// </summary>
    public static StdIlluminantObserver From(
        ImportExportIlluminantObserver illuminantObserver)
    {
        // Each case returns one of the shared static instances, so callers can compare the result
        // by reference with the public fields.
        switch (illuminantObserver)
        {
            case ImportExportIlluminantObserver.Undefined:
                throw new NotSupportedException();
            case ImportExportIlluminantObserver.D65Ten:
                return D65TenDegree;
            case ImportExportIlluminantObserver.D50Ten:
                return D50TenDegree;
            case ImportExportIlluminantObserver.D55Ten:
                return D55TenDegree;
            case ImportExportIlluminantObserver.D75Ten:
                return D75TenDegree;
            case ImportExportIlluminantObserver.D65Two:
                return D65TwoDegree;
            case ImportExportIlluminantObserver.D50Two:
                return D50TwoDegree;
            case ImportExportIlluminantObserver.D55Two:
                return D55TwoDegree;
            case ImportExportIlluminantObserver.D75Two:
                return D75TwoDegree;
            case ImportExportIlluminantObserver.D65UvCutTwo:
                return D65UvCutTwoDegree;
            case ImportExportIlluminantObserver.D65UvCutTen:
                return D65UvCutTenDegree;
            case ImportExportIlluminantObserver.ATwo:
                return ATwoDegree;
            case ImportExportIlluminantObserver.ATen:
                return ATenDegree;
            case ImportExportIlluminantObserver.CTwo:
                return CTwoDegree;
            case ImportExportIlluminantObserver.CTen:
                return CTenDegree;
            case ImportExportIlluminantObserver.F2Two:
                return F2TwoDegree;
            case ImportExportIlluminantObserver.F2Ten:
                return F2TenDegree;
            case ImportExportIlluminantObserver.F7Two:
                return F7TwoDegree;
            case ImportExportIlluminantObserver.F7Ten:
                return F7TenDegree;
            case ImportExportIlluminantObserver.F11Two:
                return F11TwoDegree;
            case ImportExportIlluminantObserver.F11Ten:
                return F11TenDegree;
            case ImportExportIlluminantObserver.NaTwo:
                return NaTwoDegree;
            case ImportExportIlluminantObserver.NaTen:
                return NaTenDegree;
            case ImportExportIlluminantObserver.Ul30Two:
                return Ul30TwoDegree;
            case ImportExportIlluminantObserver.Ul30Ten:
                return Ul30TenDegree;
            case ImportExportIlluminantObserver.LedB1Ten:
                return LedB1TenDegree;
            case ImportExportIlluminantObserver.LedB1Two:
                return LedB1TwoDegree;
            case ImportExportIlluminantObserver.LedB2Ten:
                return LedB2TenDegree;
            case ImportExportIlluminantObserver.LedB2Two:
                return LedB2TwoDegree;
            case ImportExportIlluminantObserver.LedB3Ten:
                return LedB3TenDegree;
            case ImportExportIlluminantObserver.LedB3Two:
                return LedB3TwoDegree;
            case ImportExportIlluminantObserver.LedB4Ten:
                return LedB4TenDegree;
            case ImportExportIlluminantObserver.LedB4Two:
                return LedB4TwoDegree;
            case ImportExportIlluminantObserver.LedB5Ten:
                return LedB5TenDegree;
            case ImportExportIlluminantObserver.LedB5Two:
                return LedB5TwoDegree;
            case ImportExportIlluminantObserver.LedBh1Ten:
                return LedBh1TenDegree;
            case ImportExportIlluminantObserver.LedBh1Two:
                return LedBh1TwoDegree;
            case ImportExportIlluminantObserver.LedRgb1Ten:
                return LedRgb1TenDegree;
            case ImportExportIlluminantObserver.LedRgb1Two:
                return LedRgb1TwoDegree;
            case ImportExportIlluminantObserver.LedV1Ten:
                return LedV1TenDegree;
            case ImportExportIlluminantObserver.LedV1Two:
                return LedV1TwoDegree;
            case ImportExportIlluminantObserver.LedV2Ten:
                return LedV2TenDegree;
            case ImportExportIlluminantObserver.LedV2Two:
                return LedV2TwoDegree;
            case ImportExportIlluminantObserver.HorizonTen:
                return HorizonTenDegree;
            case ImportExportIlluminantObserver.HorizonTwo:
                return HorizonTwoDegree;
            default:
                throw new ArgumentOutOfRangeException(nameof(illuminantObserver),
                    illuminantObserver, null);
        }
    }

    public static StdIlluminantObserver? FromCompute(
        IlluminantObserverEnum? illuminantObserverEnum)
    {
        // A null input yields null, while From has no null input and no null result.
        if (illuminantObserverEnum == null)
        {
            return null;
        }

        // Every pair declared above has a case here, so this method can reach each registered
        // instance. A value outside these cases throws ArgumentOutOfRangeException.
        switch (illuminantObserverEnum.Value)
        {
            case IlluminantObserverEnum.D50Two:
                return D50TwoDegree;
            case IlluminantObserverEnum.D50Ten:
                return D50TenDegree;
            case IlluminantObserverEnum.D55Two:
                return D55TwoDegree;
            case IlluminantObserverEnum.D55Ten:
                return D55TenDegree;
            case IlluminantObserverEnum.D65Two:
                return D65TwoDegree;
            case IlluminantObserverEnum.D65UvCutTwo:
                return D65UvCutTwoDegree;
            case IlluminantObserverEnum.D65UvCutTen:
                return D65UvCutTenDegree;
            case IlluminantObserverEnum.D65Ten:
                return D65TenDegree;
            case IlluminantObserverEnum.D75Two:
                return D75TwoDegree;
            case IlluminantObserverEnum.D75Ten:
                return D75TenDegree;
            case IlluminantObserverEnum.ATwo:
                return ATwoDegree;
            case IlluminantObserverEnum.ATen:
                return ATenDegree;
            case IlluminantObserverEnum.CTwo:
                return CTwoDegree;
            case IlluminantObserverEnum.CTen:
                return CTenDegree;
            case IlluminantObserverEnum.F2Two:
                return F2TwoDegree;
            case IlluminantObserverEnum.F2Ten:
                return F2TenDegree;
            case IlluminantObserverEnum.F7Two:
                return F7TwoDegree;
            case IlluminantObserverEnum.F7Ten:
                return F7TenDegree;
            case IlluminantObserverEnum.F11Two:
                return F11TwoDegree;
            case IlluminantObserverEnum.F11Ten:
                return F11TenDegree;
            case IlluminantObserverEnum.NaTwo:
                return NaTwoDegree;
            case IlluminantObserverEnum.NaTen:
                return NaTenDegree;
            case IlluminantObserverEnum.Ul30Two:
                return Ul30TwoDegree;
            case IlluminantObserverEnum.Ul30Ten:
                return Ul30TenDegree;
            case IlluminantObserverEnum.LedB1Ten:
                return LedB1TenDegree;
            case IlluminantObserverEnum.LedB1Two:
                return LedB1TwoDegree;
            case IlluminantObserverEnum.LedB2Ten:
                return LedB2TenDegree;
            case IlluminantObserverEnum.LedB2Two:
                return LedB2TwoDegree;
            case IlluminantObserverEnum.LedB3Ten:
                return LedB3TenDegree;
            case IlluminantObserverEnum.LedB3Two:
                return LedB3TwoDegree;
            case IlluminantObserverEnum.LedB4Ten:
                return LedB4TenDegree;
            case IlluminantObserverEnum.LedB4Two:
                return LedB4TwoDegree;
            case IlluminantObserverEnum.LedB5Ten:
                return LedB5TenDegree;
            case IlluminantObserverEnum.LedB5Two:
                return LedB5TwoDegree;
            case IlluminantObserverEnum.LedBh1Ten:
                return LedBh1TenDegree;
            case IlluminantObserverEnum.LedBh1Two:
                return LedBh1TwoDegree;
            case IlluminantObserverEnum.LedRgb1Ten:
                return LedRgb1TenDegree;
            case IlluminantObserverEnum.LedRgb1Two:
                return LedRgb1TwoDegree;
            case IlluminantObserverEnum.LedV1Ten:
                return LedV1TenDegree;
            case IlluminantObserverEnum.LedV1Two:
                return LedV1TwoDegree;
            case IlluminantObserverEnum.LedV2Ten:
                return LedV2TenDegree;
            case IlluminantObserverEnum.LedV2Two:
                return LedV2TwoDegree;
            case IlluminantObserverEnum.HorizonTen:
                return HorizonTenDegree;
            case IlluminantObserverEnum.HorizonTwo:
                return HorizonTwoDegree;
            case IlluminantObserverEnum.Ud1Ten:
                return Ud1TenDegree;
            case IlluminantObserverEnum.Ud1Two:
                return Ud1TwoDegree;
            case IlluminantObserverEnum.Ud2Ten:
                return Ud2TenDegree;
            case IlluminantObserverEnum.Ud2Two:
                return Ud2TwoDegree;
            default:
                throw new ArgumentOutOfRangeException(nameof(illuminantObserverEnum),
                    typeof(IlluminantObserverEnum), illuminantObserverEnum.ToString());
        }
    }

    #endregion
}
