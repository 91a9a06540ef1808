/*
 * One permission entry of a brand: which BrandPermissionEnum value it concerns and whether it is
 * assigned.
 */
using System;
using Selratia.BrandAndDesign.Abstractions.Shared;

namespace Selratia.BrandAndDesign.Abstractions.Dtos.Response.Interfaces;

public interface IBrandPermissionDto
{
	Guid				Oid					{ get; }
	Boolean				Assigned			{ get; }
	BrandPermissionEnum	BrandPermissionEnum	{ get; }
}
