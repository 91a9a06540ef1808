using Selratia.Domain.Abstractions;
using Selratia.Domain.Attributes;

namespace Selratia.Domain.Constants;

/// <summary>
///   <para>Cumulative class for StdIlluminants.</para>
///   <para>Contains additional information and helper methods.</para>
///   <para>Implements the union class pattern.</para>
/// </summary>
public class StdIlluminant
{
#region ---Constructor---

    /// <summary>
    ///   <para>Initialize a new instance of the <see cref="StdIlluminant" /> class.</para>
    /// </summary>
    /// <param name="illuminant">Name of illuminant.</param>
    /// <param name="stdIlluminantEnum">The corresponding <see cref="StdIlluminantEnum" /> value.</param>
    private StdIlluminant(
        string illuminant, 
        StdIlluminantEnum stdIlluminantEnum)
    {
        Illuminant = illuminant;
        Enum = stdIlluminantEnum;
        // All three collections are filled in the constructor, so they must be declared before the
        // instances below. Static initialization runs in textual order, and otherwise they would
        // still be null here.
        AllStdIlluminants.Add(this);

        // Both keys must be unique; a duplicate enum or name throws during type initialization.
        StdIlluminantEnumDictionary.Add(stdIlluminantEnum, this);
        // The key is the case-sensitive display name, for example "D65-UVCut", not the member name
        // D65_UVCut.
        StringKeyDictionary.Add(illuminant, this);
    }

#endregion

#region ---Properties---

    /// <summary>
    ///   <para>Gets the corresponding standard illuminant enum value.</para>
    /// </summary>
    [ModelProperty(PropertyAlias = "En")]
    public StdIlluminantEnum Enum { get; private set; }

    /// <summary>
    ///   <para>Gets the illuminant name (eg, "D65", "A", etc.) used for representation in the UI.</para>
    /// </summary>
    [ModelProperty(PropertyAlias = "Il")]
    public string Illuminant { get; private set; }

#endregion

#region ---Public methods---

    /// <summary>
    ///   <para>Returns a string representation of this <see cref="StdIlluminant" />.</para>
    /// </summary>
    /// <returns>
    ///   <para>
    ///     A string representation of this
    ///     <see cref="StdIlluminant" />
    ///     .
    ///   </para>
    /// </returns>
    public override string ToString()
    {
        // The name doubles as the UI text; it is not localized.
        return Illuminant;
    }

    /// <summary>
    ///   <para>Turns a <see cref="StdIlluminant" /> object into its corresponding string Illuminant.</para>
    /// </summary>
    /// <param name="stdIlluminant"> The object. </param>
    /// <returns>
    ///   <para>A string Illuminant.</para>
    /// </returns>
    public static implicit operator string(StdIlluminant stdIlluminant)
    {
        // A null argument throws here instead of converting to null.
        return stdIlluminant.Illuminant;
    }

    /// <summary>
    ///   <para>Gets the <see cref="StdIlluminant" /> by name. </para>
    /// </summary>
    /// <param name="illuminant">The name of the illuminant. </param>
    /// <returns>
    ///   <para>
    ///     The
    ///     <see cref="StdIlluminant" />
    ///     instance corresponding to the passed name.
    ///   </para>
    /// </returns>
    public static StdIlluminant FromString(string illuminant)
    {
        // Null is mapped to the empty string because Dictionary rejects null keys; no illuminant
        // is registered under it, so the result is null.
        return StringKeyDictionary.TryGetValue(illuminant ?? "", out var ret)
            ? ret
            : null;
    }

    /// <summary>
    ///   <para>Tries to get the <see cref="StdIlluminant" /> by <see cref="StdIlluminantEnum" />. </para>
    /// </summary>
    /// <param name="stdIlluminantEnum">The <see cref="StdIlluminantEnum" />.</param>
    /// <returns>
    ///   <para>
    ///     The
    ///     <see cref="StdIlluminant" />
    ///     instance corresponding to the passed enum value.
    ///   </para>
    /// </returns>
    public static StdIlluminant TryGetFromEnum(StdIlluminantEnum stdIlluminantEnum)
    {
        // Enum values without an instance return null.
        return StdIlluminantEnumDictionary.TryGetValue(stdIlluminantEnum, out var ret)
            ? ret
            : null;
    }

#endregion

#region ---Static methods---

    /// <summary>
    ///   <para>Gets the all std illuminants.</para>
    /// </summary>
    /// <value>
    ///   <para>The all std illuminants.</para>
    /// </value>
    public static IReadOnlyCollection<StdIlluminant> GetAll => StringKeyDictionary.Values;

#endregion

#region ---Static fields---

