/*
 * Defines a fixed set of illuminant/observer pairs as static instances, each adding itself on
 * construction to a private dictionary keyed by its enum value. FromEnum, GetValueOrDefault,
 * AllValues and the implicit conversions all read that dictionary. The Ud factory methods make
 * user-defined instances on demand from a caller's spectral power distribution. Those instances
 * skip registration when their enum lies between Ud1Two and Ud2Ten, so lookups by enum do not find
 * them. SpectralPowerDistribution holds 83 values at 5 nm steps from 370 to 780 nm and is built
 * from a double array through a length-checked implicit conversion.
 */
using System.Diagnostics.CodeAnalysis;

namespace Selratia.Compute.Abstractions.Enums;

public class IlluminantObserver
{
	/// <summary>
	/// Must stay declared above the static instances. Static fields initialize in textual order,
	/// and each instance constructor adds to this dictionary, so declaring it later would leave it
	/// null during those adds. Dictionary.Add throws on a repeated key, so no two built-in
	/// instances may share an enum value.
	/// </summary>
	private static readonly Dictionary<IlluminantObserverEnum, IlluminantObserver> Dictionary = [];

	#region CIE illuminants

	// CIE illuminants
	public static readonly IlluminantObserver D50Ten = new(IlluminantObserverEnum.D50Ten, "D50/10°");

	public static readonly IlluminantObserver D50Two = new(IlluminantObserverEnum.D50Two, "D50/2°");

	public static readonly IlluminantObserver D55Ten = new(IlluminantObserverEnum.D55Ten, "D55/10°");

	public static readonly IlluminantObserver D55Two = new(IlluminantObserverEnum.D55Two, "D55/2°");

	public static readonly IlluminantObserver D65Ten = new(IlluminantObserverEnum.D65Ten, "D65/10°");

	public static readonly IlluminantObserver D65Two = new(IlluminantObserverEnum.D65Two, "D65/2°");

	public static readonly IlluminantObserver D65UvCutTen = new(IlluminantObserverEnum.D65UvCutTen, "D65UvCut/10°");

	public static readonly IlluminantObserver D65UvCutTwo = new(IlluminantObserverEnum.D65UvCutTwo, "D65UvCut/2°");

	public static readonly IlluminantObserver D75Ten = new(IlluminantObserverEnum.D75Ten, "D75/10°");

	public static readonly IlluminantObserver D75Two = new(IlluminantObserverEnum.D75Two, "D75/2°");

	public static readonly IlluminantObserver ATen = new(IlluminantObserverEnum.ATen, "A/10°");

	public static readonly IlluminantObserver ATwo = new(IlluminantObserverEnum.ATwo, "A/2°");

	public static readonly IlluminantObserver CTen = new(IlluminantObserverEnum.CTen, "C/10°");

	public static readonly IlluminantObserver CTwo = new(IlluminantObserverEnum.CTwo, "C/2°");

	public static readonly IlluminantObserver F2Ten = new(IlluminantObserverEnum.F2Ten, "F2/10°");

	public static readonly IlluminantObserver F2Two = new(IlluminantObserverEnum.F2Two, "F2/2°");

	public static readonly IlluminantObserver F7Ten = new(IlluminantObserverEnum.F7Ten, "F7/10°");

	public static readonly IlluminantObserver F7Two = new(IlluminantObserverEnum.F7Two, "F7/2°");

	public static readonly IlluminantObserver F11Ten = new(IlluminantObserverEnum.F11Ten, "F11/10°");

	public static readonly IlluminantObserver F11Two = new(IlluminantObserverEnum.F11Two, "F11/2°");

	public static readonly IlluminantObserver NaTen = new(IlluminantObserverEnum.NaTen, "Na/10°");

	public static readonly IlluminantObserver NaTwo = new(IlluminantObserverEnum.NaTwo, "Na/2°");

	public static readonly IlluminantObserver Ul30Ten = new(IlluminantObserverEnum.Ul30Ten, "Ul30/10°");

