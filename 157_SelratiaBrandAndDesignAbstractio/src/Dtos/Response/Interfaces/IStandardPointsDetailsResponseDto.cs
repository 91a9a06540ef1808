/*
 * Standard point entry that adds its own Oid, creation time and a MeasureAverage flag to the
 * inherited links and points.
 */
using System;

namespace Selratia.BrandAndDesign.Abstractions.Dtos.Response.Interfaces;

public interface IStandardPointsDetailsResponseDto : IStandardPointResponseDto
{
	Guid		Oid				{ get; }
	DateTime	CreatedAt		{ get; }
	Boolean		MeasureAverage	{ get; }
}
