using System;
using System.Collections.Generic;
using System.Text;

namespace Selratia.Spectrometer.Abstractions.Constants;

/// <summary>
/// Instances exist only as the static fields below, since the constructor is private. So the ==
/// comparisons throughout this class compare references, and each code maps to exactly one object.
/// </summary>
[Serializable]
public class GeometryType {

	#region Fields

	private readonly string shortName;

	private readonly string code;

	private readonly string[] illuminationAngles;
	private readonly string[] detectionAngles;
	private readonly string[] aspecularAngles;

	private GeometryType[] compatibility;
	private int[][] compatibilitySequences;

	private readonly int defaultSequence;
	#endregion Fields

	#region Static fields

	/// <summary>
	/// These angle arrays must stay declared above the instances that use them. Static initializers
	/// run in textual order, so moving them below would pass null and make NumberOfAngles report 1.
	/// </summary>
	private static readonly string[] SciSceIlluminationAngles = ["SCI", "SCE"];
	private static readonly string[] SciSceDetectionAngles = ["SCI", "SCE"];
	private static readonly string[] SciSceAspecularAngles = ["SCI", "SCE"];

	private static readonly string[] Ma3IlluminationAngles = ["65", "45", "15"];
	private static readonly string[] Ma3DetectionAngles = ["90", "90", "90"];
	private static readonly string[] Ma3AspecularAngles = ["25", "45", "75"];

	private static readonly string[] Ma4IlluminationAngles = ["70", "60", "45", "15"];
	private static readonly string[] Ma4DetectionAngles = ["90", "90", "90", "90"];
	private static readonly string[] Ma4AspecularAngles = ["20", "30", "45", "75"];

	private static readonly string[] Ma5IlluminationAngles = ["45", "45", "45", "45", "45"];
	private static readonly string[] Ma5DetectionAngles = ["120", "110", "90", "60", "25"];
	private static readonly string[] Ma5AspecularAngles = ["15", "25", "45", "75", "110"];

	private static readonly string[] Ma6IlluminationAngles = ["45", "45", "45", "45", "45", "45"];
	private static readonly string[] Ma6DetectionAngles = ["150", "120", "110", "90", "60", "25"];
	/// <summary>
	/// Sequence 1 (-15) has no MA5 counterpart. MA6 sequences 2..6 (15, 25, 45, 75, 110) line up
	/// with MA5's five aspecular angles.
	/// </summary>
	private static readonly string[] Ma6AspecularAngles = ["-15", "15", "25", "45", "75", "110"];

	public static readonly GeometryType GEOMETRY_D8 = new(
	"d/8", "d/8", 1, SpecularType.SPIN, false, true, null, null, null);

	public static readonly GeometryType GEOMETRY_45_0 = new(
	"45/0", "45/0", 1, SpecularType.SPEX, true, false, null, null, null);

	public static readonly GeometryType GEOMETRY_D8_SCI_SCE = new(
	"d/8#", "d/8 SCI/SCE", 1, SpecularType.SPIN, false, true,
	SciSceIlluminationAngles,
	SciSceDetectionAngles,
	SciSceAspecularAngles);

	public static readonly GeometryType GEOMETRY_0_0 = new(
	"0/0", "0/0", 1, SpecularType.SPIN, true, true, null, null, null);

	public static readonly GeometryType GEOMETRY_D0 = new(
	"d/0", "d/0", 1, SpecularType.SPEX, false, true, null, null, null);

	public static readonly GeometryType GEOMETRY_TRANSMISSION = new(
	"T", "Transmission", 1, SpecularType.SPEX, false, false, null, null, null);

	public static readonly GeometryType GEOMETRY_MA3_Circular = new(
	"MA3", "MultiAngle 3 Circular", 2, SpecularType.SPEX, false, true,
	Ma3IlluminationAngles,
	Ma3DetectionAngles,
	Ma3AspecularAngles);

