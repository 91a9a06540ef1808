/*
 * Pairs a target's spectral data with the spectral data of the measurements compared against it
 * and the job condition Guid. All three are set once from the primary constructor.
 */
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Interfaces.Ui.Widgets;
using Selratia.Framework.SequentialGuids;
using System;
using System.Collections.Generic;

namespace Selratia.Domain.DataContext.WidgetDataSource;

public class SpectralDataTuple(SpectralData targetSpectralData, IList<SpectralData> measurementSpectralData, Guid jobConditionId)
{
	public SpectralData TargetSpectralData { get; } = targetSpectralData;
	public IList<SpectralData> MeasurementSpectralData { get; } = measurementSpectralData;
	public Guid JobConditionId { get; } = jobConditionId;
}
