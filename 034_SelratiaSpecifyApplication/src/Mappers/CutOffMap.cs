/*
 * Turns a nullable integer cutoff code into a filter name.
 */
namespace Selratia.Specify.Application.Mappers;

internal class CutOffMap
{
	/// <summary>
	/// Exact codes are matched first and the 0 to 99 range last. For example, 50 gives "M0", while
	/// 101 and null give "Undefined".
	/// </summary>
	public static string FromIntValueToStringDescription(int? cutoff) =>
		cutoff switch
		{
			null => "Undefined",
			-200 => "Undefined",
			-999 => "Wildcard",
			-99 => "UserIllumination",
			-6 => "M1",
			-5 => "M1",
			-1 => "M1",
			400 => "M2_400",
			420 => "M2_420",
			460 => "M2_460",
			100 => "M2",
			-2 => "M3",
			>= 0 and <= 99 => "M0",
			_ => "Undefined"
		};
}
