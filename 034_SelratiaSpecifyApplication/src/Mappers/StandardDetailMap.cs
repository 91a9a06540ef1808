/*
 * Builds a standard's detail DTO from the domain model, passing the substrate, measurements,
 * tolerances and custom properties to the helper mappers. StandardService calls MapDetail once for
 * each standard the repository returns.
 */
using Selratia.Specify.Application.Dtos;
using Selratia.Specify.Domain.Models.StandardsAggregate;

namespace Selratia.Specify.Application.Mappers;

internal class StandardDetailMap
{
	/// <summary>
	/// Substrate and Measurements are null-checked, so a missing one stays null. Tolerances and
	/// CustomProperties are passed straight through, and a null list there would throw.
	/// </summary>
	internal static StandardDetailDto MapDetail(StandardDetail standard) =>
		new()
		{
			Oid = standard.Oid,
			Name = standard.Name,
			Memo = standard.Memo,
			ColorPreview = standard.ColorPreview,
			Id = standard.Id,
			Substrate = standard.Substrate == null ? null : MapSubstrateDetail(standard.Substrate),
			CieL = standard.CieL,
			CieA = standard.CieA,
			CieB = standard.CieB,
			CieC = standard.CieC,
			CieH = standard.CieH,
			Contrast = standard.Contrast,
			CreationDate = standard.CreationDate,
			ModificationDate = standard.ModificationDate,
			FulltoneSampleOid = standard.FulltoneSampleOid,
			BreakdownLevel = standard.BreakdownLevel,
			Spectrum = standard.Measurements == null ? null : SpectrumMap.DetailsToDto(standard.Measurements),
			Tolerances = MapTolerances(standard.Tolerances),
			FolderOid = standard.FolderOid,
			FolderName = standard.FolderName,
			CustomProperties = MapCustomProperties(standard.CustomProperties)
		};


	/// <summary>
	/// Copies only identity, name, preview and dates.
	/// </summary>
	internal static SubstrateDetailDto MapSubstrateDetail(SubstrateDetail substrate) =>
		new()
		{
			Oid = substrate.Oid,
			Id = substrate.Id,
			Name = substrate.Name,
			ColorPreview = substrate.ColorPreview,
			CreationDate = substrate.CreationDate,
			ModificationDate = substrate.ModificationDate
		};

	/// <summary>
	/// The illuminant/observer value is cast to int. Lower bounds keep null, while a null upper
	/// bound becomes 0.0, so an UpperOuter of null with an UpperInner of 1.5 gives 0.0 and 1.5.
	/// </summary>
	internal static List<ToleranceDto> MapTolerances(List<Tolerance> tolerances)
	{
		// Sized to the source count up front, since each tolerance yields exactly one DTO.
		List<ToleranceDto> ret = new(tolerances.Count);
		foreach (var w in tolerances)
			ret.Add(new ToleranceDto(w.AttributeTypeOid, (int)w.IlluminantObserver, w.LowerOuter, w.LowerInner,
				w.UpperOuter ?? default, w.UpperInner ?? default));
		return ret;
	}

	/// <summary>
	/// Keeps the source order and makes one DTO for each property.
	/// </summary>
	private static List<CustomPropertyDto> MapCustomProperties(List<CustomProperty> customProperties) =>
		customProperties.Select(c => new CustomPropertyDto(c.Oid, c.DisplayName, c.DisplayValue, c.PropertyTypeId))
			.ToList();
}
