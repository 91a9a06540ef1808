/*
 * Result of adding an image to a brand item; both Oids are nullable, so either may be absent.
 */
namespace Selratia.BrandAndDesign.Abstractions.Dtos.Response.Interfaces;

public interface IAddImageToBrandItemResponseDto
{
	Guid? Oid { get; }
	Guid? BrandItemOid { get; }
	String Name { get; }
}
