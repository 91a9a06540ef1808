/*
 * Base shape shared by the overview, details and folder-name brand responses: identity, texts,
 * optional folder, custom properties and both timestamps.
 */
namespace Selratia.BrandAndDesign.Abstractions.Dtos.Response.Interfaces;

public interface IBrandResponseDto
{
	Guid						Oid				{ get; }
	String						Id				{ get; }
	String						Name			{ get; }
	String						Description		{ get; }
	String						Status			{ get; }
	/// <summary>
	/// Nullable, so a brand may carry no folder Oid.
	/// </summary>
	Guid?						FolderOid		{ get; }
	IReadOnlyCollection<ICustomPropertyResponseDto> Properties { get; }
	DateTime					CreatedAt		{ get; }
	DateTime					ModifiedAt		{ get; }

}
