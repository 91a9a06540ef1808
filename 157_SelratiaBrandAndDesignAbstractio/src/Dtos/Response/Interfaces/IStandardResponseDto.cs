/*
 * Colour standard with optional CIE L, a and b values, a preview colour, timestamps and a
 * breakdown level.
 */
using System;
using Selratia.BrandAndDesign.Abstractions.Shared;

namespace Selratia.BrandAndDesign.Abstractions.Dtos.Response.Interfaces;

public interface IStandardResponseDto
{
	Guid	Oid					{ get; }
	Guid	FulltoneSampleOid	{ get; }
	String	Name				{ get; }
	/// <summary>
	/// Each CIE component is nullable on its own, so a standard may carry some, all or none of
	/// them.
	/// </summary>
	Double?	CieL				{ get; }
	Double?	CieA				{ get; }
	Double?	CieB				{ get; }
	Rgb		PreviewRgb			{ get; }
	DateTime CreatedAt			{ get; }
	DateTime? ModifiedAt		{ get; }
	/// <summary>
	/// Non-nullable, so every standard carries a breakdown level.
	/// </summary>
	Double	BreakdownLevel		{ get; }
}
