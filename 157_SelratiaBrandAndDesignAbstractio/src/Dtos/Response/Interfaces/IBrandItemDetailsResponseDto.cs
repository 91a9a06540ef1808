/*
 * Brand item that adds the full template, standard and image objects to the Oid sets held by the
 * base item shape.
 */
namespace Selratia.BrandAndDesign.Abstractions.Dtos.Response.Interfaces;

public interface IBrandItemDetailsResponseDto : IBrandItemResponseDto
{
	IReadOnlyCollection<IColorQualityTemplateResponseDto> CqJobTemplates	{ get; }
	IReadOnlyCollection<IStandardResponseDto>			Standards			{ get; }
	IReadOnlyCollection<IImageResponseDto>				Images				{ get; }
}