	public static readonly GeometryType GEOMETRY_MA4_Circular = new(
	"MA4", "MultiAngle 4 Circular", 3, SpecularType.SPEX, false, true,
	Ma4IlluminationAngles,
	Ma4DetectionAngles,
	Ma4AspecularAngles);


	public static readonly GeometryType GEOMETRY_MA5_Planar = new(
	"MA5", "MultiAngle 5 Planar", 3, SpecularType.SPEX, true, false,
	Ma5IlluminationAngles,
	Ma5DetectionAngles,
	Ma5AspecularAngles);

	public static readonly GeometryType GEOMETRY_MA6_Planar = new(
	"MA6", "MultiAngle 6 Planar", 4, SpecularType.SPEX, true, false,
	Ma6IlluminationAngles,
	Ma6DetectionAngles,
	Ma6AspecularAngles);

	public static readonly GeometryType Wildcard = new(
	"N/A", "N/A", 1, SpecularType.Wildcard, false, false, null, null, null);

	/// <summary>
	/// This array must stay index-aligned with GeometryCollection. The static constructor pairs
	/// them by position, and a duplicate code would make Dictionary.Add throw during type
	/// initialization.
	/// </summary>
	private static readonly string[] CodeCollection =
	[
	GEOMETRY_MA6_Planar.Code, GEOMETRY_MA5_Planar.Code, GEOMETRY_MA4_Circular.Code, GEOMETRY_MA3_Circular.Code,
			GEOMETRY_TRANSMISSION.Code, GEOMETRY_D8.Code, GEOMETRY_D8_SCI_SCE.Code, GEOMETRY_D0.Code,
			GEOMETRY_0_0.Code, GEOMETRY_45_0.Code,
			Wildcard.Code];

	public static readonly GeometryType[] GeometryCollection =
	[
	GEOMETRY_MA6_Planar, GEOMETRY_MA5_Planar, GEOMETRY_MA4_Circular, GEOMETRY_MA3_Circular,
			GEOMETRY_TRANSMISSION, GEOMETRY_D8, GEOMETRY_D8_SCI_SCE, GEOMETRY_D0, GEOMETRY_0_0, GEOMETRY_45_0,
			Wildcard];

	/// <summary>
	/// This is the one shared list instance, kept in CodeCollection order (MA6 first), not
	/// alphabetical.
	/// </summary>
	private static readonly IList<string> GeometryList = new List<string>(CodeCollection);
	private static readonly Dictionary<string, GeometryType> CodeToGeometryType = [];

	#endregion Static fields


	#region Constructors

	private GeometryType(string shortName, string code, int defaultSequence, SpecularType defaultSpecularTypeClass,
							bool isPlanar, bool isCircular,
							string[] illuminationAngles, string[] detectionAngles, string[] aspecularAngles)
	{
		this.shortName = shortName;
		this.code = code;

		this.defaultSequence = defaultSequence;

		DefaultSpecularTypeClass = defaultSpecularTypeClass;
		IsPlanar = isPlanar;
		IsCircular = isCircular;

		this.illuminationAngles = illuminationAngles;
		this.detectionAngles = detectionAngles;
		this.aspecularAngles = aspecularAngles;
	}

