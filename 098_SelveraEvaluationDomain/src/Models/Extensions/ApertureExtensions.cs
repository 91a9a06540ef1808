/*
 * Treats a null, empty or "*" aperture as a wildcard.
 */
namespace Selvera.Evaluation.Domain.Models.Extensions
{
	public static class ApertureExtensions
	{
		public static bool IsWildcardAperture(this string aperture) => 
			string.IsNullOrEmpty(aperture) || aperture == "*";
	}
}
