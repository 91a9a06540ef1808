/*
 * Full brand view that extends the basic brand shape with sub-brands, detailed items, job
 * templates, standards, images and permissions, all as read-only collections.
 */
namespace Selratia.BrandAndDesign.Abstractions.Dtos.Response.Interfaces;

public interface IBrandDetailsResponseDto : IBrandResponseDto
{
	IReadOnlyCollection<ISubBrandResponseDto>			SubBrands			{ get; }
	IReadOnlyCollection<IBrandItemDetailsResponseDto>	BrandItems			{ get; }
	/// <summary>
	/// Templates typed as IColorQualityTemplateResponseDto, each holding its own list of jobs.
	/// </summary>
	IReadOnlyCollection<IColorQualityTemplateResponseDto> CqJobTemplates	{ get; }
	IReadOnlyCollection<IStandardResponseDto>			Standards			{ get; }
	IReadOnlyCollection<IImageResponseDto>				Images				{ get; }
	/// <summary>
	/// Each entry pairs one permission value with an Assigned flag.
	/// </summary>
	IReadOnlyCollection<IBrandPermissionDto>            BrandPermissions    { get; }
}
