using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.Serialization;
using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;
using Selratia.Colorimetry;
using Selratia.Computation.Colorimetry.Implementations;
using Selratia.Domain.Constants;
using Selratia.Framework.EncryptionDecryption;
using Selratia.Framework.SequentialGuids;
using Selratia.ScientificEngine.Abstractions;
using Selratia.Spectrometer.Abstractions.Constants;
using Microsoft.ApplicationBlocks.UIProcess;

namespace Selratia.BusinessObject
{
    /// <summary>
    /// A SpectrumDS with the operations the measuring, charting and calculation code runs on it:
    /// spectra are added from value arrays or taken over from the spectra of samples, averaged per
    /// sequence, hidden or shown, and read back by index for the charts. Built with a state and
    /// key, it tells the state when its contents change. YData is stored encrypted unless
    /// EncryptSpectrum is switched off.
    /// </summary>
    [Serializable]
    public class SpectrumBO : SpectrumDS, ISpectrumBO
    {
        [NonSerialized]
        private State _state;

        private readonly string _key;

        public SpectrumBO()
        {
        }

        [Obsolete("Obsolete")]
        public SpectrumBO(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public SpectrumBO(State state, string key)
        {
            _state = state;
            _key = key;
        }

        /// <summary>
        /// A copy of the spectra and conditions; a SpectrumBO also hands on its attributes.
        /// </summary>
        public SpectrumBO(SpectrumDS spectrumDs)
        {
            if (spectrumDs != null)
            {
                Merge(spectrumDs);
                if (spectrumDs is SpectrumBO spectrumBo)
                {
                    InitAttributesFrom(spectrumBo);
                }
            }
        }

        /// <summary>
        /// Holds the over-white spectra of the given samples.
        /// </summary>
        public SpectrumBO(SampleDS sampleDs)
        {
            FillSpectra(sampleDs, true, -1);
        }

        public State State
        {
            get => _state;
            set => _state = value;
        }

        /// <summary>
        /// True (the default): YData written by this object is encrypted. False: it is written as
        /// plain text, so the data set can be read without the decoder.
        /// </summary>
        public bool EncryptSpectrum { get; set; } = true;

        public IMAGE_MODE ImageMode { get; set; }

        /// <summary>
        /// Images taken with the measurement.
        /// </summary>
        public ImageBO ImageBO { get; set; } = new ImageBO();

        /// <summary>
        /// Samples a driver builds next to the spectra (gloss, temperatures); a sample takes the
        /// OID of the first spectrum of its measurement.
        /// </summary>
        public SampleBO SampleBO { get; set; }

        /// <summary>
        /// Patch the next added spectra belong to, for instruments that scan several patches.
        /// </summary>
        public int PatchNumber { get; set; }

        /// <summary>
        /// Spectra not deleted, in table order; every index of this class counts in this list.
        /// </summary>
        private IList<SpectrumRow> LiveRows => Spectrum.Where(r => r.RowState != DataRowState.Deleted).ToList();

        public int Count => LiveRows.Count;

        /// <summary>
        /// The number of different sequences (angles) among the spectra, at least 1.
        /// </summary>
        public int NumberOfAngles => Math.Max(1, LiveRows.Select(r => r.IsSequenceNull() ? 0 : r.Sequence).Distinct().Count());

        public IList<int> PatchNumbers => LiveRows.Select(r => r.IsPatchNumberNull() ? 0 : r.PatchNumber).Distinct().ToList();

        public int NumberOfPatches => PatchNumbers.Count;

        /// <summary>
        /// Copies the settings that are not table data: encryption, image mode and patch number.
        /// </summary>
        public void InitAttributesFrom(SpectrumBO other)
        {
            EncryptSpectrum = other.EncryptSpectrum;
            ImageMode = other.ImageMode;
            PatchNumber = other.PatchNumber;
        }

        public void FireChangedEvent()
        {
            if (_state != null && _key != null)
            {
                _state.FireChangedEvent(_key);
            }
        }

        /// <summary>
        /// Replaces the contents with a copy of the given spectra and accepts them as unchanged.
        /// </summary>
        public void Set(SpectrumDS spectrum)
        {
            Clear();
            if (spectrum != null)
            {
                Merge(spectrum);
            }

            AcceptChanges();
            FireChangedEvent();
        }

        #region Adding spectra

        /// <summary>
        /// A measurement of one spectrum: added as sequence 1 and reported at once.
        /// </summary>
        public SpectrumRow AddSpectrum(double[] yData)
        {
            return AddSpectrum(yData, 1, true, null);
        }

        /// <summary>
        /// One angle of a measurement; the caller reports the measurement with its last spectrum.
        /// </summary>
        public SpectrumRow AddSpectrum(double[] yData, int sequence)
        {
            return AddSpectrum(yData, sequence, false, null);
        }

        public SpectrumRow AddSpectrum(double[] yData, int sequence, SpectrumConditionsRow spectrumConditionsRow)
        {
            return AddSpectrum(yData, sequence, false, spectrumConditionsRow);
        }

        /// <summary>
        /// Adds one spectrum under the given conditions row, or under the last conditions row when
        /// none is given. The row takes the current patch number, its number within that patch,
        /// the UTC time and its colour coordinates. fireEvent marks the last spectrum of a
        /// measurement: the spectra are then made visible and the state is told.
        /// </summary>
        public SpectrumRow AddSpectrum(double[] yData, int sequence = 1, bool fireEvent = true,
            SpectrumConditionsRow spectrumConditionsRow = null)
        {
            var row = Spectrum.NewSpectrumRow();
            row.Spectrum_OID = SequentialGuidCreator.NewGuid();

            var conditions = spectrumConditionsRow != null
                ? GetOrImportConditions(spectrumConditionsRow)
                : SpectrumConditions.Count > 0 ? SpectrumConditions[SpectrumConditions.Count - 1] : null;
            if (conditions != null)
            {
                row.SpectrumConditions_OID = conditions.SpectrumConditions_OID;
            }

            row.Sequence = sequence;
            row.PatchNumber = PatchNumber;
            row.Number = LiveRows.Count(r => !r.IsPatchNumberNull() && r.PatchNumber == PatchNumber);
            row.DateTime = DateTime.UtcNow;
            row.YData = SpectrumEncryptDecrypt.SpectrumArrayToString(yData, EncryptSpectrum);
            Spectrum.AddSpectrumRow(row);

            if (conditions != null)
            {
                CalculateColorCoordinates(row);
            }

            if (fireEvent)
            {
                SetVisibilityAndFireChangedEvent();
            }

            return row;
        }

        private SpectrumConditionsRow GetOrImportConditions(SpectrumConditionsRow conditions)
        {
            if (conditions.Table == SpectrumConditions)
            {
                return conditions;
            }

            return SpectrumConditions.FindBySpectrumConditions_OID(conditions.SpectrumConditions_OID) ?? CopyConditions(conditions);
        }

        /// <summary>
        /// Adds a copy of a conditions row of any spectrum or sample data set, column by column.
        /// </summary>
        private SpectrumConditionsRow CopyConditions(DataRow source)
        {
            var row = SpectrumConditions.NewSpectrumConditionsRow();
            CopyColumns(source, row);
            SpectrumConditions.AddSpectrumConditionsRow(row);
            return row;
        }

        private static void CopyColumns(DataRow source, DataRow target)
        {
            foreach (DataColumn column in target.Table.Columns)
            {
                if (source.Table.Columns.Contains(column.ColumnName))
                {
                    target[column] = source[column.ColumnName];
                }
            }
        }

        /// <summary>
        /// Fills L, a, b, C, h and R, G, B of the row for the default illuminant and observer.
        /// </summary>
        private static void CalculateColorCoordinates(SpectrumRow row)
        {
            var conditions = row.SpectrumConditionsRow;
            var bandpassCorrected = conditions.IsBandpassCorrectedStateNull()
                ? BandpassCorrectedState.Unknown
                : (BandpassCorrectedState)conditions.BandpassCorrectedState;
            var colorCoordinateDs = ColorCoordinateEx.GetColorCoordinateDs(
                SpectrumEncryptDecrypt.SpectrumStringToArray(row.YData), new SpectrumDescriptorImpl(row),
                CoordCalcConditionImpl.DEFAULT_COORD_CALC_COND, bandpassCorrected);
            if (colorCoordinateDs.ColorCoordinate.Count == 0)
            {
                return;
            }

            var cc = colorCoordinateDs.ColorCoordinate[0];
            row.L = cc.L;
            row.a = cc.a;
            row.b = cc.b;
            row.C = cc.C;
            row.h = cc.h;
            row.R = cc.R;
            row.G = cc.G;
            row.B = cc.B;
        }

        private static SpectrumRow WithColorCoordinates(SpectrumRow row)
        {
            if (row.IsLNull() && row.SpectrumConditionsRow != null)
            {
                CalculateColorCoordinates(row);
            }

            return row;
        }

        #endregion

        #region Taking over spectra of samples

        /// <summary>
        /// Takes over one spectrum of the sample data set. With wholeMeasurement the other spectra
        /// of its measurement (all angles, over white and over black) come along. overWhite and
        /// overBlack select which of these kinds are kept.
        /// </summary>
        public void SetSpectrum(SampleDS sampleDs, Guid spectrumOid, bool wholeMeasurement, bool overWhite, bool overBlack)
        {
            Clear();
            var start = sampleDs.Spectrum.FindBySpectrum_OID(spectrumOid);
            if (start != null)
            {
                IEnumerable<SampleDS.SpectrumRow> rows = new[] {start};
                if (wholeMeasurement)
                {
                    var overWhiteRow = IsOverBlack(start) && start.SpectrumRowParent != null ? start.SpectrumRowParent : start;
                    var overWhiteRows = overWhiteRow.Sample_SpectrumRow != null
                        ? overWhiteRow.Sample_SpectrumRow.GetSpectrumRows()
                        : new[] {overWhiteRow};
                    rows = overWhiteRows.Concat(overWhiteRows.SelectMany(r => r.GetSpectrumRows()));
                }

                foreach (var row in rows.Where(r => r.RowState != DataRowState.Deleted))
                {
                    if (IsOverBlack(row) ? overBlack : overWhite)
                    {
                        CopySpectrum(row);
                    }
                }
            }

            AcceptChanges();
            FireChangedEvent();
        }

        /// <summary>
        /// Holds the fitted (predicted) calibration sample spectra over white or over black,
        /// measured under the given conditions.
        /// </summary>
        public void SetSpectrum(CalibrationSampleFitDto[] calibrationSampleFits, SampleDS.SpectrumConditionsRow spectrumConditionsRow, bool overWhite)
        {
            Clear();
            var conditions = CopyConditions(spectrumConditionsRow);
            foreach (var fit in calibrationSampleFits)
            {
                var spectralFit = overWhite ? fit.remission_over_white : fit.remission_over_black;
                if (spectralFit?.spectrum_fit != null)
                {
                    AddSpectrum(spectralFit.spectrum_fit, 1, false, conditions);
                }
            }

            AcceptChanges();
            SetVisibilityAndFireChangedEvent();
        }

        public void SetOverWhiteSpectrum(SampleDS sampleDs)
        {
            SetOverWhiteSpectrum(sampleDs, -1);
        }

        public void SetOverBlackSpectrum(SampleDS sampleDs)
        {
            SetOverBlackSpectrum(sampleDs, -1);
        }

        /// <summary>
        /// Holds the over-white spectra of every sample with the given sequence, all of them for
        /// -1. Returns for each sample (by its index) the index of its first spectrum here, -1 for
        /// a sample without one.
        /// </summary>
        public int[] SetOverWhiteSpectrum(SampleDS sampleDs, int sequence)
        {
            Clear();
            var sampleToSpectrum = FillSpectra(sampleDs, true, sequence);
            AcceptChanges();
            FireChangedEvent();
            return sampleToSpectrum;
        }

        public int[] SetOverBlackSpectrum(SampleDS sampleDs, int sequence)
        {
            Clear();
            var sampleToSpectrum = FillSpectra(sampleDs, false, sequence);
            AcceptChanges();
            FireChangedEvent();
            return sampleToSpectrum;
        }

        private int[] FillSpectra(SampleDS sampleDs, bool overWhite, int sequence)
        {
            var sampleToSpectrum = new int[sampleDs.Sample.Count];
            for (var i = 0; i < sampleDs.Sample.Count; i++)
            {
                sampleToSpectrum[i] = -1;
                var sampleRow = sampleDs.Sample[i];
                if (sampleRow.RowState == DataRowState.Deleted)
                {
                    continue;
                }

                var overWhiteRows = sampleRow.GetSample_SpectrumRows()
                    .Where(s => s.RowState != DataRowState.Deleted)
                    .SelectMany(s => s.GetSpectrumRows())
                    .Where(r => r.RowState != DataRowState.Deleted && !IsOverBlack(r));
                var rows = overWhite
                    ? overWhiteRows
                    : overWhiteRows.SelectMany(r => r.GetSpectrumRows()).Where(r => r.RowState != DataRowState.Deleted);
                foreach (var row in rows.Where(r => sequence < 0 || (!r.IsSequenceNull() && r.Sequence == sequence)))
                {
                    if (sampleToSpectrum[i] < 0)
                    {
                        sampleToSpectrum[i] = Spectrum.Count;
                    }

                    CopySpectrum(row);
                }
            }

            return sampleToSpectrum;
        }

        private static bool IsOverBlack(SampleDS.SpectrumRow row)
        {
            return !row.IsOverwhiteSpectrum_OidNull() && row.OverwhiteSpectrum_Oid != Guid.Empty;
        }

        /// <summary>
        /// Copies a spectrum of a sample with its conditions; YData is encrypted or decrypted to
        /// follow EncryptSpectrum.
        /// </summary>
        private void CopySpectrum(SampleDS.SpectrumRow source)
        {
            if (source.SpectrumConditionsRow != null &&
                SpectrumConditions.FindBySpectrumConditions_OID(source.SpectrumConditions_OID) == null)
            {
                CopyConditions(source.SpectrumConditionsRow);
            }

            var row = Spectrum.NewSpectrumRow();
            CopyColumns(source, row);
            if (!source.IsYDataNull())
            {
                row.YData = EncryptSpectrum
                    ? SpectrumEncryptDecrypt.EncryptSpectrumString(source.YData)
                    : SpectrumEncryptDecrypt.DecryptSpectrumString(source.YData);
            }

            Spectrum.AddSpectrumRow(row);
        }

        #endregion

        #region Averaging, removing, visibility

        /// <summary>
        /// Fills target with one spectrum per sequence: the mean of the visible spectra of that
        /// sequence, under the conditions and angles of the first of them.
        /// </summary>
        public void AverageSpectrum(SpectrumBO target)
        {
            target.Clear();
            var visibleRows = LiveRows.Where(IsVisible).ToList();
            foreach (var group in visibleRows.GroupBy(r => r.IsSequenceNull() ? 0 : r.Sequence).OrderBy(g => g.Key))
            {
                var first = group.First();
                var values = group.Select(r => SpectrumEncryptDecrypt.SpectrumStringToArray(r.YData)).ToList();
                var length = values.Min(v => v.Length);
                var average = new double[length];
                for (var i = 0; i < length; i++)
                {
                    average[i] = values.Average(v => v[i]);
                }

                SpectrumConditionsRow conditions = null;
                if (first.SpectrumConditionsRow != null)
                {
                    conditions = target.GetOrImportConditions(first.SpectrumConditionsRow);
                }

                var row = target.AddSpectrum(average, group.Key, false, conditions);
                if (!first.IsIlluminationAngleNull())
                {
                    row.IlluminationAngle = first.IlluminationAngle;
                }

                if (!first.IsDetectionAngleNull())
                {
                    row.DetectionAngle = first.DetectionAngle;
                }

                row.IsVisible = true;
            }
        }

        /// <summary>
        /// Removes the measurement (the NumberOfAngles spectra added together) that lies farthest
        /// from the mean of all, summing its CIELAB differences per sequence. Nothing is removed
        /// with fewer than three measurements, as there is no outlier among two.
        /// </summary>
        public void RemoveWorst(bool fireEvent)
        {
            var rows = LiveRows;
            var angles = NumberOfAngles;
            var measurements = rows.Count / angles;
            if (measurements < 3)
            {
                return;
            }

            foreach (var row in rows)
            {
                WithColorCoordinates(row);
            }

            var means = rows.Where(r => !r.IsLNull())
                .GroupBy(r => r.IsSequenceNull() ? 0 : r.Sequence)
                .ToDictionary(g => g.Key,
                    g => ColorCoordinateCalculator.LabChFromLab(g.Average(r => r.L), g.Average(r => r.a), g.Average(r => r.b)));

            var worst = -1;
            var worstDistance = -1.0;
            for (var m = 0; m < measurements; m++)
            {
                var distance = 0.0;
                for (var k = m * angles; k < (m + 1) * angles; k++)
                {
                    var row = rows[k];
                    if (!row.IsLNull() && means.TryGetValue(row.IsSequenceNull() ? 0 : row.Sequence, out var mean))
                    {
                        distance += ColorDifferenceCalculator.DeltaLabCH(mean, ColorCoordinateCalculator.LabChFromLab(row.L, row.a, row.b)).DeltaE;
                    }
                }

                if (distance > worstDistance)
                {
                    worstDistance = distance;
                    worst = m;
                }
            }

            for (var k = worst * angles; k < (worst + 1) * angles; k++)
            {
                RemoveSpectrum(rows[k].Spectrum_OID);
            }

            if (fireEvent)
            {
                FireChangedEvent();
            }
        }

        /// <summary>
        /// Takes the spectrum out of the table and drops the sample a driver keyed to it.
        /// </summary>
        public void RemoveSpectrum(Guid spectrumOid)
        {
            var row = Spectrum.FindBySpectrum_OID(spectrumOid);
            if (row != null)
            {
                Spectrum.RemoveSpectrumRow(row);
            }

            SampleBO?.RemoveSample_BySample_OID(spectrumOid);
        }

        /// <summary>
        /// Takes every spectrum out (with the samples a driver keyed to them) and tells the state.
        /// </summary>
        public void RemoveAll()
        {
            foreach (var row in LiveRows)
            {
                RemoveSpectrum(row.Spectrum_OID);
            }

            FireChangedEvent();
        }

        public void SetVisibility(bool visible)
        {
            foreach (var row in LiveRows)
            {
                row.IsVisible = visible;
            }
        }

        /// <summary>
        /// Shows the spectra not yet hidden or shown (those just measured) and tells the state.
        /// </summary>
        public void SetVisibilityAndFireChangedEvent()
        {
            foreach (var row in LiveRows.Where(r => r.IsIsVisibleNull()))
            {
                row.IsVisible = true;
            }

            FireChangedEvent();
        }

        private static bool IsVisible(SpectrumRow row)
        {
            return row.IsIsVisibleNull() || row.IsVisible;
        }

        public bool IsVisible(int i)
        {
            return IsVisible(LiveRows[i]);
        }

        #endregion

        #region Chart access by index

        public SpectrumRow GetDefaultSpectrumRow()
        {
            var rows = LiveRows;
            return rows.Count == 0 ? null : rows[GetIndexOfDefaultAngle()];
        }

        public int GetSpectrumCount()
        {
            return Count;
        }

        /// <summary>
        /// Index of the first spectrum with the default sequence of its geometry, else 0.
        /// </summary>
        public int GetIndexOfDefaultAngle()
        {
            var rows = LiveRows;
            if (rows.Count == 0 || rows[0].SpectrumConditionsRow == null || rows[0].SpectrumConditionsRow.IsGeometryNull())
            {
                return 0;
            }

            var geometryType = GeometryType.GetGeometryType(rows[0].SpectrumConditionsRow.Geometry);
            if (geometryType == null)
            {
                return 0;
            }

            for (var i = 0; i < rows.Count; i++)
            {
                if (!rows[i].IsSequenceNull() && rows[i].Sequence == geometryType.DefaultSequence)
                {
                    return i;
                }
            }

            return 0;
        }

        /// <summary>
        /// The geometry's name for the spectrum's sequence (its angle, or SCI/SCE).
        /// </summary>
        public string GetLabel(int index)
        {
            var row = LiveRows[index];
            if (row.SpectrumConditionsRow == null || row.SpectrumConditionsRow.IsGeometryNull())
            {
                return "";
            }

            var geometryType = GeometryType.GetGeometryType(row.SpectrumConditionsRow.Geometry);
            return geometryType == null ? "" : geometryType.GetDisplayString(row.IsSequenceNull() ? 0 : row.Sequence);
        }

        public bool IsOverWhiteVisible(int index) => IsVisible(index);

        public bool IsOverBlackVisible(int index) => IsVisible(index);

        public double[] GetOverWhiteSpectrumY(int index) => GetSpectrumY(index);

        public double[] GetOverBlackSpectrumY(int index) => GetSpectrumY(index);

        public double[] GetOverWhiteSpectrumX(int index) => GetSpectrumX(index);

        public double[] GetOverBlackSpectrumX(int index) => GetSpectrumX(index);

        private double[] GetSpectrumY(int index)
        {
            return SpectrumEncryptDecrypt.SpectrumStringToArray(LiveRows[index].YData);
        }

        /// <summary>
        /// Wavelengths from the conditions: FirstValue, then ValuesCount values Step apart.
        /// </summary>
        private double[] GetSpectrumX(int index)
        {
            var conditions = LiveRows[index].SpectrumConditionsRow;
            var x = new double[conditions.ValuesCount];
            for (var i = 0; i < x.Length; i++)
            {
                x[i] = conditions.FirstValue + i * conditions.Step;
            }

            return x;
        }

        private SpectrumRow ColorRow(int index) => WithColorCoordinates(LiveRows[index]);

        public int GetR_White(int i) => (int)ColorRow(i).R;

        public int GetG_White(int i) => (int)ColorRow(i).G;

        public int GetB_White(int i) => (int)ColorRow(i).B;

        public int GetR_Black(int i) => (int)ColorRow(i).R;

        public int GetG_Black(int i) => (int)ColorRow(i).G;

        public int GetB_Black(int i) => (int)ColorRow(i).B;

        public double GetCIE_L_White(int i) => ColorRow(i).L;

        public double GetCIE_a_White(int i) => ColorRow(i).a;

        public double GetCIE_b_White(int i) => ColorRow(i).b;

        public double GetCIE_L_Black(int i) => ColorRow(i).L;

        public double GetCIE_a_Black(int i) => ColorRow(i).a;

        public double GetCIE_b_Black(int i) => ColorRow(i).b;

        /// <summary>
        /// Index of the default spectrum (see GetIndexOfDefaultAngle); -1 without spectra.
        /// </summary>
        public int GetDefaultSpectrumRowIndex() => LiveRows.Count == 0 ? -1 : GetIndexOfDefaultAngle();

        // The default spectrum's values
        public double[] GetOverWhiteSpectrumY() => GetOverWhiteSpectrumY(GetIndexOfDefaultAngle());

        // The default spectrum's values
        public double[] GetOverBlackSpectrumY() => GetOverBlackSpectrumY(GetIndexOfDefaultAngle());

        #endregion

        /// <summary>
        /// Whether RemoveWorst has a measurement to remove: at least three measurements (the
        /// NumberOfAngles spectra added together), one of them lying away from the mean of all
        /// (its CIELAB differences per sequence, summed as RemoveWorst sums them, above zero).
        /// </summary>
        public bool HasAnOutlier()
        {
            var rows = LiveRows;
            var angles = NumberOfAngles;
            var measurements = rows.Count / angles;
            if (measurements < 3)
            {
                return false;
            }

            foreach (var row in rows)
            {
                WithColorCoordinates(row);
            }

            var means = rows.Where(r => !r.IsLNull())
                .GroupBy(r => r.IsSequenceNull() ? 0 : r.Sequence)
                .ToDictionary(g => g.Key,
                    g => ColorCoordinateCalculator.LabChFromLab(g.Average(r => r.L), g.Average(r => r.a), g.Average(r => r.b)));

            for (var m = 0; m < measurements; m++)
            {
                var distance = 0.0;
                for (var k = m * angles; k < (m + 1) * angles; k++)
                {
                    var row = rows[k];
                    if (!row.IsLNull() && means.TryGetValue(row.IsSequenceNull() ? 0 : row.Sequence, out var mean))
                    {
                        distance += ColorDifferenceCalculator.DeltaLabCH(mean, ColorCoordinateCalculator.LabChFromLab(row.L, row.a, row.b)).DeltaE;
                    }
                }

                if (distance > 0)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
