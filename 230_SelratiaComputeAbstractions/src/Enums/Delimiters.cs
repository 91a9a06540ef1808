/*
 * Holds separator strings for color preview text. Each non-Char field copies its Char field once,
 * at type initialization, so assigning a Char field later does not change it.
 */
namespace Selratia.Compute.Abstractions.Enums;

public static class Delimiters
{
	public static string ColorPreviewWhiteBlackDelimiterChar = ";";
	public static string ColorPreviewWhiteBlackDelimiter = ColorPreviewWhiteBlackDelimiterChar;
	public static string ColorPreviewWhiteBlackForIngredientDelimiterChar = ",";
	public static string ColorPreviewWhiteBlackForIngredientDelimiter = ColorPreviewWhiteBlackForIngredientDelimiterChar;
	public static string ColorPreviewMultiAngleDelimiter = ",";
}
