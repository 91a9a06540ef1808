/*
 * Basic brand item: identity and texts, the direct parent and root brand Oids, template and
 * standard Oid sets, creation time and custom properties.
 */
namespace Selratia.BrandAndDesign.Abstractions.Dtos.Response.Interfaces;

public interface IBrandItemResponseDto
{
	Guid							Oid						{ get; }
	String							Id						{ get; }
	String							Name					{ get; }
	String							Description				{ get; }
	String							Status					{ get; }
	Guid							DirectParentBrandOid	{ get; }
	Guid							RootBrandOid			{ get; }
	/// <summary>
	/// Sets hold only Oids; IBrandItemDetailsResponseDto adds the matching objects.
	/// </summary>
	ISet<Guid>						CqJobTemplateOids		{ get; }
	ISet<Guid>						StandardOids			{ get; }
	DateTime						CreatedAt				{ get; }
	IReadOnlyCollection<ICustomPropertyResponseDto> Properties { get; }
}
