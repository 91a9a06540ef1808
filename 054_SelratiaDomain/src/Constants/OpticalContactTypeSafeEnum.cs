/*
 * Represents optical contact as a pair of yes/no instances with localized display strings, and
 * maps integer values onto them through FromInt.
 */
using System;
using Selratia.Localization.Abstractions;

namespace Selratia.Domain.Constants;


/// <summary>
/// Typesafe wrapper around the <see cref="OpticalContact">ICoreBiz.OpticalContact</see> enum.
/// Provides localized display names.
/// </summary>
public class OpticalContactTypeSafeEnum
{
    #region Static

    public static readonly OpticalContactTypeSafeEnum True = new(
        () => LiteralsResx.YES,
        true);

    public static readonly OpticalContactTypeSafeEnum False = new(
        () => LiteralsResx.NO,
        false);


    public static OpticalContactTypeSafeEnum FromInt(int? opticalContactInt)
    {
        // Null and 0 map to False; every other value, for example 1, 2 or -1, maps to True.
        if (opticalContactInt is not null && opticalContactInt != 0)
            return True;
        return False;
    }

    #endregion


    private OpticalContactTypeSafeEnum(Func<string> displayStringDelegate, bool hasOpticalContact)
    {
        this.DisplayStringDelegate = displayStringDelegate;
        this.HasOpticalContact = hasOpticalContact;
    }


    private Func<string> DisplayStringDelegate { get; }

    /// <summary>
    /// Resolved through the delegate on each read rather than stored.
    /// </summary>
    public string DisplayString => this.DisplayStringDelegate.Invoke();

    public bool HasOpticalContact { get; }
}
