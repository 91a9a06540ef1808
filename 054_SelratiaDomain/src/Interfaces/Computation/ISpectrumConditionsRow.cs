using System;
using System.Data;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Domain.Interfaces.Computation;

/// <summary>
/// Typed view over a spectrum-conditions DataRow; each nullable column has a paired Is...Null check
/// that must be called before its getter.
/// </summary>
public interface ISpectrumConditionsRow : IReadonlyCommonSpectrumConditionWithOid, IReadonlyCommonSpectrumCondition
{
	new Guid SpectrumConditions_OID { get; set; }
	string Specular { get; set; }
	bool IsSpecularNull();
	string Geometry { get; set; }
	string Mode { get; set; }
	int FirstValue { get; set; }
	bool IsFirstValueNull();
	int Step { get; set; }
	bool IsStepNull();
	int ValuesCount { get; set; }
	bool IsValuesCountNull();
	string XUnit { get; set; }
	bool IsXUnitNull();
	string YUnit { get; set; }
	bool IsYUnitNull();
	string Origin { get; set; }
	bool IsOriginNull();
	string InstrumentSupplier { get; set; }
	bool IsInstrumentSupplierNull();
	string InstrumentType { get; set; }
	bool IsInstrumentTypeNull();
	string InstrumentSerialNumber { get; set; }
	bool IsInstrumentSerialNumberNull();
	string OriginInfo { get; set; }
	bool IsOriginInfoNull();
	string Aperture { get; set; }
	bool IsApertureNull();
	int CutOff { get; set; }
	bool IsCutOffNull();

	DataRowState RowState { get; }
	DataRow DataRow { get; }
	DataTable Table { get; }
}

/// <summary>
/// The shared members of the read-only spectrum condition interfaces, computed from the row's
/// columns; netstandard2.0 has no default interface members, so the row class implements them by
/// calling these.
/// </summary>
public static class SpectrumConditionsRowDefaults
{
	/// <summary>
	/// Exposes the row's own OID as the shared Oid of the read-only interface.
	/// </summary>
	public static Guid Oid(ISpectrumConditionsRow row) => row.SpectrumConditions_OID;

	/// <summary>
	/// Null first value, step or count are replaced by 0 before the format lookup. Example: first
	/// 400, null step, count 31 gives (400, 0, 31).
	/// </summary>
	public static SpectrumFormat GetSpectrumFormat(ISpectrumConditionsRow row) =>
		SpectrumFormat.GetSpectrumFormat(row.IsFirstValueNull() ? 0 : row.FirstValue, row.IsStepNull() ? 0 : row.Step, row.IsValuesCountNull() ? 0 : row.ValuesCount);

	/// <summary>
	/// The Mode text is parsed as is; null or unknown values depend on the behavior of
	/// SpectrumType.FromString.
	/// </summary>
	public static SpectrumType GetSpectrumTypeOfMode(ISpectrumConditionsRow row) => SpectrumType.FromString(row.Mode);

	// The remaining read-only members, read the way SpectrumCondition reads them.

	/// <summary>
	/// Geometry and specular code combined; an unknown or null specular code counts as the wildcard.
	/// </summary>
	public static SpecularGeometryType GetSpecularGeometryType(ISpectrumConditionsRow row) =>
		SpecularGeometryType.FromSpecularAndGeometryOrDefault(GeometryType.GetGeometryType(row.Geometry),
			SpecularType.GetSpecularTypeByCode(row.IsSpecularNull() ? null : row.Specular) ?? SpecularType.Wildcard);

	public static SpectrumOriginType GetSpectrumOriginType(ISpectrumConditionsRow row) =>
		SpectrumOriginType.FromIdOrDefault(row.IsOriginNull() ? null : row.Origin);

	public static string GetInstrumentSupplier(ISpectrumConditionsRow row) => row.IsInstrumentSupplierNull() ? null : row.InstrumentSupplier;

	public static InstrumentType GetInstrumentType(ISpectrumConditionsRow row) => InstrumentType.FromId(row.IsInstrumentTypeNull() ? null : row.InstrumentType);

	public static string GetInstrumentSerialNumber(ISpectrumConditionsRow row) => row.IsInstrumentSerialNumberNull() ? null : row.InstrumentSerialNumber;

	public static string GetAperture(ISpectrumConditionsRow row) => row.IsApertureNull() ? null : row.Aperture;

	public static int? GetCutOff(ISpectrumConditionsRow row) => row.IsCutOffNull() ? null : row.CutOff;

	/// <summary>
	/// The cutoff value gives both the filter code and the cutoff, as in SpectrumCondition.
	/// </summary>
	public static FilterTypeCombined GetFilterTypeCombined(ISpectrumConditionsRow row) =>
		FilterTypeCombined.TryGetFromFilterAndCutoff(FilterType.GetFilterTypeByCode(GetCutOff(row)), FilterCutoffType.FromCutoffOrNull(GetCutOff(row)));
}
