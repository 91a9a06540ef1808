/*
 * Read-only brand shape for the B2BWs side: identity, name, owning folder, a brand flag and its
 * items, each typed by the B2BWs item interface.
 */
using Selratia.BrandAndDesign.Abstractions.Shared;

namespace Selratia.BrandAndDesign.Abstractions.Dtos.Response.Interfaces.B2BWs;

public interface IB2BWsAbstractBrandDetailsResponseDto 
{
	public Guid	Oid	{ get; }

	public String Name { get; }

	/// <summary>
	/// Non-nullable here, unlike FolderOid on IBrandResponseDto, so every value carries a Guid.
	/// </summary>
	public Guid FolderOid { get; }

	public Boolean IsBrand { get; }

	public IReadOnlyCollection<IB2BWsBrandItemResponseDto> BrandItems{ get; }
}
