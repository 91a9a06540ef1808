/*
 * Represents one chart spectral curve as [x, y] point pairs built from two parallel lists.
 * Properties raise change notifications through SetValue, are set only in the constructor, and
 * each instance gets a new sequential Guid as Oid.
 */
using Selratia.Domain.Abstractions.Notification;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Ui.Widgets;
using Selratia.Framework.Architecture;
using Selratia.Framework.SequentialGuids;
using System;
using System.Collections.Generic;

namespace Selratia.Domain.DataContext.WidgetDataSource;

public class SpectralCurve : NotifyingObject, ISpectralCurve
{
	private string name;
	private Guid oid;
	private Guid? associatedMeasurementOid;
	private double[][] data;
	private SpectrumCurveType curveType;
	private bool isOverBlack;

	public SpectralCurve(
		string name,
		Guid? associatedMeasurementOid,
		SpectrumCurveType curveType,
		IReadOnlyList<double> spectralData,
		IReadOnlyList<double> xData,
		bool isOverBlack,
		SpectralCurveSpecularEnum specular)
	{
		// Only xData is null-checked. spectralData needs at least xData.Count entries, and any
		// extra entries are ignored.
		Check.ArgumentNullCheck(xData, nameof(xData), ".ctor");

		Name = name;
		AssociatedMeasurementOid = associatedMeasurementOid;
		CurveType = curveType;
		IsOverBlack = isOverBlack;

		Oid = SequentialGuidCreator.NewGuid();

		// For example, xData {400, 410} with spectralData {0.2, 0.3} gives {{400, 0.2}, {410,
		// 0.3}}.
		Data = new double[xData.Count][];

		for (var i = 0; i < Data.Length; i++)
		{
			Data[i] = new[] { xData[i], spectralData[i] };
		}

		Specular = specular;
	}

	public string Name
	{
		get => name;
		private set => SetValue(ref name, value, nameof(Name));
	}

	public Guid Oid
	{
		get => oid;
		private set => SetValue(ref oid, value, nameof(Oid));
	}

	public Guid? AssociatedMeasurementOid
	{
		get => associatedMeasurementOid;
		private set => SetValue(ref associatedMeasurementOid, value, nameof(AssociatedMeasurementOid));
	}

	public double[][] Data
	{
		get => data;
		private set => SetValue(ref data, value, nameof(Data));
	}

	public SpectrumCurveType CurveType
	{
		get => curveType;
		private set => SetValue(ref curveType, value, nameof(CurveType));
	}

	public bool IsOverBlack
	{
		get => isOverBlack;
		private set => SetValue(ref isOverBlack, value, nameof(IsOverBlack));
	}

	/// <summary>
	/// Specular is get-only, so it raises no change notification.
	/// </summary>
	public SpectralCurveSpecularEnum Specular { get; }
}
