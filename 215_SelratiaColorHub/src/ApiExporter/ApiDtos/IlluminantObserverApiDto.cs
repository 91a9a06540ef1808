/*
 * Read-only pair of a display name and its illuminant-observer enum value.
 */
using Selratia.ColorHub.Abstractions.Enums;

namespace Selratia.ColorHub.ApiExporter.ApiDtos;

public class IlluminantObserverApiDto
{
	/// <summary>
	/// Used for the illuminant-observer entry of a shade tolerance.
	/// </summary>
	public IlluminantObserverApiDto(string displayName, IlluminantObserverDtoEnum illuminantObserverDtoEnum)
	{
		DisplayName = displayName;
		IlluminantObserverDtoEnum = illuminantObserverDtoEnum;
	}

	public string DisplayName { get; }
	public IlluminantObserverDtoEnum IlluminantObserverDtoEnum { get; }
}