	static GeometryType()
	{
		//create lookup table for all geometries corresponding to a certain code
		for (int i = 0; i < CodeCollection.Length; i++)
		{
			// Each code is stored exactly as written. Lookups that differ in case or punctuation
			// fall through to the trimmed comparison in GetGeometryType.
			CodeToGeometryType.Add(CodeCollection[i], GeometryCollection[i]);
		}

		// bei MA5 für 45/0 doch erlauben, denn das muss in SQL als Default-Geometrie eingetragen sein!
		GEOMETRY_MA5_Planar.compatibility = [GEOMETRY_45_0];
		// Each compatibilitySequences entry is matched to compatibility by index.
		// GetCompatibleSequences returns entry i for compatibility[i], so both arrays must keep
		// the same length and order.
		GEOMETRY_MA5_Planar.compatibilitySequences = [[GEOMETRY_MA5_Planar.DefaultSequence]];

		GEOMETRY_MA6_Planar.compatibility = [GEOMETRY_MA5_Planar, GEOMETRY_45_0];
		// The first row maps MA6 onto MA5 as sequences 2..6. The second row is MA6's default
		// sequence 4, whose aspecular angle is 45, for 45/0.
		GEOMETRY_MA6_Planar.compatibilitySequences = [[2, 3, 4, 5, 6],
									[GEOMETRY_MA6_Planar.DefaultSequence]];

		GEOMETRY_D8_SCI_SCE.compatibility = [GEOMETRY_D8];
		GEOMETRY_D8_SCI_SCE.compatibilitySequences = [[GEOMETRY_D8_SCI_SCE.DefaultSequence]];

		GEOMETRY_MA3_Circular.compatibility = [GEOMETRY_45_0];
		// Default sequence 2 of MA3 is aspecular 45, the angle shared with 45/0. MA4 and MA5 use
		// default 3 for the same reason.
		GEOMETRY_MA3_Circular.compatibilitySequences = [[GEOMETRY_MA3_Circular.DefaultSequence]];

		GEOMETRY_MA4_Circular.compatibility = [GEOMETRY_45_0];
		GEOMETRY_MA4_Circular.compatibilitySequences = [[GEOMETRY_MA4_Circular.DefaultSequence]];
	}

	#endregion Constructors

	#region Static methods

	/// <summary>
	/// Return a GeometryType object by its string code.
	/// </summary>
	public static GeometryType GetGeometryType(string code)
	{
		// A null code throws here from the dictionary rather than falling back to Wildcard.
		if (CodeToGeometryType.TryGetValue(code, out var geometryType))
		{
			return geometryType;
		}
		//the code seems to be not contained, so compare the trimmed codes
		var trimmedCode = TrimCode(code);
		// Both "d/8" and "d/8#" trim to "d8". Only an exact "d/8#" is guaranteed to reach SCI/SCE;
		// a variant like "D-8" matches whichever of the two keys comes first.
		foreach (var key in CodeToGeometryType.Keys)
		{
			var trimmedKey = TrimCode(key);
			if (trimmedCode == trimmedKey)
			{
				return CodeToGeometryType[key];
			}
		}
		//when the code contains 45 its clearly 45/0
		if (trimmedCode.Contains("45"))
		{
			return GEOMETRY_45_0;
		}
		//not found, so return the Wildcard-Type
		return Wildcard;
	}

	/// <summary>
	/// Keeps only letters and digits, so "d/8", "D 8" and "d-8" all become "d8". Minus signs are
	/// dropped too.
	/// </summary>
	private static string TrimCode(string code)
	{
		var trimmedCode = new StringBuilder(code.Length);
		var cLowerInvariant = code.ToLower();
		for (var i = 0; i < cLowerInvariant.Length; i++)
		{
			var c = cLowerInvariant[i];
			if (char.IsLetterOrDigit(c))
			{
				trimmedCode.Append(c);
			}
		}
		return trimmedCode.ToString();
	}
	#endregion Static methods

	#region Properties

	/// <summary>
	/// The string Code of this <see cref="GeometryType"/>.
	/// </summary>
	public string Code => code;

	/// <summary>
	/// Get the hashcode of this <see cref="GeometryType"/>.
	/// </summary>
	public override int GetHashCode()
	{
		// Hashes by code, consistent with there being one instance per code.
		return code.GetHashCode();
	}

