/*
 * A plain, init-only implementation of the sample report interface that is filled through an
 * object initializer. RecipeSequenceReport uses it to describe a substrate that exists only as
 * calculation parameters. Any property left out of the initializer keeps its default value, such
 * as null or DateTime.MinValue.
 */
using System;
using System.Collections.Generic;

using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Biz.Reporting;
using Selratia.Framework.Collections;

namespace Selratia.Domain.Reporting;

public class SampleReportBasic: IStandardData
{
    #region Model members

    public string Name { get; init; }
    public string ID { get; init; }
    public string Status { get; init; }
    public DateTime CreationDate { get; init; }
    public DateTime ModificationDate { get; init; }
    public string SampleType { get; init; }
    public string Memo { get; init; }

    public byte[] ColorPreviewImage { get; init; }

    public double? OffsetL { get; init; }
    public double? Offseta { get; init; }
    public double? Offsetb { get; init; }
    public double? OffsetC { get; init; }
    public double? Offseth { get; init; }
    public double? OffsetGloss { get; init; }

    public List<ILabelValueData> CustomPropertyData { get; init; }

    public List<ILimitData> LimitData { get; init; }

    public List<IMeasurementData> MeasurementData { get; init; }

    /// <summary>
    /// Unlike SampleReport, which uses NaN for non-Sample kinds, this defaults to 0 when not
    /// initialized.
    /// </summary>
    public double InkFilmThickness { get; init; }
    public string ApprovedBy { get; init; }
    public DateTime? ApprovedDate { get; init; }
    public IList<IChangeLogEntry> ChangeLogData { get; init; }

    #endregion
}
