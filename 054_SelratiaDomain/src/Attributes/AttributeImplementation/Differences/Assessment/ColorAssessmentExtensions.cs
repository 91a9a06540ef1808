/*
 * Turns assessment results from the compute layer into localized display strings. Each public
 * ToLiteral overload maps its DTO's direction enum to a localized literal and joins it with the
 * quantification literal through Combine. The hue overload also offers a short numeric form. Every
 * private enum mapper returns an empty string for None and throws ArgumentOutOfRangeException for
 * any value it does not list, so adding an enum member requires a new case here.
 */
using Selratia.Compute.Abstractions.Enums.Assessment;

namespace Selratia.Domain.Attributes.AttributeImplementation.Differences.Assessment;

public static class ColorAssessmentExtensions
{
	/// <summary>
	/// For Lighter with Slightly, the result is the LIGHTER literal followed by the SLIGHTLY
	/// literal in parentheses. Darker with None gives the DARKER literal followed by empty
	/// parentheses.
	/// </summary>
	public static string ToLiteral(this ColorLAssessmentDto dto)
	{
		return Combine(dto.ColorLAssessment.ToLiteral(), dto.ColorAssessmentQuantification);
	}

	/// <summary>
	/// Follows the same pattern for the a axis, with Greener and Redder as the directions.
	/// </summary>
	public static string ToLiteral(this ColorAAssessmentDto dto)
	{
		return Combine(dto.ColorAAssessment.ToLiteral(), dto.ColorAssessmentQuantification);
	}

	/// <summary>
	/// Follows the same pattern for the b axis, with Bluer and Yellower as the directions.
	/// </summary>
	public static string ToLiteral(this ColorBAssessmentDto dto)
	{
		return Combine(dto.ColorBAssessment.ToLiteral(), dto.ColorAssessmentQuantification);
	}

	/// <summary>
	/// Follows the same pattern for chroma, with Brighter and Duller as the directions.
	/// </summary>
	public static string ToLiteral(this ColorCAssessmentDto dto)
	{
		return Combine(dto.ColorCAssessment.ToLiteral(), dto.ColorAssessmentQuantification);
	}

	/// <summary>
	/// deltaH is read only in the short form. shortString chooses between the two output shapes.
	/// </summary>
	public static string ToLiteral(this ColorHAssessmentDto dto, double deltaH, bool shortString)
	{
		if (shortString)
		{
			// In the short form, a None quantification or a NaN deltaH gives an empty string even
			// when a direction is set.
			if (dto.ColorAssessmentQuantification == ColorAssessmentQuantificationEnum.None || double.IsNaN(deltaH))
			{
				return "";
			}

			// Only the magnitude is printed; the direction literal conveys which way the hue
			// moved.
			var literalShort = Math.Abs(deltaH);

			// The value is formatted with one decimal under the current culture. A deltaH of -2.34
			// with Yellower gives 2.3, a space, then the YELLOWER_SHORT literal. A None direction
			// still prints the number followed by a trailing space.
			return $"{literalShort:f1} {ToLiteralShort(dto.ColorHAssessment)}";
		}

		// The long form reuses Combine, so a None direction gives an empty string whatever the
		// quantification.
		return Combine(dto.ColorHAssessment.ToLiteralLong(), dto.ColorAssessmentQuantification);
	}

	/// <summary>
	/// None maps to an empty string, which in turn makes Combine return an empty string.
	/// </summary>
	private static string ToLiteral(this ColorLAssessmentEnum colorAssessmentEnum)
	{
		string Assessment;
		switch (colorAssessmentEnum)
		{
			case ColorLAssessmentEnum.None:
				Assessment = string.Empty;
				break;
			case ColorLAssessmentEnum.Lighter:
				Assessment = Selratia.Localization.Abstractions.LiteralsResx.LIGHTER;
				break;
			case ColorLAssessmentEnum.Darker:
				Assessment = Selratia.Localization.Abstractions.LiteralsResx.DARKER;
				break;
			// Unlisted values throw rather than silently producing blank text.
			default:
				throw new ArgumentOutOfRangeException(nameof(colorAssessmentEnum), colorAssessmentEnum, null);
		}

		return Assessment;
	}