	/// <summary>
	/// For a MA geometry, returns the original Illumination/Detection angles and Specular Type code of the given sequence,
	/// In essence the reverse of CalculateSequence.
	/// </summary>
	/// <param name="sequence">the sequence which should be translated</param>
	public string GetDisplayString(int sequence)
	{
		switch (NumberOfAngles)
		{
			case 1:
				// Single-angle geometries ignore the sequence entirely.
				return shortName;
			// Sequence 0 means all angles, one per line. For MA3 this gives "25°\n45°\n75°".
			case > 1 when sequence == 0:
				var builder = new StringBuilder();
				for (var i = 0; i < NumberOfAngles; i++)
				{
					if (i > 0)
					{
						builder.Append('\n');
					}
					builder.Append(GetDisplayString(i + 1));
				}
				return builder.ToString();
			case > 1:
				//for R parameters like a*, the geometry is just the name
				// otherwise in multi angle the target aspecular angle is displayed with '°'
				var aAngle = GetAspecularAngle(sequence);
				// Numeric angles get a degree sign. SCI/SCE labels are returned unchanged.
				return double.TryParse(aAngle, out _) ? aAngle + "°" : aAngle;
			default: return "";
		}
	}

	/// <summary>
	/// Flag whether the geometry is MultiAngle or one of the SciSce
	/// </summary>
	public bool IsMultiAngle => NumberOfAngles > 1;
	/// <summary>
	/// Flag whether the geometry is strictly a MA-Geometry
	/// </summary>
	public bool IsReallyMultiAngle => this == GEOMETRY_D8_SCI_SCE ? false : IsMultiAngle;

	/// <summary>
	/// Flag whether the geometry is Transmission
	/// </summary>
	public bool IsTransmission => this == GEOMETRY_TRANSMISSION;

	/// <summary>
	/// Flag whether the geometry is D/8 MA or Camera
	/// </summary>
	public bool IsSciSce => this == GEOMETRY_D8_SCI_SCE;

	/// <summary>
	/// Flag whether the geometry is planar.
	/// <qremarks>
	/// Planar usually means that the Xenon lamp can be replaced with a at least an Integrating Sphere
	/// </qremarks>
	/// </summary>
	public bool IsPlanar { get; }
	/// <summary>
	/// Flag whether the geometry is circular meaning that a PAC can be used.
	/// </summary>
	public bool IsCircular { get; }

	/// <summary>
	/// Return the <see cref="SpectrumType"/> of this geometry which is always <see cref="Selratia.Spectrometer.Abstractions.Constants.SpectrumType.Reflectance"/> unless <see cref="IsTransmission"/>.
	/// </summary>
	public SpectrumType SpectrumType => IsTransmission ? SpectrumType.Transmission : SpectrumType.Reflectance;

	/// <summary>
	/// The default sequence of this geometry
	/// </summary>
	public int DefaultSequence => defaultSequence;

	/// <summary>
	/// Returns the default <see cref="Selratia.Spectrometer.Abstractions.Constants.SpecularType.Code"/> of this geometry.
	/// </summary>
	public string DefaultSpecularType => DefaultSpecularTypeClass.SpecularTypeCode;

	/// <summary>
	/// Returns the default <see cref="Selratia.Spectrometer.Abstractions.Constants.SpecularType"/> of this geometry
	/// </summary>
	public SpecularType DefaultSpecularTypeClass { get; }

	/// <summary>
	/// Returns the number of angles. This counts (in most cases) the number of aspecular angles.
	/// </summary>
	public int NumberOfAngles => aspecularAngles?.Length ?? 1;
	#endregion Properties

	#region Comparison methods

