/*
 * Wraps one job measurement as standard data for a report. Name, id and dates are read from the
 * measurement on each access. Every other field returns an empty string, null or a default.
 */
using System;
using System.Collections.Generic;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Biz.Reporting;
using Selratia.Framework.Collections;

namespace Selratia.Domain.Reporting.ColorQuality;

public class JobMeasurementSampleReport : IStandardData
{
    private readonly JobMeasurement jobMeasurement;

    public JobMeasurementSampleReport(JobMeasurement jobMeasurement)
    {
        this.jobMeasurement = jobMeasurement;
    }

    public string Name => jobMeasurement.Name;
    public string ID => jobMeasurement.Id.ToString();
    public string Status => string.Empty;
    public DateTime CreationDate => jobMeasurement.CreationDate;

    /// <summary>
    /// Falls back to CreationDate when the measurement has no modification date.
    /// </summary>
    public DateTime ModificationDate =>
        jobMeasurement.ModificationDate.HasValue ? jobMeasurement.ModificationDate.Value : jobMeasurement.CreationDate;

    public string SampleType => string.Empty;
    public string Memo => string.Empty;
    public byte[] ColorPreviewImage { get; }
    public double? OffsetL { get; }
    public double? Offseta { get; }
    public double? Offsetb { get; }
    public double? OffsetC { get; }
    public double? Offseth { get; }
    public double? OffsetGloss { get; }
    public List<ILabelValueData> CustomPropertyData { get; }
    public List<ILimitData> LimitData { get; }
    public List<IMeasurementData> MeasurementData { get; }
    /// <summary>
    /// Null-conditional access means a missing measurement or recipe gives NaN. Name, ID and the
    /// dates have no such guard and throw on a null measurement.
    /// </summary>
    public double InkFilmThickness => jobMeasurement?.MeasurementRecipe?.TransientInkFilmThickness ?? double.NaN;
    public string ApprovedBy { get; }
    public DateTime? ApprovedDate { get; }
    public IList<IChangeLogEntry> ChangeLogData { get; }
}