	/// <summary>
	/// The a-axis mapper adds the enum type name to the exception message.
	/// </summary>
	private static string ToLiteral(this ColorAAssessmentEnum colorAssessmentEnum)
	{
		string Assessment = "";
		switch (colorAssessmentEnum)
		{
			case ColorAAssessmentEnum.None:
				Assessment = string.Empty;
				break;
			case ColorAAssessmentEnum.Greener:
				Assessment = Selratia.Localization.Abstractions.LiteralsResx.GREENER;
				break;
			case ColorAAssessmentEnum.Redder:
				Assessment = Selratia.Localization.Abstractions.LiteralsResx.REDDER;
				break;
			default:
				throw new ArgumentOutOfRangeException(nameof(colorAssessmentEnum), colorAssessmentEnum,
					typeof(ColorAAssessmentEnum).ToString());
		}

		return Assessment;
	}

	/// <summary>
	/// The b-axis mapper uses the same localized literals as the Bluer and Yellower hue directions.
	/// </summary>
	private static string ToLiteral(this ColorBAssessmentEnum colorAssessmentEnum)
	{
		string Assessment = "";
		switch (colorAssessmentEnum)
		{
			case ColorBAssessmentEnum.None:
				Assessment = string.Empty;
				break;
			case ColorBAssessmentEnum.Bluer:
				Assessment = Selratia.Localization.Abstractions.LiteralsResx.BLUER;
				break;
			case ColorBAssessmentEnum.Yellower:
				Assessment = Selratia.Localization.Abstractions.LiteralsResx.YELLOWER;
				break;
			default:
				throw new ArgumentOutOfRangeException(nameof(colorAssessmentEnum), colorAssessmentEnum,
					typeof(ColorBAssessmentEnum).ToString());
		}

		return Assessment;
	}

	/// <summary>
	/// The chroma mapper translates Brighter and Duller.
	/// </summary>
	private static string ToLiteral(this ColorCAssessmentEnum colorAssessmentEnum)
	{
		string Assessment = "";
		switch (colorAssessmentEnum)
		{
			case ColorCAssessmentEnum.None:
				Assessment = string.Empty;
				break;
			case ColorCAssessmentEnum.Brighter:
				Assessment = Selratia.Localization.Abstractions.LiteralsResx.BRIGHTER;
				break;
			case ColorCAssessmentEnum.Duller:
				Assessment = Selratia.Localization.Abstractions.LiteralsResx.DULLER;
				break;
			default:
				throw new ArgumentOutOfRangeException(nameof(colorAssessmentEnum), colorAssessmentEnum,
					typeof(ColorCAssessmentEnum).ToString());
		}

		return Assessment;
	}

	/// <summary>
	/// The long hue names include the four combined directions, such as BluerGreener, each with its
	/// own localized literal.
	/// </summary>
	private static string ToLiteralLong(this ColorHAssessmentEnum colorAssessmentEnum)
	{
		string Assessment = "";
		switch (colorAssessmentEnum)
		{
			case ColorHAssessmentEnum.None:
				Assessment = string.Empty;
				break;
			case ColorHAssessmentEnum.Yellower:
				Assessment = Selratia.Localization.Abstractions.LiteralsResx.YELLOWER;
				break;
			case ColorHAssessmentEnum.Bluer:
				Assessment = Selratia.Localization.Abstractions.LiteralsResx.BLUER;
				break;
			case ColorHAssessmentEnum.Redder:
				Assessment = Selratia.Localization.Abstractions.LiteralsResx.REDDER;
				break;
			case ColorHAssessmentEnum.Greener:
				Assessment = Selratia.Localization.Abstractions.LiteralsResx.GREENER;
				break;
			case ColorHAssessmentEnum.BluerGreener:
				Assessment = Selratia.Localization.Abstractions.LiteralsResx.BLUER_GREENER;
				break;
			case ColorHAssessmentEnum.BluerRedder:
				Assessment = Selratia.Localization.Abstractions.LiteralsResx.BLUER_REDDER;
				break;
			case ColorHAssessmentEnum.YellowerGreener:
				Assessment = Selratia.Localization.Abstractions.LiteralsResx.YELLOWER_GREENER;
				break;
			case ColorHAssessmentEnum.YellowerRedder:
				Assessment = Selratia.Localization.Abstractions.LiteralsResx.YELLOWER_REDDER;
				break;
			default:
				throw new ArgumentOutOfRangeException(nameof(colorAssessmentEnum), colorAssessmentEnum,
					typeof(ColorHAssessmentEnum).ToString());
		}

		return Assessment;
	}

