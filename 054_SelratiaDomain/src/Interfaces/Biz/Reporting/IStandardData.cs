/*
 * Describes a standard for reports: identity, status and dates, a preview image, and nullable
 * offsets for lightness, color axes, chroma, hue and gloss. It also holds custom properties,
 * limits, measurements, approval details and a change log.
 */
using Selratia.Framework.Collections;
using System;
using System.Collections.Generic;

namespace Selratia.Domain.Interfaces.Biz.Reporting
{
    public interface IStandardData
    {
        string Name { get; }
        string ID { get; }
        string Status { get; }     
        DateTime CreationDate { get; }
        DateTime ModificationDate { get; }
        string SampleType { get; }
        string Memo { get; }
        byte[] ColorPreviewImage { get; }

        double? OffsetL { get; }
        double? Offseta { get; }
        double? Offsetb { get; }
        double? OffsetC { get; }
        double? Offseth { get; }
        double? OffsetGloss { get; }   

        List<ILabelValueData> CustomPropertyData { get; }
        List<ILimitData> LimitData { get; }
        List<IMeasurementData> MeasurementData { get; }
        double InkFilmThickness { get; }
        string ApprovedBy { get; }
        /// <summary>
        /// Nullable, unlike the creation and modification dates, so it can be absent.
        /// </summary>
        DateTime? ApprovedDate { get; }

        /// <summary>
        /// Typed as IList rather than List, unlike the other collections here.
        /// </summary>
        IList<IChangeLogEntry> ChangeLogData { get; }
    }
}
