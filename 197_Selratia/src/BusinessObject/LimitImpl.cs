/*
 * Wraps one row of a sample's limits table as a limit object and reads and writes every setting
 * straight through that row, which is looked up again by OID on each access rather than held. The
 * owning sample supplies the dataset, and saving or reloading a limit saves or reloads that whole
 * sample. Evaluation goes through limit attributes built fresh from this limit: GetLimitAttributes
 * and GetPassed calculate them against a colour difference, and GetPassed combines their verdicts.
 * CopyFrom and Remove add and drop attribute groups by filling or clearing row columns and blob
 * entries, and keep the LimitsOrder and DefaultLimit bookkeeping in step. AdjustSpectrum applies
 * the selected colour strength adjustment and instrument correction to a sample spectrum.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Text;

using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;
using Selratia.Biz.Sample;

using Selratia.Colorimetry;

using Selratia.Computation.Colorimetry;
using Selratia.Computation.Colorimetry.Implementations;
using Selratia.Computation.SpectrumCalc;

using Selratia.DataLayer;

using Selratia.Domain.Computation;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.JobAggregate.QcJobBlob;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Biz.Reporting;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Localization;

using Selratia.Framework.Collections;
using Selratia.Framework.StringUtils;

using Selratia.Localization.Abstractions;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Specify.Infrastructure.Persistence.Entities.Enums;

using Sample_LimitsRow = Selratia.Biz.Datasets.SampleDS.Sample_LimitsRow;

namespace Selratia.BusinessObject
{
	/// <summary>
	/// Limit information associated to a given <see cref="ISample"/>.
	/// </summary>
	public class LimitImpl : BOImpl, ILimit, ILimitData, IReadOnlyEvaluationCondition
	{
		/// <summary>
		/// Issue #7096: OOFBySampleID retrieval can be massive.
		///
		/// This function retrieves a minimal set of limits
		/// </summary>
		public static IList<ILimit> GetSomeLimits()
		{
			// Falls back in three steps: the default job template's displayed limits, then the
			// default standard's displayed limits, then one new limit with the default calculation
			// condition on a new master standard. The result is therefore never empty.
			IList<ILimit> displayLimits = new List<ILimit>();

			IEnumerator<ILimit> limitEnum = ColibriBusinessObjectFactory.GetDefaultJobTemplate().JobLimitEnum;
			while (limitEnum.MoveNext())
			{
				if (limitEnum.Current.Display)
					displayLimits.Add(limitEnum.Current);
			}

			if (displayLimits.Count == 0)
			{
				limitEnum = ColibriBusinessObjectFactory.GetDefaultStandard().LimitEnum;

				while (limitEnum.MoveNext())
				{
					if (limitEnum.Current.Display)
						displayLimits.Add(limitEnum.Current);
				}
			}

			// Reached only when neither the job template nor the default standard has any limit
			// with Display set, so the caller still receives one usable limit.
			if (displayLimits.Count == 0)
			{
				var masterStandard = (IStandard)ColibriBusinessObjectFactory.CreateMasterStandard();
				var limit = masterStandard.AddLimit(CoordCalcConditionImpl.DEFAULT_COORD_CALC_COND);
				displayLimits.Add(limit);
			}

			return displayLimits;
		}

		/// <summary>
		/// Kept only in memory and never written to the row; a new instance always starts at 550.
		/// </summary>
		private int definedWavelength = 550;
		/// <summary>
		/// Held in memory only, like definedWavelength, so it is lost when the limit is built again
		/// from the row.
		/// </summary>
		private ColorDepthLevel targetColorDepth = Selratia.Domain.Constants.ColorDepthLevel.DEFAULT;
		private readonly Guid limitOid;
		/// <summary>
		/// Overwritten by every GetAttributes call, so it always holds the attributes built most
		/// recently and never acts as a cache.
		/// </summary>
		private ILimitAttribute[] limitAttributes;
		private readonly ISample sample;

		/// <summary>
		/// Resolves the owning standard through the factory by its OID and stores the limit OID
		/// without checking that a matching row exists; a missing row shows up only when
		/// Sample_LimitsRow is first read.
		/// </summary>
		public LimitImpl(Guid sampleOid, Guid limitOid)
		{
			sample = ColibriBusinessObjectFactory.GetStandard(sampleOid);
			this.limitOid = limitOid;
		}

		/// <summary>
		/// The row serves only to take its OID; every later access looks the row up again in the
		/// sample's dataset.
		/// </summary>
		public LimitImpl(ISample sample, Sample_LimitsRow sampleLimitsRow)
		{
			if (sample == null)
				throw new ApplicationException("Cannot instanciate LimitImpl on null Sample");

			this.sample = sample;
			limitOid = sampleLimitsRow.Sample_Limits_OID;
		}

		public bool EqualLimit(ILimit limit2)
		{
			return CompareLimits(this, limit2);
		}

		public void SetDeltaECieLab(double limit)
		{
			Sample_LimitsRow.dE_CIELab = limit;
		}

		public static bool CompareLimits(ILimit limit1, ILimit limit2)
		{
			// A null on either side counts as unequal, even when both are null.
			if (limit1 == null || limit2 == null) {
				return false;
			}

			try
			{
				// Two wrappers of the same row are equal without comparing any columns.
				if (limit1.OID == limit2.OID) {
					return true;
				}

				Sample_LimitsRow row1 = limit1.Sample_LimitsRow;
				Sample_LimitsRow row2 = limit2.Sample_LimitsRow;

				// Compares the two rows column by column while ignoring identity, owner, name,
				// default limit, sequence and order, so two limits on different samples with the
				// same thresholds and conditions count as equal. Any exception, such as a row
				// missing from its dataset, yields false.
				return DataLayerBase.CompareDataRows(row1, row2, new string[] {
					"Sample_Limits_OID",
					"Sample_OID",
					"Name",
					"DefaultLimit",
					"Sequence",
					"LimitsOrder"});
			}
			catch (Exception) {
				return false;
			}
		}

		public override bool IsNew => sample.IsNew;
		/// <summary>
		/// Reflects the row's own edit state, while IsNew reflects the owning sample.
		/// </summary>
		public override DataRowState RowState => Sample_LimitsRow.RowState;

		/// <summary>
		/// Retrieve the SampleDS (sample dataset) related to this <see cref="LimitImpl"/>
		/// </summary>
		private SampleDS SampleDs => ((SampleImpl)sample).SampleBO;

		/// <summary>
		/// Get a list of attributes for this limit.
		/// </summary>
		/// <returns></returns>
		private ILimitAttribute[] GetAttributes()
		{
			// Builds a new attribute set from the current row values on every call, so changes to
			// the row are always picked up.
			limitAttributes = LimitAttribute.GetAllLimitAttributes(this);
			return limitAttributes;
		}

		/// <summary>
		/// Return a string representation of the limit.
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			return DisplayName;
		}

		/// <summary>
		/// Retrieve the DataRow related to this LimitImpl
		/// </summary>
		public Sample_LimitsRow Sample_LimitsRow
		{
			get
			{
				// Every property below goes through this lookup. If the row has been deleted from
				// the sample's dataset, or the OID was never present, any access throws.
				var row = SampleDs.Sample_Limits.FindBySample_Limits_OID(OID);
				if (row == null)
					throw new ApplicationException("Cannot access entity Sample_Limits_OID " + OID);
				return row;
			}
		}

		/// <summary>
		/// Link to the IlluminantObserver related to this limit.
		/// </summary>
		public IIlluminantObserver IlluminantObserver
		{
			get {
				return new IlluminantObserverImpl(Sample_LimitsRow.Light, Sample_LimitsRow.Observer);
			}
			// Each column is written only when it is null or differs from the new value; the same
			// guard recurs in the setters below.
			set {
				Sample_LimitsRow limit = Sample_LimitsRow;
				if (limit.IsObserverNull() || limit.Observer != value.Observer) {
					limit.Observer = value.Observer;
				}
				if (limit.IsLightNull() || limit.Light != value.Illuminant) {
					limit.Light = value.Illuminant;
				}
			}
		}

		/// <summary>
		/// Returns -1 or the angle related to this limit.
		/// </summary>
		public int Angle
		{
			get {
				// -1 stands for no angle stored; GetAngleSequence passes the same -1 on.
				if (Sample_LimitsRow.IsAngleNull()) {
					return -1;
				}
				return Sample_LimitsRow.Angle;
			}
			set {
				if (Sample_LimitsRow.IsAngleNull() || Sample_LimitsRow.Angle != value) {
					Sample_LimitsRow.Angle = value;
				}
			}
		}

		/// <summary>
		/// Returns <code>true</code> by default if this CoordCalcCondition should be displayed in the grid.
		/// </summary>
		public bool Display
		{
			// A null column counts as displayed, so rows without the flag show up in
			// GetSomeLimits.
			get { return Sample_LimitsRow.IsDisplayNull() || Sample_LimitsRow.Display; }
			set
			{
				if (Sample_LimitsRow.IsDisplayNull() || Sample_LimitsRow.Display != value)
					Sample_LimitsRow.Display = value;
			}
		}

		public bool Active
		{
			// As with Display, a null column counts as active.
			get { return Sample_LimitsRow.IsActiveNull() || Sample_LimitsRow.Active; }
			set {
				if (Sample_LimitsRow.IsActiveNull() || Sample_LimitsRow.Active != value) {
					Sample_LimitsRow.Active = value;
				}
			}
		}

		public double? InstrumentOffset
		{
			get {
				return Sample_LimitsRow.IsInstrumentOffsetNull() ? (double?)null : Sample_LimitsRow.InstrumentOffset;
			}
			// Null clears the column; a value is written only when the column is null or holds a
			// different value.
			set {
				if (value == null) {
					if (!Sample_LimitsRow.IsInstrumentOffsetNull()) {
						Sample_LimitsRow.SetInstrumentOffsetNull();
					}
				}
				else if (Sample_LimitsRow.IsInstrumentOffsetNull() || Sample_LimitsRow.InstrumentOffset != value) {
					Sample_LimitsRow.InstrumentOffset = value.Value;
				}
			}
		}

		public double? InstrumentFactor
		{
			get {
				return Sample_LimitsRow.IsInstrumentFactorNull() ? (double?)null : Sample_LimitsRow.InstrumentFactor;
			}
			set {
				if (value == null) {
					if (!Sample_LimitsRow.IsInstrumentFactorNull()) {
						Sample_LimitsRow.SetInstrumentFactorNull();
					}
				}
				else if (Sample_LimitsRow.IsInstrumentFactorNull() || Sample_LimitsRow.InstrumentFactor != value) {
					Sample_LimitsRow.InstrumentFactor = value.Value;
				}
			}
		}

		public string LimitBlob
		{
			get {
				// Null is both the value returned for an empty column and the value that clears it
				// in the setter.
				return Sample_LimitsRow.IsLimitBlobNull() ? null : Sample_LimitsRow.LimitBlob;
			}
			set {
				if (value == null) {
					if (!Sample_LimitsRow.IsLimitBlobNull()) {
						Sample_LimitsRow.SetLimitBlobNull();
					}
				}
				else if (Sample_LimitsRow.IsLimitBlobNull() || Sample_LimitsRow.LimitBlob != value) {
					Sample_LimitsRow.LimitBlob = value;
				}
			}
		}


		public LimitBlob GetLimitBlob()
		{
			// Returns the row's parsed blob object; changes to it persist only after SetLimitBlob
			// is called, as CopyFrom and Remove do.
			return Sample_LimitsRow.GetLimitBlob();
		}

		public void SetLimitBlob(LimitBlob limitBlobObject)
		{
			Sample_LimitsRow.SetLimitBlob(limitBlobObject);
		}

		/// <summary>
		/// Returns a computational representation of illuminant, observer, maxAngle values
		/// for this limit.
		/// </summary>
		public ICoordCalcCondition CoordCalcCondition
		{
			// A new condition object on every read, built from this limit, so it reflects the row
			// as it is at the time of the read.
			get { return new CoordCalcConditionImpl(this); }
			set
			{
				Sample_LimitsRow limit = Sample_LimitsRow;
				if (limit.IsObserverNull() || limit.Observer != value.Observer) {
					limit.Observer = value.Observer;
				}
				if (limit.IsLightNull() || limit.Light != value.Illuminant) {
					limit.Light = value.Illuminant;
				}
				// Floating-point gloss values count as changed only when they differ by more than
				// 1e-7; 4.0 against 4.00000001 leaves the row untouched.
				if ((limit.IsGlossSubtractionStdNull() || Math.Abs(limit.GlossSubtractionStd - value.GlossSubtractionStd) > 1e-7)) {
					limit.GlossSubtractionStd = value.GlossSubtractionStd;
				}
				if ((limit.IsSubtractGlossStdNull() || limit.SubtractGlossStd != value.SubtractGlossStd)) {
					limit.SubtractGlossStd = value.SubtractGlossStd;
				}
				if ((limit.IsGlossSubtractionSampleNull() || Math.Abs(limit.GlossSubtractionSample - value.GlossSubtractionSample) > 1e-7)) {
					limit.GlossSubtractionSample = value.GlossSubtractionSample;
				}
				if (limit.IsSubtractGlossSampleNull() || limit.SubtractGlossSample != value.SubtractGlossSample) {
					limit.SubtractGlossSample = value.SubtractGlossSample;
				}
			}
		}

		/// <summary>
		/// Compare this limit with a spectrum, and return
		/// all attributes of this limit with calculated values.
		/// </summary>
		/// <param name="diff">Spectrum to Compare to this limit</param>
		/// <param name="slot"></param>
		/// <returns></returns>
		public ILimitAttribute[] GetLimitAttributes(IColorDifferenceLegacy diff, ISlot slot)
		{
			// Without a difference there is nothing to calculate, and callers receive null rather
			// than an empty array.
			if (diff == null) {
				return null;
			}

			if (diff.Sample != null) {
				// sm is the sample's first measurement compatible with the slot, and sm0 the
				// standard's; only the sample measurement is required.
				ISpectrumMeas sm = null, sm0 = null;

				var spectrumMeasEnum = diff.Sample?.GetCompatibleSpectrumMeasEnum(slot);
				var spectrumMeasEnum0 = ((ISample) diff.Standard)?.GetCompatibleSpectrumMeasEnum(slot);

				if (spectrumMeasEnum.MoveNext()) {
					sm = spectrumMeasEnum.Current;
				}

				if (spectrumMeasEnum0 != null && spectrumMeasEnum0.MoveNext()) {
					sm0 = spectrumMeasEnum0.Current;
				}

				if (sm != null) {
					int[] sequences = null;
					// Single-angle measurements skip this block and leave the difference's spectra
					// as they are; only multi-angle geometries push spectra into it.
					if (sm.Geometry.IsMultiAngle) {
						// A missing slot or a wildcard geometry means any sequence compatible with
						// the measurement's own geometry is acceptable.
						if (slot == null || slot.GeometryType == GeometryType.Wildcard) {
							sequences = sm.Geometry.GetCompatibleSequences(sm.Geometry);
						}
						else {
							sequences = sm.Geometry.GetCompatibleSequences(slot.GeometryType);
						}

						// When the compatible sequences do not cover every angle of the geometry
						// (for example 3 found on a 5-angle geometry), evaluation narrows to the
						// geometry's default sequence alone.
						if (sequences == null || sequences.Length != sm.Geometry.NumberOfAngles) {
							sequences = new[] { sm.Geometry.DefaultSequence };
						}
						diff.SetMultiAngleSpectrum(slot, sm0?.OverWhiteSpectrum, sm?.OverWhiteSpectrum, sequences, sm.Geometry.DefaultSequence);
					}
				}
			}

			ILimitAttribute[] attributes = GetAttributes();

			// Each attribute computes its own value and verdict from the row thresholds and the
			// difference; the array returned carries those results.
			foreach (ILimitAttribute att in attributes) {
				att.Calculate(slot, Sample_LimitsRow, diff);
			}
			return attributes;
		}

		/// <summary>
		/// Compare this limit with a spectrum, and return the passed flag value.
		/// </summary>
		public IPassed GetPassed(IColorDifferenceLegacy diff, ISlot slot)
		{
			// Starts at UNDEFINED and folds each attribute's verdict in with Passed.Max, so the
			// result is the most severe verdict seen.
			IPassed myIntLawPsd = Selratia.Domain.Constants.Passed.UNDEFINED;
			ILimitAttribute[] attributes = GetAttributes();
			Sample_LimitsRow limit = Sample_LimitsRow;
			foreach (ILimitAttribute att in attributes) {
				att.Calculate(slot, limit, diff);

				IPassed psd = att.Passed;
				myIntLawPsd = Selratia.Domain.Constants.Passed.Max(myIntLawPsd, psd);
				// Stops at the first FAILED, which leaves the remaining attributes uncalculated;
				// callers get no per-attribute results from this method.
				if (myIntLawPsd == Selratia.Domain.Constants.Passed.FAILED) {
					return myIntLawPsd;
				}
			}
			return myIntLawPsd;
		}

		public DELTA_TYPE DeltaType
		{
			get {
				return SampleBO.GetDeltaType(Sample_LimitsRow);
			}
			set {
				// The delta type is stored as its enum name in DefaultLimit; the getter derives it
				// again from the row through SampleBO.
				Sample_LimitsRow.DefaultLimit = value.ToString();
			}
		}

		public SpectrumAdjustmentMode SpectrumAdjustmentModeAttribute
		{
			get {
				// A null column means no adjustment; otherwise the stored code is mapped back to
				// its mode.
				return Sample_LimitsRow.IsSpectrumCorrectionModeNull() ? SpectrumAdjustmentMode.None : SpectrumAdjustmentMode.GetFromCode(Sample_LimitsRow.SpectrumCorrectionMode);
			}
			set {
				Sample_LimitsRow limit = Sample_LimitsRow;
                // None and null are both stored as a null column, so the two read back identically
                // as None.
                if (value is null || value == SpectrumAdjustmentMode.None) {
					if (!limit.IsSpectrumCorrectionModeNull()) {
						limit.SetSpectrumCorrectionModeNull();
					}
				}
				else if (limit.IsSpectrumCorrectionModeNull() || limit.SpectrumCorrectionMode != value.Code) {
					limit.SpectrumCorrectionMode = value.Code;
				}
			}
		}

		public double BorderlinePercent
		{
			get {
				return Sample_LimitsRow.IsBorderlinePercentNull() ? 100 : Sample_LimitsRow.BorderlinePercent;
			}
			set {
				Sample_LimitsRow limit = Sample_LimitsRow;
				// Values outside 0 to 100 are replaced by 100, not clamped: -5 and 150 both store
				// 100.
				if (value < 0 || value > 100 ) {
					value = 100;
				}
				if ((limit.IsBorderlinePercentNull() || Math.Abs(limit.BorderlinePercent - value) > 1e-7)) {
					limit.BorderlinePercent = value;
					// Unless the limit uses explicit inner limits, every attribute's inner
					// threshold is recalculated from its outer threshold with the new percentage.
					if (limit.IsUseExplicitInnerLimitsNull() || !limit.UseExplicitInnerLimits) {
						AdjustInnerLimitsToBorderlinePercent();
					}
				}
			}
		}

		public bool UseExplicitInnerLimits
		{
			get {
				return !Sample_LimitsRow.IsUseExplicitInnerLimitsNull() && Sample_LimitsRow.UseExplicitInnerLimits;
			}
			set {
				Sample_LimitsRow limit = Sample_LimitsRow;
				if (limit.IsUseExplicitInnerLimitsNull() || limit.UseExplicitInnerLimits != value) {
					limit.UseExplicitInnerLimits = value;
					// Turning explicit inner limits off at once derives the inner thresholds from
					// the borderline percentage again; turning it on leaves the current inner
					// values in place.
					if (!value) {
						AdjustInnerLimitsToBorderlinePercent();
					}
				}
			}
		}

		public void AdjustInnerLimitsToBorderlinePercent()
		{
			// Has no effect while explicit inner limits are in use, so manually set inner
			// thresholds are never overwritten by this method.
			if (!UseExplicitInnerLimits) {
				ILimitAttribute[] attributes = GetAttributes();
				foreach (ILimitAttribute att in attributes) {
					att.AdjustInnerLimitsToOuterAccordingToBorderPercentage(Sample_LimitsRow);
				}
			}
		}

        public bool ApplySaunderson
        {
            get => sample.ColorimetrySampleTypeAttribute == ColorimetrySampleType.WHITE_REDUCTION;
            set
            {
                Sample_LimitsRow limit = Sample_LimitsRow;
                if (limit.IsApplySaundersonNull() || limit.ApplySaunderson != value)
                {
                    limit.ApplySaunderson = value;
                }
            }
        }

		public double GlossSubtractionStd
		{
			get {
				Sample_LimitsRow limit = Sample_LimitsRow;
				// A missing gloss value reads as 4.0; the subtraction flag below decides whether
				// it is used.
				return limit.IsGlossSubtractionStdNull() ? 4.0 : limit.GlossSubtractionStd;
			}
			set {
				Sample_LimitsRow limit = Sample_LimitsRow;
				if (limit.IsGlossSubtractionStdNull() || Math.Abs(limit.GlossSubtractionStd - value) > 1e-7) {
					limit.GlossSubtractionStd = value;
				}
			}
		}

		public bool SubtractGlossStd
		{
			get {
				Sample_LimitsRow limit = Sample_LimitsRow;
				// A null flag reads as false, so gloss subtraction is off unless explicitly set.
				return (!limit.IsSubtractGlossStdNull() && limit.SubtractGlossStd);
			}
			set {
				Sample_LimitsRow limit = Sample_LimitsRow;
				if (limit.IsSubtractGlossStdNull() || limit.SubtractGlossStd != value) {
					limit.SubtractGlossStd = value;
				}
			}
		}

		public double GlossSubtractionSample
		{
			get {
				Sample_LimitsRow limit = Sample_LimitsRow;
				return limit.IsGlossSubtractionSampleNull() ? 4.0 : limit.GlossSubtractionSample;
			}
			set {
				Sample_LimitsRow limit = Sample_LimitsRow;
				if (limit.IsGlossSubtractionSampleNull() || Math.Abs(limit.GlossSubtractionSample - value) > 1e-7) {
					limit.GlossSubtractionSample = value;
				}
			}
		}

		public bool SubtractGlossSample
		{
			get {
				Sample_LimitsRow limit = Sample_LimitsRow;
				return !limit.IsSubtractGlossSampleNull() && limit.SubtractGlossSample;
			}
			set {
				Sample_LimitsRow limit = Sample_LimitsRow;
				if (limit.IsSubtractGlossSampleNull() || limit.SubtractGlossSample != value) {
					limit.SubtractGlossSample = value;
				}
			}
		}

		public int Sequence
		{
			get {
				Sample_LimitsRow limit = Sample_LimitsRow;
				// A null sequence reads as 0.
				return limit.IsSequenceNull() ? 0 : limit.Sequence;
			}
			set {
				if (Sample_LimitsRow.IsSequenceNull() || Sample_LimitsRow.Sequence != value) {
					Sample_LimitsRow.Sequence = value;
				}
			}
		}

		public string DefaultLimit
		{
			get {
				Sample_LimitsRow limit = Sample_LimitsRow;
				// Reading this property fills a null column with the derived delta type name, so a
				// plain read can change the row.
				if (limit.IsDefaultLimitNull()) {
					limit.DefaultLimit = SampleBO.GetDeltaType(limit).ToString();
				}
				return limit.DefaultLimit;
			}
			set {
				if (Sample_LimitsRow.IsDefaultLimitNull() || Sample_LimitsRow.DefaultLimit != value) {
					Sample_LimitsRow.DefaultLimit = value;
				}
			}
		}

		public string LimitsOrder
		{
			get {
				Sample_LimitsRow limit = Sample_LimitsRow;
				// Null reads as an empty string, so callers can run Contains and concatenation on
				// it without a null check.
				return limit.IsLimitsOrderNull() ? "" : limit.LimitsOrder;
			}
			set {
				Sample_LimitsRow limit = Sample_LimitsRow;
				// Null or empty input clears the column rather than storing an empty string.
				if (string.IsNullOrEmpty(value)) {
					limit.SetLimitsOrderNull();
					return;
				}
				limit.LimitsOrder = value;
			}
		}

		public string Name
		{
			get {
				Sample_LimitsRow limit = Sample_LimitsRow;
				// A name of only whitespace reads as empty, which makes DisplayName build a
				// generated name.
				return (limit.IsNameNull() || limit.Name.Trim().Length == 0) ? "" : limit.Name;
			}
			set {
				Sample_LimitsRow limit = Sample_LimitsRow;
				if (value == null) {
					if (!limit.IsNameNull()) {
						limit.SetNameNull();
					}
				}
				else if (limit.IsNameNull() || limit.Name != value) {
					limit.Name = value;
				}
			}
		}

		public List<Selratia.Framework.Collections.ILabelValueData> LimitDetails => KeyValuePairs.LabelValue;

		public string DisplayName
		{
			get {
				// Issue #10149: Surprising behavior in ComparisonReport
				if (Name.Length > 0 && !IsDIN6175_1) {
					return Name;
				}

				StringBuilder builder = new StringBuilder();
				// The generated form starts with the illuminant/observer text and appends each
				// attribute group that has attributes, separated by commas, each entry preceded by
				// a space.
				builder.Append(IlluminantObserver.ToString());

				int index = 0;
				foreach (var attributeGroup in Selratia.Biz.Sample.LimitAttribute.GetGroupsWithAttributes(this)) {
					if (index > 0) {
						builder.Append(",");
					}
					builder.Append(" ");

					// Issue #7103
					if (IsDIN6175_1) {
						builder.Append(Name);
						builder.Append(" ");
					}

					builder.Append(Selratia.Biz.Sample.LimitAttribute.GetAttributeLimitDisplayName(this, attributeGroup));
					index++;
				}

				// A spectrum adjustment mode other than None is appended by its name at the end.
				if (SpectrumAdjustmentModeAttribute != SpectrumAdjustmentMode.None)
				{
					builder.Append(" " + SpectrumAdjustmentModeAttribute.Name);
				}

				return builder.ToString();
			}
		}

		/// <summary>
		/// Gets or sets the target color depth.
		/// </summary>
		public ColorDepthLevel TargetColorDepth
		{
			get { return targetColorDepth; }
			set { targetColorDepth = value; }
		}

		public string MetamerismLight1
		{
			get {
				// Falls back to the global default illuminant both when the column is null and
				// when it holds an illuminant name that is not known; the setter stores any value
				// unchecked.
				return (Sample_LimitsRow.IsMetamerismLight_1Null() || !Selratia.Colorimetry.IlluminantObserverImpl.IlluminantExists(Sample_LimitsRow.MetamerismLight_1)) ? ColorimetryGlobals.ILLUMINANT : Sample_LimitsRow.MetamerismLight_1;
			}
			set {
				Sample_LimitsRow limit = Sample_LimitsRow;
				if (limit.IsMetamerismLight_1Null() || limit.MetamerismLight_1 != value) {
					limit.MetamerismLight_1 = value;
				}
			}
		}

		public string MetamerismLight2
		{
			get {
				return (Sample_LimitsRow.IsMetamerismLight_2Null() || !Selratia.Colorimetry.IlluminantObserverImpl.IlluminantExists(Sample_LimitsRow.MetamerismLight_2)) ? ColorimetryGlobals.ILLUMINANT : Sample_LimitsRow.MetamerismLight_2;
			}
			set {
				Sample_LimitsRow limit = Sample_LimitsRow;
				if (limit.IsMetamerismLight_2Null() || limit.MetamerismLight_2 != value) {
					limit.MetamerismLight_2 = value;
				}
			}
		}

		public IStandard Standard
		{
			// Casts the owning sample, so a sample that does not implement IStandard makes this
			// throw an InvalidCastException.
			get { return (IStandard)sample; }
		}

		public int DefinedWavelength
		{
			get { return definedWavelength; }
			set { definedWavelength = value; }
		}

		public bool IsAutoLimit
		{
			get { return IsDIN6175_1; }
		}

		/// <summary>
		/// Auto limits here are only DIN 6175-1 limits; the result is true when the stored delta E
		/// changed.
		/// </summary>
		public bool UpdateAllAutoLimits(ISample s)
		{
			return InitDIN6175Limit(s);
		}

		public bool IsDIN6175_1
		{
			get {
				return !Sample_LimitsRow.IsIsDIN6175_1Null() && Sample_LimitsRow.IsDIN6175_1;
			}
			set {
				// Writes unconditionally, unlike the other setters, which skip unchanged values.
				Sample_LimitsRow.IsDIN6175_1 = value;
			}
		}

		/// <summary>
		/// Init limit delta E value from DIN 6175-1.
		/// </summary>
		public bool InitDIN6175Limit(ISample s)
		{
			bool isDirty = false;

			// Without a sample argument the limit's own standard supplies the spectrum.
			if (s == null)
				s = Standard;

			if (s != null && IsDIN6175_1) {
				// Only the first measurement of the sample is used, and only its default
				// over-white spectrum.
				IEnumerator<ISpectrumMeas> spMeasEnum = s.SpectrumMeasCollection.AllSpectrumMeasEnum;

				if (spMeasEnum.MoveNext()) {
					ISpectrumLegacy spectrumLegacy = spMeasEnum.Current.DefaultOverWhiteSpectrum;

					if (spectrumLegacy != null) {
						var spectrumDescriptor = new SpectrumDescriptorImpl(spectrumLegacy);

						var bandpassCorrected = spectrumLegacy.SpectrumConditions.GetBandpassCorrected();
						// The DIN 6175-1 delta E limit is computed from that spectrum's colour
						// coordinates under this limit's illuminant, observer and calculation
						// condition, with bandpass correction taken from the spectrum's own
						// conditions.
						double deltaE = ((ColorCoordinate)new ColorCoordinateEx(spectrumLegacy.YData, spectrumDescriptor,
							(Light)LightFactory.GetInstance(31, IlluminantObserver.Observer, IlluminantObserver.Illuminant, bandpassCorrected),
							CoordCalcCondition, bandpassCorrected)).DeltaELimitDin6175Part1;

						// Stores the new value only when the column is null or the value moves by
						// more than 1e-7, and reports that as dirty.
						if (Sample_LimitsRow.IsdE_CIELabNull() || Math.Abs(Sample_LimitsRow.dE_CIELab - deltaE) > 1e-7) {
							Sample_LimitsRow.dE_CIELab = deltaE;
							isDirty = true;
						}
					}
				}
			}
			return isDirty;
		}

		public static bool IsLowerLimit(string attrName)
		{
			// Attribute field names are classified by naming convention: a leading l marks a lower
			// threshold, a leading u an upper one, and a trailing _i an inner threshold.
			return attrName != null && attrName.StartsWith("l");
		}

		public static bool IsUpperLimit(string attrName)
		{
			return attrName != null && attrName.StartsWith("u");
		}

		public static bool IsInnerLimit(string attrName)
		{
			return attrName != null && attrName.EndsWith("_i");
		}

        /// <summary>
        /// Copies settings from another limit, or with a null source fills in defaults, for every
        /// attribute group or only the named one. Source values absent from the source row are
        /// replaced by defaults.
        /// </summary>
        public void CopyFrom(ILimit other, string limitGroupName)
		{
			AttributeGroup[] allAttributeGroups = AttributeGroup.AllAttributeGroups;
			BlobQCJobDS blobQcJobDs = null;

			// Borderline percent is copied before the value fields because the defaults for inner
			// thresholds below are derived from it.
			if (other != null) {
				// Optionally copy corresponding entity fields, if independent from DeltaType
				BorderlinePercent = other.BorderlinePercent;
				// Issue #2162
				IlluminantObserver = other.IlluminantObserver;
				SpectrumAdjustmentModeAttribute = other.SpectrumAdjustmentModeAttribute;
				Name = other.Name;
				TargetColorDepth = other.TargetColorDepth;
			}

            foreach (AttributeGroup attributeGroup in allAttributeGroups)
            {
	            var grp = attributeGroup.Name;
	            // A non-null group name restricts the loop to that single group; null processes
	            // all groups.
	            if (limitGroupName != null && grp != limitGroupName) {
		            continue;
	            }

	            // Initialize additional Blob structures, if they are absent
	            Sample_LimitsRow currentLimit = Sample_LimitsRow;

	            // For the four breakdown types with no source limit, one empty entry is added to
	            // the matching blob list and the group's column defaults are skipped. With a
	            // source limit these groups fall through to the normal field copy.
	            if (attributeGroup.DeltaType == DELTA_TYPE.DotGainBreakdown ||
	                attributeGroup.DeltaType == DELTA_TYPE.SpotColorToneValueIncreaseBreakdown ||
	                attributeGroup.DeltaType == DELTA_TYPE.ToneSpreadBreakdown ||
	                attributeGroup.DeltaType == DELTA_TYPE.DeltaSpotColorToneValueBreakdown) {
		            if (other == null) {
			            LimitBlob limitBlob = GetLimitBlob();
			            if (attributeGroup.DeltaType == DELTA_TYPE.DotGainBreakdown) {
				            ((Collection<DotGainBreakdownLimit>)limitBlob.DotGainBreakdownLimits).Add(new DotGainBreakdownLimit());
			            }

			            if (attributeGroup.DeltaType == DELTA_TYPE.SpotColorToneValueIncreaseBreakdown) {
				            ((Collection<SpotColorToneValueIncreaseBreakdownLimit>)limitBlob.SpotColorToneValueIncreaseBreakdownLimits).Add(new SpotColorToneValueIncreaseBreakdownLimit());
			            }

			            if (attributeGroup.DeltaType == DELTA_TYPE.ToneSpreadBreakdown) {
				            ((Collection<ToneSpreadBreakdownLimit>)limitBlob.ToneSpreadBreakdownLimits).Add(new ToneSpreadBreakdownLimit());
			            }

			            if (attributeGroup.DeltaType == DELTA_TYPE.DeltaSpotColorToneValueBreakdown) {
				            ((Collection<DeltaSpotColorToneValueBreakdownLimit>)limitBlob.DeltaSpotColorToneValueBreakdownLimits).Add(new DeltaSpotColorToneValueBreakdownLimit());
			            }

			            // The modified blob must be written back for the new entry to persist in
			            // the row.
			            SetLimitBlob(limitBlob);
			            continue;
		            }
	            }

	            // Entity fields
	            foreach (string valueField in attributeGroup.ValueFields) {
		            if (other == null || ((DataRow) other.Sample_LimitsRow).IsNull(valueField)) {

			            // Default inner thresholds are the borderline fraction of the default
			            // outer threshold of 1: a borderline percent of 80 gives 0.8, outer
			            // thresholds get 1.
			            if ((IsInnerLimit(valueField))) {
				            currentLimit[valueField] = currentLimit.BorderlinePercentSafe / 100d;
			            }
			            else {
				            currentLimit[valueField] = 1d;
			            }
		            }
		            else {
			            currentLimit[valueField] = other.Sample_LimitsRow[valueField];
		            }
	            }

	            // DisplayParameters
	            foreach (string groupParameter in attributeGroup.GroupParameters) {
		            bool isJobLimit = IsJobLimit;

		            // Job limits always take display parameters from the default QC job blob, even
		            // when the source holds its own value.
		            if ((other == null || ((DataRow) other.Sample_LimitsRow).IsNull(groupParameter)) || isJobLimit) {
			            // The default blob dataset is fetched at most once per call and only when
			            // a default is actually needed.
			            if (blobQcJobDs == null) {
				            blobQcJobDs = ColibriBusinessObjectFactory.GetDefaultBlobQCJobDS();
			            }
			            currentLimit[groupParameter] = GetDefaultDisplayParameter(blobQcJobDs, groupParameter);
		            }
		            else {
			            currentLimit[groupParameter] = other.Sample_LimitsRow[groupParameter];
		            }
	            }

	            // Set the limits order, append, not insert first in list
	            // Issue #5120
	            if (!LimitsOrder.Contains("," + attributeGroup.DeltaTypeName + ",")) {
		            LimitsOrder = LimitsOrder + "," + attributeGroup.DeltaTypeName + ",";
	            }

	            // Only an unset or plain tolerance delta type is replaced, so the first group
	            // copied becomes the default and later groups leave it as it is.
	            if (DeltaType == DELTA_TYPE.UNKNOWN || DeltaType == DELTA_TYPE.TOLERANCE) {
		            DeltaType = attributeGroup.DeltaType;
	            }

                // Issue #2990, #8236: Never copy gray level display settings for "new" Limits!
                if (attributeGroup.DeltaType == DELTA_TYPE.DIN6175_1_GRAY_LEVEL_DIFFERENCE)
                {
                    SpectrumAdjustmentModeAttribute = SpectrumAdjustmentMode.None;
                    Name = (Literals.Instance as Literals).GetLiteral("DIN6175_1");
                    IsDIN6175_1 = true;
					InitDIN6175Limit(null);
                }
            }
		}

		public void Remove(IAttributeGroup attributeGroup)
		{
			Sample_LimitsRow currentLimit = Sample_LimitsRow;

			// remove Blob content
			if (attributeGroup.IsBreakdownLevelLimit()) {
				LimitBlob limitBlob = currentLimit.GetLimitBlob();

				if (attributeGroup.DeltaType == DELTA_TYPE.DotGainBreakdown) {
					limitBlob.DotGainBreakdownLimits.ClearIKnowWhatIAmDoing();
				}

				if (attributeGroup.DeltaType == DELTA_TYPE.SpotColorToneValueIncreaseBreakdown) {
					limitBlob.SpotColorToneValueIncreaseBreakdownLimits.ClearIKnowWhatIAmDoing();
				}

				if (attributeGroup.DeltaType == DELTA_TYPE.ToneSpreadBreakdown) {
					limitBlob.ToneSpreadBreakdownLimits.ClearIKnowWhatIAmDoing();
				}

				if (attributeGroup.DeltaType == DELTA_TYPE.DeltaSpotColorToneValueBreakdown) {
					limitBlob.DeltaSpotColorToneValueBreakdownLimits.ClearIKnowWhatIAmDoing();
				}

				currentLimit.SetLimitBlob(limitBlob);
			}

			// remove attributes
			foreach (string valueField in attributeGroup.ValueFields) {
				// #6330
				if (valueField == "lL" ||
				    valueField == "uL") {
					// lL and uL are shared by the Lab and LCH groups. The count is taken before
					// this group's token is removed, so with both groups listed the count is 2 and
					// the shared fields stay for the remaining group.
					int hitCount = 0;

					if (LimitsOrder.Contains("Lab")) {
						hitCount++;
					}

					if (LimitsOrder.Contains("LCH")) {
						hitCount++;
					}

					if (hitCount > 1) {
						continue; // skip removing it
					}
				}

				// The LimitBlob column is kept here; breakdown content was already cleared above.
				if (valueField != "LimitBlob") {
					currentLimit[valueField] = Convert.DBNull;
				}
			}

			// Remove attribute group from order and default limit if necessary
			LimitsOrder = StringHelper.Remove(LimitsOrder, "," + attributeGroup.DeltaTypeName + ",");

			// When the default pointed at the removed group or was empty, the first remaining
			// token becomes the default; if none remains, the type is derived from the row again.
			if (string.IsNullOrEmpty(DefaultLimit) || attributeGroup.DeltaTypeName == DefaultLimit) {
				string[] limits = LimitsOrder.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

				if (limits.Length > 0) {
					DefaultLimit = limits[0];
				}
				else {
					DefaultLimit = SampleBO.GetDeltaType(currentLimit).ToString();
				}
			}
		}


		private static double GetDefaultDisplayParameter(BlobQCJobDS defaultBlobQcJobDs, string parameterName)
		{
			try {
				// Reads the named column of the first blob row; a null or empty dataset, a missing
				// column or a value that is not a double all yield 1.
				if (defaultBlobQcJobDs == null || defaultBlobQcJobDs.Blob.Count == 0) {
					return 1;
				}

				return (double) defaultBlobQcJobDs.Blob[0][parameterName];
			}
			catch (Exception) {
				return 1;
			}
		}

		public bool IsJobLimit
		{
			// False when the limit has no standard; otherwise follows whether the standard holds
			// job limits.
			get { return Standard != null && Standard.IsJobLimitHolder; }
		}

		public override Guid OID
		{
			get {
				return limitOid;
			}
		}

		public override bool Save()
		{
			// A limit has no storage of its own, so saving it saves the whole owning sample,
			// including its other limits, and always reports true.
			sample.Save();
			return true;
		}

		public override void Reload()
		{
			sample.Reload();
		}

		public double[] AdjustSpectrum(
            IStandard standard,
            ISample mySample,
            bool isGlossIncluded,
            ISpectrumLegacy standardSpectrum,
            double[] sampleSpectrum,
            double[] whiteBase,
            ColorimetrySampleType sampleType)
		{
            // The descriptor is built from the standard, while the illuminant for the calculation
            // is fixed at D65 and 10 degrees, with one point per entry of the sample spectrum.
            SpectrumDescriptorImpl spectrumDescriptorImpl = new SpectrumDescriptorImpl(standard, isGlossIncluded, sampleType);
            var specularType = isGlossIncluded ?
                SpecularType.SPIN :
                SpecularType.SPEX;
			var bandpassCorrected = standardSpectrum.SpectrumConditions.GetBandpassCorrected();

			var light = LightFactory.GetInstance(sampleSpectrum.Length, StdObserver.TenDegree, StdIlluminant.D65, bandpassCorrected);

			var whiteBaseSpectrum = new ReadOnlyColibriSpectrum(whiteBase, specularType, false, false);
			var stdSpectrum = new ReadOnlyColibriSpectrum(standardSpectrum.YData, specularType, false, false);
			var sampleSpectrumOut = new ReadOnlyColibriSpectrum(sampleSpectrum, specularType, false, false);

			// Built with AUTO colour depth and no user wavelength; only its spectra and physical
			// values are reused in the parameters actually passed to the calculator.
			IColorStrengthParameters colorStrengthParameters = new ColorStrengthParameters(
                stdSpectrum,
                sampleSpectrumOut,
                whiteBaseSpectrum,
                Selratia.Domain.Constants.ColorDepthLevel.AUTO,
                spectrumDescriptorImpl.ColorimetrySampleType.SE_SampleKind,
                spectrumDescriptorImpl.ColorimetrySampleType.DoSaunderson,
                null,
                light,
                standard.Concentration,
                standard.Thickness,
                mySample.Concentration,
                mySample.Thickness);

			ColorStrengthMethodEnum color_method = ColorStrengthMethodEnum.None;
			ColorDepthLevel colorDepthType = null;

			// Maps the stored adjustment mode to a calculation method. The first mode is matched
			// by its code, the rest by equality; any mode not listed leaves the method at None.
			if (SpectrumAdjustmentModeAttribute.Code == SpectrumAdjustmentMode.AdjustConcentrationThickness.Code) {
				color_method = ColorStrengthMethodEnum.ColorStrengthConcentrationThickness;
			}
			else if (SpectrumAdjustmentModeAttribute == SpectrumAdjustmentMode.AdjustColorStrengthGall) {
				color_method = ColorStrengthMethodEnum.ADJUST_CS_GALL;
			}
			else if (SpectrumAdjustmentModeAttribute == SpectrumAdjustmentMode.AdjustColorStrengthRalletec) {
				color_method = ColorStrengthMethodEnum.ColorStrengthRalletec;
			}
			else if (SpectrumAdjustmentModeAttribute == SpectrumAdjustmentMode.AdjustColorStrengthDin) {
				color_method = ColorStrengthMethodEnum.ColorStrengthDin;
			}
			else if (SpectrumAdjustmentModeAttribute == SpectrumAdjustmentMode.AdjustStrengthSum) {
				color_method = ColorStrengthMethodEnum.ColorStrengthSum;
			}
			else if (SpectrumAdjustmentModeAttribute == SpectrumAdjustmentMode.AdjustStrengthWsum) {
				color_method = ColorStrengthMethodEnum.ColorStrengthWsum;
			}
			else if (SpectrumAdjustmentModeAttribute == SpectrumAdjustmentMode.AdjustStrengthX) {
				color_method = ColorStrengthMethodEnum.ColorStrengthX;
			}
			else if (SpectrumAdjustmentModeAttribute == SpectrumAdjustmentMode.AdjustStrengthY) {
				color_method = ColorStrengthMethodEnum.ColorStrengthY;
			}
			else if (SpectrumAdjustmentModeAttribute == SpectrumAdjustmentMode.AdjustStrengthZ) {
				color_method = ColorStrengthMethodEnum.ColorStrengthZ;
			}
			else if (SpectrumAdjustmentModeAttribute == SpectrumAdjustmentMode.AdjustStrengthLambdamax) {
				color_method = ColorStrengthMethodEnum.ColorStrengthLambdaMaxSwl;
			}
			else if (SpectrumAdjustmentModeAttribute == SpectrumAdjustmentMode.AdjustColorDepthAuto) {
				// The colour depth modes share one method and differ only in the target depth
				// passed along; every other method receives a null depth.
				color_method = ColorStrengthMethodEnum.ColorStrengthColorDepth;
				colorDepthType = Selratia.Domain.Constants.ColorDepthLevel.AUTO;
			}
			else if (SpectrumAdjustmentModeAttribute == SpectrumAdjustmentMode.AdjustColorDepth1) {
				color_method = ColorStrengthMethodEnum.ColorStrengthColorDepth;
				colorDepthType = Selratia.Domain.Constants.ColorDepthLevel._1;
			}
			else if (SpectrumAdjustmentModeAttribute == SpectrumAdjustmentMode.AdjustColorDepth3) {
				color_method = ColorStrengthMethodEnum.ColorStrengthColorDepth;
				colorDepthType = Selratia.Domain.Constants.ColorDepthLevel._3;
			}
			else if (SpectrumAdjustmentModeAttribute == SpectrumAdjustmentMode.AdjustColorDepth9) {
				color_method = ColorStrengthMethodEnum.ColorStrengthColorDepth;
				colorDepthType = Selratia.Domain.Constants.ColorDepthLevel._9;
			}
			else if (SpectrumAdjustmentModeAttribute == SpectrumAdjustmentMode.AdjustColorDepth25) {
				color_method = ColorStrengthMethodEnum.ColorStrengthColorDepth;
				colorDepthType = Selratia.Domain.Constants.ColorDepthLevel._25;
			}
			else if (SpectrumAdjustmentModeAttribute == SpectrumAdjustmentMode.AdjustColorDepth200) {
				color_method = ColorStrengthMethodEnum.ColorStrengthColorDepth;
				colorDepthType = Selratia.Domain.Constants.ColorDepthLevel._200;
			}

			// With no matching method the sample spectrum goes on to the instrument correction
			// unchanged.
			if (color_method != ColorStrengthMethodEnum.None)
			{
                IColorStrengthCalculator calc = new ColorStrengthCalculator(
                    new ColorStrengthCalculatorStateless(
                        new KubelkaMunkTransform(),
                        new ColorDepthCalculator(new KubelkaMunkTransform(), new LightFactory()),
                        new LightFactory(),
                        new SpectrumHelper()
                    )
                );

				// Rebuilt with the depth chosen above in place of AUTO; all other values come from
				// the parameters assembled earlier.
				calc.ColorStrengthParameters = new ColorStrengthParameters(
                    colorStrengthParameters.StdSpectrum,
                    colorStrengthParameters.SampleSpectrum,
                    colorStrengthParameters.WhiteBaseSpectrum,
                    colorDepthType,
                    colorStrengthParameters.SampleKind,
                    colorStrengthParameters.DoSaundersonCorrection,
                    colorStrengthParameters.UserWavelength,
                    colorStrengthParameters.Light,
                    colorStrengthParameters.StdConcentration,
                    colorStrengthParameters.StdThickness,
                    colorStrengthParameters.SampleConcentration,
                    colorStrengthParameters.SampleThickness
                );

				// Replaces the sample spectrum with the calculator's adjusted spectrum before the
				// instrument correction is applied.
				sampleSpectrum = calc.Result(color_method).AdjustedSpectrum.ToArray();
            }

            // Instrument factor and offset are applied last, to the adjusted spectrum when there
            // is one; either may be null.
            RenderCorrection.Apply(InstrumentFactor, InstrumentOffset, sampleSpectrum);

			return sampleSpectrum;
		}

		public KeyValuePairs KeyValuePairs
		{
			get {
				Literals literals = (Literals) Literals.Instance;
				KeyValuePairs kvp = new KeyValuePairs();

				// Builds a fresh list on every read: key, translated label and value for the name,
				// illuminant, observer and adjustment mode.
				kvp.Put("Name", literals.GetLiteral("NAME"), DisplayName);
				kvp.Put("Illuminant", literals.GetLiteral("ILLUMINANT"), IlluminantObserver.Illuminant);
				kvp.Put("Observer", literals.GetLiteral("OBSERVER"), IlluminantObserver.Observer);
				kvp.Put("Smartmatch", literals.GetLiteral("SMARTMATCH"), SpectrumAdjustmentModeAttribute);

				// Gloss subtraction values are listed only when the matching subtraction flag is
				// set.
				if (SubtractGlossStd) {
					kvp.Put("StandardGlossSubtraction", string.Format(LiteralsResx.Z0GlossSubtraction, CustomizedLiterals.Standard), GlossSubtractionStd);
				}

				if (SubtractGlossSample) {
					kvp.Put("SampleGlossSubtraction", literals.GetLiteral("SAMPLE_GLOSS_SUBTRACTION"), GlossSubtractionSample);
				}

				// Gather all value fields from all attribute groups and add
				// them to the KVP:
				foreach (var attributeGroup in Selratia.Biz.Sample.LimitAttribute.GetGroupsWithAttributes(this)) {
					var valueFields = attributeGroup.ValueFields;
					var groupParameters = new List<string>(attributeGroup.GroupParameters);

					List<string> all = new List<string>(valueFields);
					all.AddRange(groupParameters);
					foreach (var valueField in all) {
						// Check for values, as in several cases (e.g. "spot color tone value limits") the value fields are unset
						if (Sample_LimitsRow[valueField] != null && !string.IsNullOrEmpty(Sample_LimitsRow[valueField].ToString())) {
                            // Lower thresholds are stored as positive numbers and shown negated,
                            // so a stored lL of 1.5 is listed as -1.5; this cast assumes the
                            // column holds a double.
                            var limitValue = IsLowerLimit(valueField) ? (-(double)Sample_LimitsRow[valueField]).ToString(CultureInfo.CurrentCulture) : Sample_LimitsRow[valueField].ToString();
							kvp.Put(valueField, LimitAttribute.GetTranslatedAttributeNameWithParameters(valueField, this), limitValue);
						}
					}
				}
				return kvp;
			}
		}

		#region IReadOnlyEvaluationCondition Members

		public IReadOnlyEvaluationCondition GetReadOnlyEvaluationCondition()
		{
			// Returns this live instance, so later changes to the row show up through the returned
			// view.
			return this;
		}

		public StdIlluminantObserver GetStdIlluminantObserver()
		{
			// Converts the stored illuminant name and observer number into the standard
			// combination type.
			return StdIlluminantObserver.TryFromIllAndObs(StdIlluminant.FromString(IlluminantObserver.Illuminant), StdObserver.FromInt(IlluminantObserver.Observer));
		}

		public bool? GetSubtractGlossStd()
		{
			return SubtractGlossStd;
		}

		public double? GetGlossSubtractionStd()
		{
			return GlossSubtractionStd;
		}

		public bool? GetSubtractGlossSample()
		{
			return SubtractGlossSample;
		}

		public double? GetGlossSubtractionSample()
		{
			return GlossSubtractionSample;
		}

		public double? GetInstrumentFactor()
		{
			return InstrumentFactor;
		}

		public double? GetInstrumentOffset()
		{
			return InstrumentOffset;
		}

		public bool? GetApplySaunderson()
		{
			return ApplySaunderson;
		}

		public SpectrumAdjustmentMode GetSpectrumAdjustmentMode()
		{
			return SpectrumAdjustmentModeAttribute;
		}

		public int? GetAngleSequence()
		{
			// A missing angle arrives as -1, not null, because Angle never returns null.
			return Angle;
		}

		#endregion
	}
}
