/*
 * One measurement point; every value-type field is nullable, so a point may lack an Oid, position
 * or order.
 */
namespace Selratia.BrandAndDesign.Abstractions.Dtos.Response.Interfaces;

public interface IPointResponseDto
{
	Guid?	Oid			{ get; }
	Double?	X			{ get; }
	Double? Y			{ get; }
	String	Label		{ get; }
	String	Comment		{ get; }
	Int32?	SortOrder	{ get; }
}