	/// <summary>
	/// The abbreviated counterparts, used only by the short hue format, cover the same cases as
	/// ToLiteralLong.
	/// </summary>
	private static string ToLiteralShort(this ColorHAssessmentEnum colorAssessmentEnum)
	{
		string Assessment = "";
		switch (colorAssessmentEnum)
		{
			case ColorHAssessmentEnum.None:
				Assessment = string.Empty;
				break;
			case ColorHAssessmentEnum.Yellower:
				Assessment = Selratia.Localization.Abstractions.LiteralsResx.YELLOWER_SHORT;
				break;
			case ColorHAssessmentEnum.Bluer:
				Assessment = Selratia.Localization.Abstractions.LiteralsResx.BLUER_SHORT;
				break;
			case ColorHAssessmentEnum.Redder:
				Assessment = Selratia.Localization.Abstractions.LiteralsResx.REDDER_SHORT;
				break;
			case ColorHAssessmentEnum.Greener:
				Assessment = Selratia.Localization.Abstractions.LiteralsResx.GREENER_SHORT;
				break;
			case ColorHAssessmentEnum.BluerGreener:
				Assessment = Selratia.Localization.Abstractions.LiteralsResx.BLUER_GREENER_SHORT;
				break;
			case ColorHAssessmentEnum.BluerRedder:
				Assessment = Selratia.Localization.Abstractions.LiteralsResx.BLUER_REDDER_SHORT;
				break;
			case ColorHAssessmentEnum.YellowerGreener:
				Assessment = Selratia.Localization.Abstractions.LiteralsResx.YELLOWER_GREENER_SHORT;
				break;
			case ColorHAssessmentEnum.YellowerRedder:
				Assessment = Selratia.Localization.Abstractions.LiteralsResx.YELLOWER_REDDER_SHORT;
				break;
			default:
				throw new ArgumentOutOfRangeException(nameof(colorAssessmentEnum), colorAssessmentEnum,
					typeof(ColorHAssessmentEnum).ToString());
		}

		return Assessment;
	}

	/// <summary>
	/// Joins the direction and the quantification as "direction (quantification)".
	/// </summary>
	private static string Combine(string colorAssessmentLiteral,
		ColorAssessmentQuantificationEnum colorAssessmentQuantificationEnum)
	{
		// An empty direction suppresses the whole text, so a quantification never appears on its
		// own.
		if (string.IsNullOrEmpty(colorAssessmentLiteral))
		{
			return string.Empty;
		}

		// A non-empty direction with a None quantification still gets parentheses, giving
		// "direction ()".
		return $"{colorAssessmentLiteral} ({ToLiteral(colorAssessmentQuantificationEnum)})";
	}

	/// <summary>
	/// This static overload is called directly, not as an extension, and maps each quantification
	/// level to its localized literal.
	/// </summary>
	private static string ToLiteral(ColorAssessmentQuantificationEnum colorAssessmentQuantificationEnum)
	{
		string literal;

		switch (colorAssessmentQuantificationEnum)
		{
			// None yields an empty string here, unlike the direction mappers, whose empty result
			// suppresses the text.
			case ColorAssessmentQuantificationEnum.None:
				literal = "";
				break;
			case ColorAssessmentQuantificationEnum.Trace:
				literal = Selratia.Localization.Abstractions.LiteralsResx.TRACE;
				break;
			case ColorAssessmentQuantificationEnum.Slightly:
				literal = Selratia.Localization.Abstractions.LiteralsResx.SLIGHTLY;
				break;
			case ColorAssessmentQuantificationEnum.Noticeable:
				literal = Selratia.Localization.Abstractions.LiteralsResx.NOTICABLE;
				break;
			case ColorAssessmentQuantificationEnum.Appreciable:
				literal = Selratia.Localization.Abstractions.LiteralsResx.APPRECIABLE;
				break;
			case ColorAssessmentQuantificationEnum.Much:
				literal = Selratia.Localization.Abstractions.LiteralsResx.MUCH;
				break;
			case ColorAssessmentQuantificationEnum.VeryMuch:
				literal = Selratia.Localization.Abstractions.LiteralsResx.VERYMUCH;
				break;
			// Unknown quantification values throw, matching the direction mappers.
			default:
				throw new ArgumentOutOfRangeException(nameof(colorAssessmentQuantificationEnum),
					colorAssessmentQuantificationEnum, null);
		}

		return literal;
	}

}
