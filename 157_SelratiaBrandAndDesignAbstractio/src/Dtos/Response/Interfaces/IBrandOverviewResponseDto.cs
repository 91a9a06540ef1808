/*
 * Lighter brand view than the details shape: sub-brands, basic items without templates, standards
 * or images, and permissions.
 */
namespace Selratia.BrandAndDesign.Abstractions.Dtos.Response.Interfaces;

public interface IBrandOverviewResponseDto : IBrandResponseDto
{
	IReadOnlyCollection<ISubBrandResponseDto>	SubBrands		{ get; }
	IReadOnlyCollection<IBrandItemResponseDto>	BrandItems		{ get; }
	IReadOnlyCollection<IBrandPermissionDto>	BrandPermissions{ get; }
}