	public static readonly IlluminantObserver Ul30Two = new(IlluminantObserverEnum.Ul30Two, "Ul30/2°");

	public static readonly IlluminantObserver LedB1Ten = new(IlluminantObserverEnum.LedB1Ten, "LedB1/10°");

	public static readonly IlluminantObserver LedB1Two = new(IlluminantObserverEnum.LedB1Two, "LedB1/2°");

	public static readonly IlluminantObserver LedB2Ten = new(IlluminantObserverEnum.LedB2Ten, "LedB2/10°");

	public static readonly IlluminantObserver LedB2Two = new(IlluminantObserverEnum.LedB2Two, "LedB2/2°");

	public static readonly IlluminantObserver LedB3Ten = new(IlluminantObserverEnum.LedB3Ten, "LedB3/10°");

	public static readonly IlluminantObserver LedB3Two = new(IlluminantObserverEnum.LedB3Two, "LedB3/2°");

	public static readonly IlluminantObserver LedB4Ten = new(IlluminantObserverEnum.LedB4Ten, "LedB4/10°");

	public static readonly IlluminantObserver LedB4Two = new(IlluminantObserverEnum.LedB4Two, "LedB4/2°");

	public static readonly IlluminantObserver LedB5Ten = new(IlluminantObserverEnum.LedB5Ten, "LedB5/10°");

	public static readonly IlluminantObserver LedB5Two = new(IlluminantObserverEnum.LedB5Two, "LedB5/2°");

	public static readonly IlluminantObserver LedBh1Ten = new(IlluminantObserverEnum.LedBh1Ten, "LedBh1/10°");

	public static readonly IlluminantObserver LedBh1Two = new(IlluminantObserverEnum.LedBh1Two, "LedBh1/2°");

	public static readonly IlluminantObserver LedRgb1Ten = new(IlluminantObserverEnum.LedRgb1Ten, "LedRgb1/10°");

	public static readonly IlluminantObserver LedRgb1Two = new(IlluminantObserverEnum.LedRgb1Two, "LedRgb1/2°");

	public static readonly IlluminantObserver LedV1Ten = new(IlluminantObserverEnum.LedV1Ten, "LedV1/10°");

	public static readonly IlluminantObserver LedV1Two = new(IlluminantObserverEnum.LedV1Two, "LedV1/2°");

	public static readonly IlluminantObserver LedV2Ten = new(IlluminantObserverEnum.LedV2Ten, "LedV2/10°");

	public static readonly IlluminantObserver LedV2Two = new(IlluminantObserverEnum.LedV2Two, "LedV2/2°");

	public static readonly IlluminantObserver HorizonTen = new(IlluminantObserverEnum.HorizonTen, "Horizon/10°");

	public static readonly IlluminantObserver HorizonTwo = new(IlluminantObserverEnum.HorizonTwo, "Horizon/2°");

	#endregion

	private IlluminantObserver(IlluminantObserverEnum typeEnum, string displayName, UserDefinedIlluminantObserver userDefined)
	{
		TypeEnum = typeEnum;
		DisplayName = displayName;
		UserDefined = userDefined;

		// IsUserDefined reads TypeEnum, so TypeEnum must be assigned above first. User-defined
		// instances return here and never enter the dictionary, so repeated Ud factory calls with
		// the same enum do not hit a duplicate-key exception.
		if (IsUserDefined)
			return;

		Dictionary.Add(typeEnum, this);
	}

	/// <summary>
	/// Built-in instances carry UserDefinedIlluminantObserver.Empty, whose distribution holds no
	/// data.
	/// </summary>
	private IlluminantObserver(IlluminantObserverEnum typeEnum, string displayName)
		: this(typeEnum, displayName, UserDefinedIlluminantObserver.Empty) { }

	public IlluminantObserverEnum TypeEnum { get; }

	public string DisplayName { get; }

	public override string ToString()
		=> DisplayName;

