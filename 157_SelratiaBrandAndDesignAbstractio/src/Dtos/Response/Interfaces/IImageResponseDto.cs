/*
 * Minimal image reference: its Oid, the brand item it belongs to and a name.
 */
namespace Selratia.BrandAndDesign.Abstractions.Dtos.Response.Interfaces;

public interface IImageResponseDto
{
	Guid	Oid				{ get; }
	Guid	BrandItemOid	{ get; }
	String	Name			{ get; }
}
