/*
 * Exposes an existing sample through the report interface, computing each value on access from the
 * wrapped sample. Null or missing sample fields are translated into display-friendly values.
 * Members without an expression are get-only and are not set by this class.
 */
using System;
using System.Collections.Generic;

using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Biz.Reporting;
using Selratia.Domain.Localization;
using Selratia.Domain.Tracking;
using Selratia.Framework.Collections;

namespace Selratia.Domain.Reporting
{
    public class SampleReport : IStandardData
    {
        #region Base Members

        #region Fields

        private readonly AbstractSample sample;

        #endregion

        #region Constructors

        public SampleReport(AbstractSample sample)
        {
            this.sample = sample;
        }

        #endregion

        #region Model members

        public string Name => sample.Name;
        public string ID => sample.MyId;
        /// <summary>
        /// Maps the stored status to its lifecycle name, and gives an empty string when there is no
        /// status. The null-forgiving operator assumes the lookup finds the status.
        /// </summary>
        public string Status => sample.Status != null ? SampleLifeCycleStatus.GetStatusOrDefault(sample.Status)!.Name : string.Empty;
        public DateTime CreationDate => sample.CreationDate;
        /// <summary>
        /// Falls back to the creation date for samples that were never modified.
        /// </summary>
        public DateTime ModificationDate => sample.ModificationDate ?? sample.CreationDate;
        /// <summary>
        /// The stored sample type number is cast to the enum and shown by name; an undefined number
        /// prints as digits.
        /// </summary>
        public string SampleType => ((Constants.SAMPLE_TYPE)sample.SampleType).ToString();
        public string Memo => sample.Memo;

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
        /// Only the concrete Sample type carries an ink film thickness; other sample kinds report
        /// NaN.
        /// </summary>
        public double InkFilmThickness => sample is Sample psample ? psample.TransientInkFilmThickness : double.NaN;
        public string ApprovedBy { get; }
        public DateTime? ApprovedDate { get; }
        public IList<IChangeLogEntry> ChangeLogData { get; }

        #endregion

        #endregion
    }
}
