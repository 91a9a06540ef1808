/*
 * Pairs each CxF3 device setting (polarization flag, filter, illumination type) with a Selratia
 * filter type through a fixed set of static instances, and resolves one side from the other. Each
 * private constructor call registers its instance in two lookup dictionaries with TryAdd, so the
 * first instance declared for a key wins, and later ones sharing that key are reachable only by
 * field name. The dictionaries are declared above the instances because static initializers run in
 * text order; declared below them, they would still be null when the constructors run. Every Get
 * overload falls back to None when nothing matches.
 */
using System.Collections.Generic;
using Selratia.ImportExportTools.Abstractions.DataContracts.ImportExport.CxF3;
using Selratia.ImportExportTools.Abstractions.Dtos;

namespace Selratia.ImportExportTools.Infrastructure.Cxf;

public class Cxf3FilterType
{
	/// <summary>
	/// Keyed by illumination type; several instances share M0_Incandescent or M2_UVExcluded, and
	/// only the first one declared is stored.
	/// </summary>
	private static readonly Dictionary<EDeviceIlluminationType, Cxf3FilterType> DictionaryForCxf = new();
	private static readonly Dictionary<ImportExportFilterType, Cxf3FilterType> DictionaryForSelratia = new();

	// --------------------------------------------------------------------------------------

	public static readonly Cxf3FilterType None = new(
		false,
		EFilterType.Filter_None,
		EDeviceIlluminationType.M0_Incandescent,
		ImportExportFilterType.M0);
	
	public static readonly Cxf3FilterType UvD65 = new(
		false,
		EFilterType.Filter_UVD65,
		EDeviceIlluminationType.M1_Daylight,
		ImportExportFilterType.M1);
	
	public static readonly Cxf3FilterType UvExcluded = new(
		false,
		EFilterType.Filter_UVExcluded,
		EDeviceIlluminationType.M2_UVExcluded,
		ImportExportFilterType.M2);
	
	/// <summary>
	/// Shares M2Def and EFilterType.Filter_UVExcluded with UvExcluded; TryAdd keeps the first entry, so
	/// lookups by illumination return UvExcluded, not this instance.
	/// </summary>
	public static readonly Cxf3FilterType UvExcluded400 = new(
		false,
		EFilterType.Filter_UVExcluded,
		EDeviceIlluminationType.M2_UVExcluded,
		ImportExportFilterType.M2_400);
	
	public static readonly Cxf3FilterType UvExcluded420 = new(
		false,
		EFilterType.Filter_UVExcluded,
		EDeviceIlluminationType.M2_UVExcluded,
		ImportExportFilterType.M2_420);
	
	public static readonly Cxf3FilterType UvExcluded460 = new(
		false,
		EFilterType.Filter_UVExcluded,
		EDeviceIlluminationType.M2_UVExcluded,
		ImportExportFilterType.M2_460);
	
	public static readonly Cxf3FilterType Custom = new(
		false,
		EFilterType.Filter_Custom,
		EDeviceIlluminationType.Custom,
		ImportExportFilterType.Custom);

	public static readonly Cxf3FilterType WithPolarization = new(
		true,
		EFilterType.Filter_None,
		EDeviceIlluminationType.M3_Polarized,
		ImportExportFilterType.M3);
	
	/// <summary>
	/// Shares M0 and M0_Incandescent with None, so both dictionary lookups return None; only
	/// Get(bool, EFilterType) with Filter_Partial yields this instance.
	/// </summary>
	public static readonly Cxf3FilterType Partial = new(
		false,
		EFilterType.Filter_Partial,
		EDeviceIlluminationType.M0_Incandescent,
		ImportExportFilterType.M0);

	// --------------------------------------------------------------------------------------

	private Cxf3FilterType(
		bool devicePolarization,
		EFilterType deviceFilter,
		EDeviceIlluminationType deviceIlluminationType,
		ImportExportFilterType selratiaFilter
		)
	{
		DevicePolarization = devicePolarization;
		DeviceFilter = deviceFilter;
		DeviceIlluminationType = deviceIlluminationType;
		SelratiaFilter = selratiaFilter;
		
		DictionaryForSelratia.TryAdd(selratiaFilter, this);
		DictionaryForCxf.TryAdd(deviceIlluminationType, this);
	}
	
	public bool DevicePolarization { get; }
	public EFilterType DeviceFilter { get; }
	public EDeviceIlluminationType DeviceIlluminationType { get; }
	
	public ImportExportFilterType SelratiaFilter { get; }
	
	public override string ToString ()
	{
		return $"Polarization:{DevicePolarization} | CxF3-Filter:{DeviceFilter} | Selratia-Filter:{SelratiaFilter}";
	}
	
	// --------------------------------------------------------------------------------------

	public static Cxf3FilterType Get(ImportExportFilterType selratiaFilterType) =>
		!DictionaryForSelratia.TryGetValue(selratiaFilterType, out var filterType)
			? Default()
			: filterType;
	
	public static Cxf3FilterType Get(EDeviceIlluminationType deviceIlluminationType) =>
		!DictionaryForCxf.TryGetValue(deviceIlluminationType, out var filterType)
			? Default()
			: filterType;

	/// <summary>
	/// Null-safe on every level: a missing specification, measurement spec or device gives no
	/// polarization and Filter_None, hence None. Polarization counts only when
	/// DevicePolarizationSpecified and DevicePolarization are both true.
	/// </summary>
	public static Cxf3FilterType Get(ColorSpecification colorSpecification)
	{
		var dev = colorSpecification?.MeasurementSpec?.Device;
		var devicePolarization = dev is { DevicePolarizationSpecified: true, DevicePolarization: true };
		var devFilter = dev?.DeviceFilter?.Value ?? EFilterType.Filter_None;

		return Get(devicePolarization, devFilter);
	}
	
	/// <summary>
	/// Polarization wins over the filter, so (true, Filter_UVD65) returns WithPolarization.
	/// Filter_UVExcluded maps to UvExcluded, never to the 400, 420 or 460 variants, and values not
	/// in the switch give None.
	/// </summary>
	public static Cxf3FilterType Get(bool devicePolarization, EFilterType deviceFilter)
	{
		if (devicePolarization) return WithPolarization;
		
		return deviceFilter switch
		{
			EFilterType.Filter_None => None,
			EFilterType.Filter_UVExcluded => UvExcluded,
			EFilterType.Filter_UVD65 => UvD65,
			EFilterType.Filter_Partial => Partial,
			EFilterType.Filter_Custom => Custom,
			_ => Default()
		};
	}

	private static Cxf3FilterType Default() => None;
}
