/*
 * Wraps the concentration modes as five fixed instances, each with an enum value, an internal mode
 * string and delegates for the weight and volume display names. The private constructor registers
 * every instance in EnumDictionary, which is declared first so it exists when the instances are
 * built. The lookup, listing and default methods read from that dictionary or from the fixed
 * instances. The industry methods return fixed subsets, and
 * GetPhrAndBinderAndWhiteCombinedFromWeightModeEnum translates a mode into two flags. Many enum
 * members have no instance and exist only as values.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Selratia.Localization.Abstractions;

namespace Selratia.Domain.Constants;


/// <summary>
/// Describes the available concentration modes.
/// </summary>
public class WeightMode
{
    #region Static Fields

    /// <summary>
    /// Holds Undefined as well, so it contains all five instances. A second instance with the same
    /// enum value would make Add throw during type initialization.
    /// </summary>
    private static readonly Dictionary<WeightModeEnum, WeightMode> EnumDictionary = [];

    public static readonly WeightMode Undefined = new(
        "UNDEFINED", WeightModeEnum.Undefined, 
        () => "", 
        () => "");

    public static readonly WeightMode WeightOfTotal = new(
        "WEIGHT_OF_TOTAL", WeightModeEnum.WeightOfTotal, 
        () => LiteralsResx.WEIGHT_OF_TOTAL, 
        () => LiteralsResx.VOLUME_OF_TOTAL);

    public static readonly WeightMode WeightOfBinder = new(
        "WEIGHT_OF_BINDER", WeightModeEnum.WeightOfBinder, 
        () => LiteralsResx.WEIGHT_OF_BINDER,
        () => LiteralsResx.VOLUME_OF_BINDER);

    public static readonly WeightMode WeightOfBinderAndWhite = new(
        "WEIGHT_OF_BINDER_AND_WHITE", WeightModeEnum.WeightOfBinderAndWhite, 
        () => LiteralsResx.WEIGHT_OF_BINDER_AND_WHITE,
        () => LiteralsResx.VOLUME_OF_BINDER_AND_WHITE);

    /// <summary>
    /// No volume name is defined for inks, unlike the other three real modes.
    /// </summary>
    public static readonly WeightMode WeightOfInks = new(
        "WEIGHT_OF_INKS", WeightModeEnum.WeightOfInks, 
        () => LiteralsResx.WEIGHT_OF_INKS,
        () => "");

    #endregion

    #region Enums

    /// <summary>
    /// Integer values work for the Plastics and Paints and Coatings industry.
    /// Ink has a different set of concentration modes and the inks are
    /// differently structured.
    /// </summary>
    public enum WeightModeEnum
    {
        Undefined = -1,

        /// <summary>
        /// The total weight of the sample is used to calculate concentration.
        /// </summary>
        WeightOfTotal = 0,

        /// <summary>
        /// The weight of the binder (concentrate) is used to calculate concentration.
        /// </summary>
        WeightOfBinder = 1,

        /// <summary>
        /// The weight of binder and white (concentrate and white) is used to calculate concentration.
        /// </summary>
        WeightOfBinderAndWhite = 2,

        /// <summary>
        /// Members after this one take implicit values counting up from 3: ALL_WEIGHT is 4,
        /// ONLY_PIGMENTS 7, WeightOfClears 8 and WeightOfInks_NG 14. Inserting or reordering a
        /// member therefore shifts every later value.
        /// </summary>
        WeightOfInks = 3,
        ALL_WEIGHT, NO_WEIGHT, ONLY_PIGMENTS_AND_BINDER, ONLY_PIGMENTS, // values the Cq exchange mappers convert
        WeightOfClears,
        FixedBatchWeight, TargetWeight, TargetWeightMatting, MixtureWeight, WeightOfBase, WeightOfInks_NG,
    }

    #endregion

    private string Mode { get; }
    public WeightModeEnum Enum { get; }

    private Func<string> DisplayNameDelegate { get; }
    public string DisplayName => this.DisplayNameDelegate.Invoke();
    
    private Func<string> VolumeDisplayNameDelegate { get; }
    public string VolumeDisplayName => this.VolumeDisplayNameDelegate.Invoke();


    private WeightMode(
        string mode, WeightModeEnum weightModeEnum, 
        Func<string> displayNameDelegate,
        Func<string> volumeDisplayNameDelegate)
    {
        this.Mode = mode;
        this.Enum = weightModeEnum;
        this.DisplayNameDelegate = displayNameDelegate;
        this.VolumeDisplayNameDelegate = volumeDisplayNameDelegate;

        EnumDictionary.Add(this.Enum, this);
    }


    #region ToString

    /// <summary>
    /// Returns the fixed mode string, such as WEIGHT_OF_TOTAL, not the localized name.
    /// </summary>
    public override string ToString()
    {
        return this.Mode;
    }

    #endregion

        
    #region Static methods

    public static WeightMode GetFromEnumOrDefault(WeightModeEnum? modeEnum)
    {
        // A null argument yields Undefined, not the WeightOfTotal fallback used by the other
        // overload.
        return modeEnum is null ? Undefined : GetFromEnumOrDefault(modeEnum.Value);
    }

    public static WeightMode GetFromEnumOrDefault(WeightModeEnum modeEnum)
    {
        // Enum values with no instance, for example ALL_WEIGHT or TargetWeight, fall back to
        // WeightOfTotal. Undefined is registered, so it returns itself.
        return EnumDictionary.TryGetValue(modeEnum, out WeightMode? weightMode) ? weightMode : WeightOfTotal;
    }

    public static IReadOnlyCollection<WeightMode> AllWeightModes()
    {
        // Returns the dictionary's value collection directly, including Undefined; it is a live
        // view, not a copy.
        return EnumDictionary.Values;
    }


    public static IReadOnlyCollection<WeightMode> WeightModesForIndustry(IndustryTypeSafe industryTypeSafe)
    {
        // The ink check runs first, so an industry that reports several flags gets the ink list.
        // An industry reporting none of the three flags throws.
        if (industryTypeSafe.IsInkIndustry)
        {
            return WeightModesForInks();
        }

        if (industryTypeSafe.IsPaintsCoatingsIndustry)
        {
            return WeightModesForPaintsAndCoatings();
        }

        if (industryTypeSafe.IsPlasticsIndustry)
        {
            return WeightModesForPlastics();
        }

        throw new ArgumentOutOfRangeException(nameof(industryTypeSafe), industryTypeSafe, "Unknown industry.");
    }


    public static IReadOnlyCollection<WeightMode> WeightModesForInks()
    {
        return new ReadOnlyCollection<WeightMode>([WeightOfTotal, WeightOfInks]);
    }


    public static IReadOnlyCollection<WeightMode> WeightModesForPaintsAndCoatings()
    {
        return new ReadOnlyCollection<WeightMode>([WeightOfTotal, WeightOfBinder, WeightOfBinderAndWhite]);
    }

        
    /// <summary>
    /// Plastics share the paints and coatings list: WeightOfTotal, WeightOfBinder and
    /// WeightOfBinderAndWhite.
    /// </summary>
    public static IReadOnlyCollection<WeightMode> WeightModesForPlastics()
    {
        return WeightModesForPaintsAndCoatings();
    }


    public static void GetPhrAndBinderAndWhiteCombinedFromWeightModeEnum(
        WeightModeEnum? aWeightModeEnum, 
        out bool phr, out bool binderAndWhiteCombined)
    {
        if (aWeightModeEnum is null)
        {
            throw new ArgumentNullException(nameof(aWeightModeEnum));
        }

        // WeightOfTotal and WeightOfInks set both phr and binderAndWhiteCombined to false.
        // WeightOfBinder sets only phr, and WeightOfBinderAndWhite sets both. Any other value,
        // Undefined included, throws ArgumentOutOfRangeException, so the out values are assigned
        // only on success.
        switch (aWeightModeEnum)
        {
            case WeightModeEnum.WeightOfTotal:
                phr = false;
                binderAndWhiteCombined = false;
                break;
            case WeightModeEnum.WeightOfBinder:
                phr = true;
                binderAndWhiteCombined = false;
                break;
            case WeightModeEnum.WeightOfBinderAndWhite:
                phr = true;
                binderAndWhiteCombined = true;
                break;
            case WeightModeEnum.WeightOfInks:
                phr = false;
                binderAndWhiteCombined = false;
                break;
            default:
                throw new ArgumentOutOfRangeException(nameof(aWeightModeEnum));
        }
    }



    /// <summary>
    /// The same instance that GetFromEnumOrDefault uses as its fallback.
    /// </summary>
    public static WeightMode Default()
    {
        return WeightOfTotal;
    }

    #endregion
}