	/// <summary>
	/// A user-defined instance is none of the listed static fields, so it never counts as C, D50 or
	/// D65.
	/// </summary>
	public bool IsIlluminantC
		=> this == CTen
		   || this == CTwo;

	public bool IsIlluminantD50
		=> this == D50Ten
		   || this == D50Two;

	public bool IsIlluminantD65
		=> this == D65Ten
		   || this == D65Two;

	/// <summary>
	/// Built-in instances are matched against the static fields, and the two user-defined
	/// two-degree cases are matched by TypeEnum. For example, Ud1Two(spd) is two-degree and
	/// Ud1Ten(spd) is not.
	/// </summary>
	public bool IsObserverTwoDegree
		=> this == ATwo ||
		   this == CTwo ||
		   this == D50Two ||
		   this == D55Two ||
		   this == D65Two ||
		   this == D75Two ||
		   this == F2Two ||
		   this == F7Two ||
		   this == F11Two ||
		   this == LedB1Two ||
		   this == LedB2Two ||
		   this == LedB3Two ||
		   this == LedB4Two ||
		   this == LedB5Two ||
		   this == LedBh1Two ||
		   this == LedRgb1Two ||
		   this == LedV1Two ||
		   this == LedV2Two ||
		   this == NaTwo ||
		   this == Ul30Two ||
		   this == D65UvCutTwo ||
		   this == HorizonTwo ||
		   TypeEnum == IlluminantObserverEnum.Ud1Two ||
		   TypeEnum == IlluminantObserverEnum.Ud2Two;

	/// <summary>
	/// Anything not listed above counts as ten-degree, so a new two-degree instance left out of
	/// that list would report ten-degree.
	/// </summary>
	public bool IsObserverTenDegree
		=> !IsObserverTwoDegree;

	/// <summary>
	/// Relies on the enum's numeric order: every value from Ud1Two through Ud2Ten counts as
	/// user-defined, including any member placed inside that range.
	/// </summary>
	public bool IsUserDefined
		=> TypeEnum is >= IlluminantObserverEnum.Ud1Two and <= IlluminantObserverEnum.Ud2Ten;

	public UserDefinedIlluminantObserver UserDefined { get; }

	/// <summary>
	/// Holds only registered instances, so instances made by the Ud factories never appear here.
	/// </summary>
	public static IReadOnlyCollection<IlluminantObserver> AllValues => Dictionary.Values;

	/// <summary>
	/// Throws for any value with no registered instance, such as Ud1Two or an int cast from an
	/// undefined number.
	/// </summary>
	public static IlluminantObserver FromEnum(IlluminantObserverEnum illuminantObserverEnum)
		=> GetValueOrDefault(illuminantObserverEnum) ?? throw new Exception("Could not get '" + illuminantObserverEnum + "'");

	/// <summary>
	/// Null in gives null out. A non-null value with no registered instance also returns null here,
	/// where FromEnum throws instead.
	/// </summary>
	[return: NotNullIfNotNull(nameof(illuminantObserverEnum))]
	public static IlluminantObserver? GetValueOrDefault(IlluminantObserverEnum? illuminantObserverEnum)
		=> illuminantObserverEnum is not null ? Dictionary.GetValueOrDefault(illuminantObserverEnum.Value) : null;

	/// <summary>
	/// The int is cast without a range check, so a number with no registered instance throws inside
	/// FromEnum.
	/// </summary>
	public static implicit operator IlluminantObserver(int illuminantObserverInt)
		=> FromEnum((IlluminantObserverEnum)illuminantObserverInt);

	public static implicit operator IlluminantObserver(IlluminantObserverEnum illuminantObserverEnum)
		=> FromEnum(illuminantObserverEnum);

	/// <summary>
	/// Returns the stored TypeEnum, so Ud1Two(spd) converts to IlluminantObserverEnum.Ud1Two, but
	/// that value cannot convert back because it is unregistered. A null argument throws here.
	/// </summary>
	public static implicit operator IlluminantObserverEnum(IlluminantObserver illuminantObserver)
		=> illuminantObserver.TypeEnum;