    /// <summary>
    ///   <para>Gets the list of all <see cref="StdIlluminant" />s.</para>
    /// </summary>
    public static readonly List<StdIlluminant> AllStdIlluminants = [];
    /// <summary>
    /// Private indexes behind FromString and TryGetFromEnum; they must stay declared above the
    /// instances.
    /// </summary>
    private static readonly Dictionary<StdIlluminantEnum, StdIlluminant> StdIlluminantEnumDictionary = [];
    private static readonly Dictionary<string, StdIlluminant> StringKeyDictionary = [];

    /// <summary>
    ///   <para>An illuminant class.</para>
    /// </summary>
    public static readonly StdIlluminant D50 = new("D50", StdIlluminantEnum.D50);
    /// <summary>
    ///   <para>An illuminant class.</para>
    /// </summary>
    public static readonly StdIlluminant D55 = new("D55", StdIlluminantEnum.D55);
    /// <summary>
    ///   <para>An illuminant class.</para>
    /// </summary>
    public static readonly StdIlluminant D65 = new("D65", StdIlluminantEnum.D65);
    /// <summary>
    ///   <para>An illuminant class.</para>
    /// </summary>
    public static readonly StdIlluminant D75 = new("D75", StdIlluminantEnum.D75);
    /// <summary>
    ///   <para>An illuminant class.</para>
    /// </summary>
    public static readonly StdIlluminant A = new("A", StdIlluminantEnum.A);
    /// <summary>
    ///   <para>An illuminant class.</para>
    /// </summary>
    public static readonly StdIlluminant C = new("C", StdIlluminantEnum.C);
    /// <summary>
    ///   <para>An illuminant class.</para>
    /// </summary>
    public static readonly StdIlluminant F2 = new("F2", StdIlluminantEnum.F2);
    /// <summary>
    ///   <para>An illuminant class.</para>
    /// </summary>
    public static readonly StdIlluminant F7 = new("F7", StdIlluminantEnum.F7);
    /// <summary>
    ///   <para>An illuminant class.</para>
    /// </summary>
    public static readonly StdIlluminant F11 = new("F11", StdIlluminantEnum.F11);
    /// <summary>
    ///   <para>An illuminant class.</para>
    /// </summary>
    public static readonly StdIlluminant Na = new("Na", StdIlluminantEnum.Na);
    /// <summary>
    ///   <para>An illuminant class.</para>
    /// </summary>
    public static readonly StdIlluminant UL30 = new("UL30", StdIlluminantEnum.Ul30);

    /// <summary>
    ///   <para>An illuminant class.</para>
    /// </summary>
    public static readonly StdIlluminant D65_UVCut = new("D65-UVCut", StdIlluminantEnum.D65UvCut);
    /// <summary>
    ///   <para>An illuminant class.</para>
    /// </summary>
    public static readonly StdIlluminant LED_B1 = new("LED-B1", StdIlluminantEnum.LedB1);
    /// <summary>
    ///   <para>An illuminant class.</para>
    /// </summary>
    public static readonly StdIlluminant LED_B2 = new("LED-B2", StdIlluminantEnum.LedB2);
    /// <summary>
    ///   <para>An illuminant class.</para>
    /// </summary>
    public static readonly StdIlluminant LED_B3 = new("LED-B3", StdIlluminantEnum.LedB3);
    /// <summary>
    ///   <para>An illuminant class.</para>
    /// </summary>
    public static readonly StdIlluminant LED_B4 = new("LED-B4", StdIlluminantEnum.LedB4);
    /// <summary>
    ///   <para>An illuminant class.</para>
    /// </summary>
    public static readonly StdIlluminant LED_B5 = new("LED-B5", StdIlluminantEnum.LedB5);
    /// <summary>
    ///   <para>An illuminant class.</para>
    /// </summary>
    public static readonly StdIlluminant LED_BH1 = new("LED-BH1", StdIlluminantEnum.LedBh1);
    /// <summary>
    ///   <para>An illuminant class.</para>
    /// </summary>
    public static readonly StdIlluminant LED_RGB1 = new("LED-RGB1", StdIlluminantEnum.LedRgb1);
    /// <summary>
    ///   <para>An illuminant class.</para>
    /// </summary>
    public static readonly StdIlluminant LED_V1 = new("LED-V1", StdIlluminantEnum.LedV1);
    /// <summary>
    ///   <para>An illuminant class.</para>
    /// </summary>
    public static readonly StdIlluminant LED_V2 = new("LED-V2", StdIlluminantEnum.LedV2);
    /// <summary>
    ///   <para>An illuminant class.</para>
    /// </summary>
    public static readonly StdIlluminant Horizon = new("Horizon", StdIlluminantEnum.Horizon);
    /// <summary>
    ///   <para>An illuminant class.</para>
    /// </summary>
    public static readonly StdIlluminant UD1 = new("UD1", StdIlluminantEnum.Ud1);
    /// <summary>
    ///   <para>An illuminant class.</para>
    /// </summary>
    public static readonly StdIlluminant UD2 = new("UD2", StdIlluminantEnum.Ud2);

#endregion
}
