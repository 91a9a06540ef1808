/*
 * Sub-brand shape mirroring the brand basics without a folder or ModifiedAt; ParentBrandOid is
 * nullable, so the parent may be absent.
 */
using System;
using Selratia.BrandAndDesign.Abstractions.Shared;

namespace Selratia.BrandAndDesign.Abstractions.Dtos.Response.Interfaces;

public interface ISubBrandResponseDto
{
	Guid						Oid				{ get; }
	String						Id				{ get; }
	String						Name			{ get; }
	String						Description		{ get; }
	String						Status			{ get; }
	DateTime					CreatedAt		{ get; }
	Guid?						ParentBrandOid	{ get; }
	IReadOnlyCollection<ICustomPropertyResponseDto> Properties { get; }
}