	/// <summary>
	/// Each call builds a new, unregistered instance, so two calls with the same distribution give
	/// two distinct objects.
	/// </summary>
	public static IlluminantObserver Ud1Two(SpectralPowerDistribution spectralPowerDistribution)
		=> CreateUserDefined(IlluminantObserverEnum.Ud1Two, "UD1/2°", spectralPowerDistribution);

	public static IlluminantObserver Ud1Ten(SpectralPowerDistribution spectralPowerDistribution)
		=> CreateUserDefined(IlluminantObserverEnum.Ud1Ten, "UD1/10°", spectralPowerDistribution);

	public static IlluminantObserver Ud2Two(SpectralPowerDistribution spectralPowerDistribution)
		=> CreateUserDefined(IlluminantObserverEnum.Ud2Two, "UD2/2°", spectralPowerDistribution);

	public static IlluminantObserver Ud2Ten(SpectralPowerDistribution spectralPowerDistribution)
		=> CreateUserDefined(IlluminantObserverEnum.Ud2Ten, "UD2/10°", spectralPowerDistribution);

	private static IlluminantObserver CreateUserDefined(IlluminantObserverEnum illuminantObserverEnum, string displayName, SpectralPowerDistribution spectralPowerDistribution)
		=> new(illuminantObserverEnum, displayName, new(spectralPowerDistribution) { });

	/**
	 * <summary>
	 *  This represents an illuminant, defined by its spectral power distribution (SPD)
	 * </summary>
	 */
	public class UserDefinedIlluminantObserver(SpectralPowerDistribution spectralPowerDistribution)
	{
		/// <summary>
		/// Placeholder for built-in instances, wrapping SpectralPowerDistribution.Empty.
		/// </summary>
		public static readonly UserDefinedIlluminantObserver Empty = new(SpectralPowerDistribution.Empty);

		public SpectralPowerDistribution SpectralPowerDistribution { get; } = spectralPowerDistribution;
	}

	/// <summary>
	/// Only the implicit conversion from double[] fills the data, after validation; the
	/// parameterless constructor leaves it unset.
	/// </summary>
	public class SpectralPowerDistribution
	{
		public SpectralPowerDistribution() { }

		/// <summary>
		/// Built with the parameterless constructor, so its data stays null and
		/// GetData5NmFrom370To780 throws for it.
		/// </summary>
		internal static readonly SpectralPowerDistribution Empty = new();

		private SpectralPowerDistribution(double[] data5NmFrom370To780) : this()
		{
			ArgumentNullException.ThrowIfNull(data5NmFrom370To780);

			// 83 is the count of 5 nm steps from 370 to 780 inclusive: (780 - 370) / 5 + 1 = 83. A
			// 43-value array on the 10 nm grid of ComputeConstants fails this check.
			if (data5NmFrom370To780.Length != 83)
				throw new ArgumentException($"Invalid length '{data5NmFrom370To780.Length}'");

			Data5NmFrom370To780 = data5NmFrom370To780;
		}

		/// <summary>
		/// The array is stored as passed, not copied. The getter method throws while this is null;
		/// otherwise it returns a new array via ToArray, so writes to the returned array do not
		/// reach the stored data.
		/// </summary>
		internal IReadOnlyCollection<double> Data5NmFrom370To780 { get; }

		// ReSharper disable once ReturnTypeCanBeEnumerable.Global
		public double[] GetData5NmFrom370To780()
			=> (Data5NmFrom370To780 ?? throw new Exception("'Data5NmFrom370To780' not set.")).ToArray();

		/// <summary>
		/// Routes through the validating constructor: a null array throws ArgumentNullException,
		/// and any length other than 83 throws ArgumentException.
		/// </summary>
		public static implicit operator SpectralPowerDistribution(double[] data5NmFrom370To780)
			=> new(data5NmFrom370To780);
	}
}
