/*
 * Brand item shape that embeds, per image, the raw bytes, pixel size, image type and standard
 * points, rather than only image references.
 */
using System.Collections.Generic;
using Selratia.BrandAndDesign.Abstractions.Shared;

namespace Selratia.BrandAndDesign.Abstractions.Dtos.Response.Interfaces;

public interface IBrandItemDetailsResponseForCqDto : IBrandItemResponseDto
{
	/// <summary>
	/// An IList, unlike the read-only collections of the other item shapes, so entries can be read
	/// by index.
	/// </summary>
	public IList<IBrandItemImageDetailsForCqDto> Images { get; }
}

public interface IBrandItemImageDetailsForCqDto
{
	/// <summary>
	/// Raw bytes; Width and Height are supplied beside them rather than read from the data.
	/// </summary>
	public byte[] ImageData { get; }

	public int Width { get; }

	public int Height { get; }

	public BrandItemImageTypeDtoEnum ImageType { get; }

	/// <summary>
	/// Detailed standard points, each with its own Oid, creation time and MeasureAverage flag.
	/// </summary>
	public List<IStandardPointsDetailsResponseDto> StandardPoints { get; }
}
