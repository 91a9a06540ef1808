/*
 * Read-only item under a B2BWs brand, pointing back through BrandOid and carrying its standard
 * Oids and image references.
 */
using System;

namespace Selratia.BrandAndDesign.Abstractions.Dtos.Response.Interfaces.B2BWs;

public interface IB2BWsBrandItemResponseDto
{
	public Guid Oid			{ get; }
	public String Name		{ get; }
	public Guid BrandOid	{ get; }
	/// <summary>
	/// A set, so each standard Oid appears at most once per item.
	/// </summary>
	public ISet<Guid> StandardOids	{ get; }
	public IReadOnlyCollection<IImageResponseDto>   Images   { get; }
}
