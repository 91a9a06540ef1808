/*
 * Copies an illuminant-observer DTO's display name and enum value into its API form.
 */
using Selratia.ColorHub.ApiExporter.ApiDtos;
using Selratia.ColorHub.Abstractions.Dtos;

namespace Selratia.ColorHub.ApiExporter.Adapters
{
	public static class IlluminantObserverApiMapper
	{
		public static IlluminantObserverApiDto Map(IlluminantObserverDto illuminant)
		{
			return new(
				illuminant.DisplayName, illuminant.IlluminantObserverDtoEnum);
		}
	}
}
