/*
 * Copies a colour assignment's ids and its metamerism and delta-E values into a
 * ColorAssignmentApiDto. Recipe number, colour number and product name are left for the DTO's
 * setters.
 */
using Selratia.ColorHub.ApiExporter.ApiDtos;
using Selratia.ColorHub.Domain.AssignmentAggregate;

namespace Selratia.ColorHub.ApiExporter.Adapters;

public static class ColorAssignmentApiMapper
{
	/// <summary>
	/// The DeltaECMC value goes into the constructor's last parameter. Argument order must follow
	/// the constructor exactly, because all five measures are plain doubles.
	/// </summary>
	public static ColorAssignmentApiDto Map(ColorAssignment colorAssignment)
	{
		return new ColorAssignmentApiDto(
			colorAssignment.Id, colorAssignment.RecipeId, colorAssignment.ProductId, colorAssignment.TargetColorId,
			colorAssignment.Metamerism, colorAssignment.Metamerism2, colorAssignment.DeltaE2000, colorAssignment.DeltaE76,
			colorAssignment.DeltaECMC);
	}
}
