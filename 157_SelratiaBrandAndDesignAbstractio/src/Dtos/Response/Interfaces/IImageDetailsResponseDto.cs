/*
 * Image reference extended with the standard points placed on it.
 */
namespace Selratia.BrandAndDesign.Abstractions.Dtos.Response.Interfaces;

public interface IImageDetailsResponseDto : IImageResponseDto
{
	IReadOnlyCollection<IStandardPointResponseDto> StandardPoints { get; }
}