	/// <summary>
	/// Return a boolean value whether the source geometry is compatible to the target geometry type.
	/// This is most special for planar geometries, which can change their aspecular angle.
	/// </summary>
	public bool IsCompatibleTo(GeometryType geometryType)
	{
		// Compatibility is one-directional: MA6 is compatible to MA5, but MA5 is not compatible to
		// MA6.
		if (geometryType == this)
		{
			return true;
		}
		if (compatibility != null)
		{
			foreach (var geometry in compatibility)
			{
				if (geometry == geometryType)
				{
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Returns a list of all compatible <see cref="GeometryType"/>s to this GeometryType including the GeometryType itself
	/// </summary>
	public IList<GeometryType> CompatibleGeometryTypes
	{
		get
		{
			// A new list is built on each call, so callers may modify it freely.
			var result = new List<GeometryType>() { this };
			if (compatibility is { Length: > 0 })
			{
				result.AddRange(compatibility);
			}
			return result;
		}
	}

	/// <summary>
	/// Returns the compatible sequences between our geometry and another geometry type.
	/// </summary>
	public int[] GetCompatibleSequences(GeometryType geometryType)
	{
		if (geometryType == this)
		{
			// Comparing with itself yields every sequence 1..N, e.g. [1, 2, 3] for MA3 and [1] for
			// single-angle types.
			var sequences = new int[NumberOfAngles];
			for (var i = 0; i < NumberOfAngles; i++)
			{
				sequences[i] = i + 1;
			}
			return sequences;
		}
		if (compatibility != null)
		{
			for (var i = 0; i < compatibility.Length; i++)
			{
				if (compatibility[i] == geometryType)
				{
					if (compatibilitySequences == null)
					{
						throw new NullReferenceException(nameof(compatibilitySequences));
					}
					// This returns the shared table row, not a copy; changing it alters the
					// compatibility table for every caller.
					return compatibilitySequences[i];
				}
			}
		}
		// Null, not an empty array, signals that the geometry is not compatible.
		return null;
	}

	/// <summary>
	/// Computes the difference level between another geometry type and this geometry type.
	/// </summary>
	public int Difference(GeometryType geometryType)
	{
		if (this == geometryType)
		{
			return 0;
		}
		// Levels rank closeness: 0 same, 1 this is compatible to other, 2 the reverse, 3 same
		// planar and circular flags, 4 one flag matches, 10 neither. For example,
		// MA5.Difference(MA6) is 2.
		if (IsCompatibleTo(geometryType))
		{
			return 1;
		}
		if (geometryType.IsCompatibleTo(this))
		{
			return 2;
		}
		if (geometryType.IsPlanar == IsPlanar && geometryType.IsCircular == IsCircular)
		{
			return 3;
		}
		if (geometryType.IsPlanar == IsPlanar || geometryType.IsCircular == IsCircular)
		{
			return 4;
		}
		return 10;
	}
	#endregion Comparison methods

	#region Formatting methods

	/// <summary>
	/// Returns the <see cref="Code"/> value of this GeometryType.
	/// </summary>
	public override string ToString()
	{
		return Code;
	}

	/// <summary>
	/// Allow implicit comparison with strings
	/// </summary>
	public static implicit operator string(GeometryType gT)
	{
		// A null GeometryType throws here, because ToString is called on it.
		return gT.ToString();
	}

	/// <summary>
	/// All Codes of all known <see cref="GeometryType"/>s.
	/// </summary>
	public static IList<string> GetSortedGeometryTypeList => GeometryList;
	#endregion Formatting methods

	#region Parameter Retrieval

	/// <summary>
	/// returns the illumination angle of a geometry Parameter for a multi sequence geometry
	/// </summary>
	/// <param name="sequence">the sequence of the multiangle geometry</param>
	public string GetIlluminationAngle(int sequence)
	{
		// Sequences are 1-based. Zero, negative, too-large values and single-angle geometries all
		// yield "".
		if (NumberOfAngles > 1 && sequence <= NumberOfAngles && sequence > 0)
		{
			if (illuminationAngles == null)
			{
				throw new NullReferenceException(nameof(illuminationAngles));
			}
			return illuminationAngles[sequence - 1];
		}
		return "";
	}

	/// <summary>
	/// returns the detection angle of a geometry Parameter for a multi sequence geometry
	/// </summary>
	/// <param name="sequence">the sequence of the multiangle geometry</param>
	public string GetDetectionAngle(int sequence)
	{
		if (NumberOfAngles > 1 && sequence <= NumberOfAngles && sequence > 0)
		{
			if (detectionAngles == null)
			{
				throw new NullReferenceException(nameof(detectionAngles));
			}
			return detectionAngles[sequence - 1];
		}
		return "";
	}

	/// <summary>
	/// returns the aspecular angle of a geometry Parameter for a multi sequence geometry
	/// </summary>
	/// <param name="sequence">the sequence of the multiangle geometry</param>
	public string GetAspecularAngle(int? sequence) => sequence is null ? "" : GetAspecularAngle((int)sequence);

	/// <summary>
	/// returns the aspecular angle of a geometry Parameter for a multi sequence geometry
	/// </summary>
	/// <param name="sequence">the sequence of the multiangle geometry</param>
	public string GetAspecularAngle(int sequence)
	{
		if (NumberOfAngles > 1 && sequence <= NumberOfAngles && sequence > 0)
		{
			if (aspecularAngles == null)
			{
				throw new NullReferenceException(nameof(aspecularAngles));
			}
			return aspecularAngles[sequence - 1];
		}
		return "";
	}

	public int GetAspecularAngleAsInt(int sequence)
	{
		// When the angle does not parse, the sequence itself is returned. For example,
		// single-angle types, and SCI/SCE sequence 1 ("SCI"), both return 1.
		var angle = sequence;

		try
		{
			if (int.TryParse(GetAspecularAngle(sequence), out var result))
			{
				angle = result;
			}
		}
		catch (Exception)
		{ }

		return angle;
	}

	/// <summary>
	/// Returns a sequence value fitting to a provided iso aspecular angle.
	/// </summary>
	/// <param name="aspecularAngle">the aspecular angle used for the KMF</param>
	public int GetSequenceFromAspecularAngle(int aspecularAngle) => GetSequenceFromAspecularAngle(aspecularAngle.ToString(System.Globalization.CultureInfo.InvariantCulture));
	/// <summary>
	/// Returns a sequence value fitting to a provided iso aspecular angle.
	/// </summary>
	/// <param name="aspecularAngle">the aspecular angle used for the KMF</param>
	public int GetSequenceFromAspecularAngle(string aspecularAngle)
	{
		if (NumberOfAngles == 1) // in case there is no angle at all, return always 1
		{
			return 1;
		}

		if (aspecularAngles == null)
		{
			throw new NullReferenceException(nameof(aspecularAngles));
		}

		var isoAspecularAngle = aspecularAngle;

		// The match is an exact string comparison, so "045" or "45.0" will not match "45".
		for (var i = 0; i < aspecularAngles.Length; i++)
		{
			if (aspecularAngles[i] == isoAspecularAngle)
			{
				return i + 1;
			}
		}

		// An unmatched angle also returns 1, so callers cannot tell it apart from a match on the
		// first sequence.
		return 1;
	}
	#endregion Parameter Retrieval

	#region Ordering

	/// <summary>
	/// Compare two GeometryType by their code
	/// </summary>
	/// <param name="obj"></param>
	public int CompareTo(object obj)
	{
		if (obj == null)
		{
			return 1;
		}
		if (obj is not GeometryType geometryType)
		{
			return 1;
		}

		// Ordinal comparison of codes; null or a non-GeometryType object makes this instance sort
		// after it.
		return string.Compare(code, geometryType.code, StringComparison.Ordinal);
	}
	#endregion Ordering

	#region Specular updater
	public SpecularType GetSpecularTypeFromAngleSequence(int angleSequence)
	{
		if (this != GEOMETRY_D8_SCI_SCE)
		{
			return SpecularType.Wildcard;
		}
		// Only sequences 1 (SCI, giving SPIN) and 2 (SCE, giving SPEX) map to a specular type.
		if (angleSequence is < 1 or > 2)
		{
			return SpecularType.Wildcard;
		}

		return SciSceAspecularAngles[angleSequence - 1] switch
		{
			"SCI" => SpecularType.SPIN,
			"SCE" => SpecularType.SPEX,
			_ => SpecularType.Wildcard,
		};
	}
	#endregion
}
