/*
 * Builds a results-table row for a standard and rates a whole result against a limit. The row
 * class picks the standard's measurement for the current slot, matching the conditions of the
 * standard's last measured physical sample in the job. Its constructor then computes the row's
 * state: color coordinates, color preview, transparency and color differences against a limit,
 * with limit attributes filtered to color coordinates. GetText turns that state, the standard's
 * own fields and the limit values into display strings. ResultStrategyAll folds the pass/fail
 * state of every active, measured sequence in a result into one verdict and counts those
 * sequences.
 */
namespace Selratia.BusinessObject
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Globalization;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Text;
    using Selratia.Biz;
    using Selratia.Biz.Datasets;
    using Selratia.Biz.Interfaces;
    using Selratia.Biz.Sample;
    using Selratia.Biz.Spectrum;
    using Selratia.Colorimetry;
    using Selratia.Computation.Colorimetry;
    using Selratia.Computation.Colorimetry.Implementations;
    using Selratia.Computation.SpectrumCalc;
    using Selratia.Domain.Computation;
    using Selratia.Domain.Constants;
    using Selratia.Domain.DbEntities;
    using Selratia.Domain.DbEntities.JobAggregate.QcJobBlob;
    using Selratia.Domain.DbEntities.SampleAggregate.SampleBlob;
    using Selratia.Domain.Interfaces.Biz;
    using Selratia.Domain.Interfaces.Computation;
    using ISpectrumConditions = Selratia.Biz.Interfaces.ISpectrumConditions;
    using Selratia.Localization.Abstractions;
    using Selratia.Spectrometer.Abstractions.Constants;

    public class ResultSequenceStandardLine: ResultSequenceLine
    {
        /// <summary>
        /// The standard this row shows; Sample, GetName, Rename and most of GetText read from it.
        /// </summary>
        private readonly IDependentStandard standard;
        /// <summary>
        /// Optional sequence this standard row stands in for; when set it supplies
        /// DependentStandard and the number shown in the ATTRIBUTE_NR column.
        /// </summary>
        private readonly IResultSequence swapped;

        /// <summary>
        /// Lazily finds the measurement again if the cached base field is null, using the same
        /// lookup as the constructor, and caches the result.
        /// </summary>
        protected override ISpectrumMeas SpectrumMeasurement {
            get
            {
                if (spectrumMeasurement != null) {
                    return spectrumMeasurement;
                }

                ISample s = standard;
                // Walks job, result for this standard, last sequence, physical sample and its
                // measurement for the slot to reach that measurement's conditions; if any step
                // yields null, c is null.
                ISpectrumConditions c = job?.GetResult(standard)?.LastResultSequence?.PhysicalSample?.SpectrumMeasCollection?.GetMeasurement((ISpectrumConditions)slot)?.SpectrumConditions;
                // Picks the standard's measurement for the slot that is compatible with those
                // conditions, so the standard row matches how the sample was measured.
                spectrumMeasurement = s.SpectrumMeasCollection.GetCompatibleSpectrumMeas(slot, c);
                return spectrumMeasurement;
            }
        }

        protected override ISample Sample {
            get
            {
                return standard;
            }
        }

        /// <summary>
        /// When the row is swapped, the swapped sequence's dependent standard is reported instead
        /// of this row's own standard.
        /// </summary>
        public override IDependentStandard DependentStandard {
            get
            {
                if (swapped != null) {
                    return swapped.DependentStandard;
                }

                return standard;
            }
        }

        /// <summary>
        /// Computes all display state at construction, so the limit and job passed in must already
        /// be fully set up; passes nulls to the base for the values this subclass supplies itself.
        /// </summary>
        public ResultSequenceStandardLine(IDependentStandard standard, IJob job, ILimit limit, IResultSequence swapped, IQCDisplayData qcDisplayData)
            : base(job, null, null, limit, qcDisplayData, null)
        {
            // The calculator is built here but only used in the color-strength adjustment branch
            // below.
            IColorStrengthCalculator calculator = new ColorStrengthCalculator(new ColorStrengthCalculatorStateless(new KubelkaMunkTransform(), new ColorDepthCalculator(new KubelkaMunkTransform(), new LightFactory()), new LightFactory(), new SpectrumHelper()));
            this.swapped = swapped;
            this.standard = standard;
            // Same lookup as in the SpectrumMeasurement getter; it fills the cache so the getter
            // returns this value later.
            ISpectrumConditions measCon = job?.GetResult(standard)?.LastResultSequence?.PhysicalSample?.SpectrumMeasCollection?.GetMeasurement((ISpectrumConditions)slot)?.SpectrumConditions;
            this.spectrumMeasurement = standard.SpectrumMeasCollection.GetCompatibleSpectrumMeas(slot, measCon);
            ISpectrumMeas spectrumMeasurement = this.spectrumMeasurement;
            if (spectrumMeasurement != null)
            {
                ISpectrumLegacy overWhiteSpectrum = spectrumMeasurement.DefaultOverWhiteSpectrum;
                // In this adjustment mode the over-white spectrum used for coordinates is replaced
                // by a color-strength-adjusted copy; the stored measurement itself is left
                // unchanged.
                if (limit != null && limit.SpectrumAdjustmentModeAttribute == SpectrumAdjustmentMode.AdjustColorStrengthRalletec)
                {
                    SpectrumDescriptorImpl standardDetails = new SpectrumDescriptorImpl(standard.SampleRow);
                    double[] discreteSpectrum = overWhiteSpectrum.YData;
                    // The light uses 31 points, the 10 degree observer and D65, with the
                    // bandpass-corrected setting taken from the spectrum's own conditions.
                    Light light = (Light)LightFactory.GetInstance(31, StdObserver.TenDegree, StdIlluminant.D65, overWhiteSpectrum.SpectrumConditions.GetBandpassCorrected());
                    // The specular mode follows the measurement: included gives SPIN, otherwise
                    // SPEX.
                    SpecularType specularType = (overWhiteSpectrum.SpectrumConditions.SpecularIncluded ? SpecularType.SPIN : SpecularType.SPEX);
                    // The target color depth is the nearest color-depth standard to this spectrum
                    // under that light, and it is passed into the parameters below.
                    IColorDepthLevel targetColorDepthLevel = calculator.GetNearestColorDepthStandard(light, new ReadOnlyColibriSpectrum(discreteSpectrum, specularType, false, false));
                    ColorStrengthParameters parameters = new ColorStrengthParameters(new ReadOnlyColibriSpectrum(discreteSpectrum, specularType, false, false), null, null, targetColorDepthLevel, standardDetails.ColorimetrySampleType.SE_SampleKind, standardDetails.ColorimetrySampleType.DoSaunderson, null, light, null, null, null, null);
                    // Setting the parameters is what feeds the calculator, so this must come
                    // before reading ColorStrengthConcentrationThickness.
                    calculator.ColorStrengthParameters = parameters;
                    double[] newSpectrum = calculator.ColorStrengthConcentrationThickness.AdjustedSpectrum.ToArray();
                    SpectrumBO newSpectrumBO = new SpectrumBO();
                    // The new spectrum copies the original's conditions row, so the adjusted data
                    // keeps the instrument and geometry settings of the measurement.
                    newSpectrumBO.SpectrumConditions.ImportRow(overWhiteSpectrum.SpectrumConditions.SpectrumConditionsRow.DataRow);
                    newSpectrumBO.AddSpectrum(newSpectrum);
                    // The adjusted spectrum is wrapped in a new physical sample only so it can be
                    // read back as a spectrum through its measurement collection.
                    ISample writableSample = ColibriBusinessObjectFactory.CreatePhysicalSample();
                    _ = writableSample.SpectrumMeasCollection.AddMeasurement(newSpectrumBO);
                    IEnumerator<ISpectrumMeas> spectrumMeasEnum = writableSample.SpectrumMeasCollection.DefaultSpectrumMeasEnum;
                    _ = spectrumMeasEnum.MoveNext();
                    // Replaces the local over-white spectrum with the first measurement's default
                    // over-white spectrum from that new sample.
                    overWhiteSpectrum = spectrumMeasEnum.Current.DefaultOverWhiteSpectrum;
                }
                int[] multiAngleSequence = null;
                if (overWhiteSpectrum != null)
                {
                    // Uses the job's target color depth when there is a job, otherwise the default
                    // level.
                    ColorDepthLevel targetColorDepth = ColorDepthLevel.DEFAULT;
                    if (job != null)
                    {
                        targetColorDepth = job.GetTargetColorDepth();
                    }
                    // Coordinates use the limit's calculation condition, or the default one when
                    // there is no limit.
                    ICoordCalcCondition c = limit == null ? CoordCalcConditionImpl.DEFAULT_COORD_CALC_COND : limit.CoordCalcCondition;
                    colorCoordinates = overWhiteSpectrum.GetIColorCoordinate(c, targetColorDepth) as ColorCoordinateImpl;
                    ActualColorDepthStandard = ColorCoordinates.ActualColorDepthStandard;
                    if (spectrumMeasurement.Geometry.IsMultiAngle)
                    {
                        // With no slot or a wildcard slot geometry, the sequences come from the
                        // measurement's own geometry; otherwise they come from the slot's geometry
                        // type.
                        multiAngleSequence = ((slot == null) || (slot.GeometryType == GeometryType.Wildcard)) ? spectrumMeasurement.Geometry.GetCompatibleSequences(spectrumMeasurement.Geometry) : spectrumMeasurement.Geometry.GetCompatibleSequences(slot.GeometryType);
                        ColorCoordinates.SetMultiAngleSpectrum(spectrumMeasurement.OverWhiteSpectrum, multiAngleSequence, spectrumMeasurement.Geometry.DefaultSequence);
                    }
                }
                // Only the first over-black spectrum is used; its coordinates are at the default
                // color depth, not the job's target depth.
                if (spectrumMeasurement.HasOverBlackSpectrum)
                {
                    IEnumerator<ISpectrumLegacy> test = spectrumMeasurement.OverBlackSpectrum.SpectrumEnum;
                    if (test.MoveNext())
                    {
                        ICoordCalcCondition c = limit == null ? CoordCalcConditionImpl.DEFAULT_COORD_CALC_COND : limit.CoordCalcCondition;
                        ISpectrumLegacy overBlack = test.Current;
                        IColorCoordinateLegacy overBlackCoord = overBlack.GetIColorCoordinate(c, ColorDepthLevel.DEFAULT);
                        // The multi-angle data is set only when the over-white step above found
                        // sequences, so both coordinate sets use the same angles.
                        if (multiAngleSequence != null && spectrumMeasurement.Geometry.IsMultiAngle)
                        {
                            overBlackCoord.SetMultiAngleSpectrum(spectrumMeasurement.OverBlackSpectrum, multiAngleSequence, spectrumMeasurement.Geometry.DefaultSequence);
                        }
                        CalculateColorPreview(overBlackCoord);
                        if (standard.Substrate != null)
                        {
                            // Transparency needs the substrate's compatible measurement; its
                            // default over-white spectrum is passed as the black spectrum, and
                            // without a match no transparency is calculated.
                            IEnumerator<ISpectrumMeas> spec = (standard.Substrate).GetCompatibleSpectrumMeasEnum(slot);
                            if (spec != null && spec.MoveNext())
                            {
                                ISpectrumLegacy blackSpectrum = spec.Current.DefaultOverWhiteSpectrum;
                                ColorCoordinates.CalculateTransparency(overWhiteSpectrum, overBlack, blackSpectrum, c);
                            }
                        }
                    }
                }
                // Always reset, so LimitAttributes is empty rather than null when there is no
                // limit.
                limitAttributes = new Dictionary<string, ILimitAttribute>();
                // These steps change the shared limit object and must run before
                // GetLimitAttributes below, which reads the wavelength, auto limits and target
                // depth.
                if (job != null && limit != null)
                {
                    BlobQCJobDS quickJobDs = job.BlobQCJobDS;
                    if (quickJobDs != null && quickJobDs.Blob.Count > 0)
                    {
                        // The wavelength is copied from the first QC job blob row only when that
                        // row has a value.
                        if (!quickJobDs.Blob[0].IsDefinedWavelengthNull())
                        {
                            limit.DefinedWavelength = quickJobDs.Blob[0].DefinedWavelength;
                        }
                    }

                    // Auto limits are rebuilt around this standard when they were computed for a
                    // different one, compared by OID.
                    if (limit.IsAutoLimit && limit.Standard.OID != standard.OID)
                    {
                        limit.UpdateAllAutoLimits(standard);
                    }

                    limit.TargetColorDepth = job.GetTargetColorDepth();
                }

                if (limit != null)
                {
                    ISample sample = standard.Fulltone;
                    // The fulltone blob comes from the standard's fulltone sample, else from the
                    // standard's own first blob row.
                    IReadOnlyBlobSample fulltoneBlobSample = sample?.BlobSampleDS?.Blob?.FirstOrDefault() ?? standard?.BlobSampleDS?.Blob?.FirstOrDefault();
                    // The standard is passed as both reference and sample with index 0, so
                    // differences are of the standard against itself.
                    colorDifferences = new ColorDifferenceImpl(limit, limit.CoordCalcCondition, standard, standard, 0, job?.Substrate, job?.BlobQCJobDS?.Blob?.FirstOrDefault(), fulltoneBlobSample, fulltoneBlobSample);
                    ((ColorDifferenceImpl)ColorDifferences).DefinedWavelength = limit.DefinedWavelength;
                    ((ColorDifferenceImpl)ColorDifferences).SetFulltoneSample(standard.Fulltone);
                    ((ColorDifferenceImpl)ColorDifferences).QCDisplayData = qcDisplayData;
                    colorDifferences.TempMidToneSpread = Sample.TempMidToneSpread;
                    colorDifferences.TempToneSpread = Sample.TempToneSpread;
                    // Only color coordinate attributes are kept, keyed by limit name; a later
                    // attribute with the same name overwrites an earlier one.
                    ILimitAttribute[] attributes = limit.GetLimitAttributes(ColorDifferences, slot);
                    if (attributes != null)
                    {
                        foreach (ILimitAttribute attribute in attributes)
                        {
                            if (LimitAttribute.IsColorCoordinate(attribute.LimitName))
                            {
                                LimitAttributes[attribute.LimitName] = attribute;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns null rather than an empty string when there is no standard.
        /// </summary>
        public override string GetName()
        {
            if (standard != null) {
                return standard.Name;
            }

            return null;
        }

        /// <summary>
        /// Saves only when the name actually changes; returns true only in that case.
        /// </summary>
        public override bool Rename(string newName)
        {
            if (standard != null && standard.Name != newName)
            {
                standard.Name = newName;
                ((IBO)standard).Save();
                return true;
            }

            return false;
        }

        /// <summary>
        /// An empty base preview falls back to the standard's own preview for the current slot.
        /// </summary>
        public override string GetColorPreview()
        {
            string s = base.GetColorPreview();
            if (s == "")
            {
                return standard.GetColorPreview(slot);
            }

            return s;
        }

        /// <summary>
        /// Delegates to the full overload with limits shown.
        /// </summary>
        public override string GetText(string fieldName, string precision, IDictionary<string, int> precisions, int multiAngleSequence)
        {
            return GetText(fieldName, precision, precisions, multiAngleSequence, true);
        }

        /// <summary>
        /// Field names are tested in order, so a name handled early hides later checks: a custom
        /// property with the same name as Geometry wins, and a field with limit columns returns
        /// limit text before the opacity and spectrum data branches.
        /// </summary>
        public override string GetText(string fieldName, string precision, IDictionary<string, int> precisions, int multiAngleIndex, bool showLimits)
        {
            if (fieldName == ATTRIBUTE_NAME)
            {
                // A name of only whitespace falls back to the standard's ID.
                if (standard.Name.Trim().Length != 0)
                {
                    return standard.Name;
                }

                return standard.ID;
            }

            // A per-field precision entry overrides the given format; for example 2 turns it into
            // "f2".
            if (precisions.TryGetValue(fieldName, out int p))
            {
                precision = "f" + p.ToString();
            }

            // The precisions entry for the memo is read again as a character limit, default 10; a
            // 23-character memo with no entry keeps 10 characters plus "...".
            if (fieldName == ATTRIBUTE_MEMO)
            {
                string s = standard.Memo;
                int maxLength = 10;
                if (precisions.TryGetValue(fieldName, out int l))
                {
                    maxLength = l;
                }

                if (s.Length > maxLength)
                {
                    s = s.Substring(0, maxLength) + "...";
                }

                // Newlines are replaced after truncation, so a line break inside the kept part
                // still becomes a space.
                return s.Replace(Environment.NewLine, " ");
            }
            else if (fieldName == "ID")
            {
                if (!string.IsNullOrEmpty(standard.ID) && standard.ID.Trim().Length != 0)
                {
                    return standard.ID;
                }

                return "";
            }
            else if (fieldName == ATTRIBUTE_SAMPLECODE)
            {
                return Sample.SampleCode;
            }
            else if (fieldName == ATTRIBUTE_COLORIMETRY_TYPE)
            {
                return Sample.ColorimetrySampleTypeAttribute.Name;
            }
            else if (fieldName == ATTRIBUTE_NR)
            {
                // An unswapped standard shows the localized standard abbreviation; a swapped one
                // shows the swapped sequence number in the current culture.
                if (swapped == null)
                {
                    return Literals.Instance.GetLiteral("Abbreviation.Standard");
                }
                else
                {
                    return swapped.Sequence.ToString(CultureInfo.CurrentCulture);
                }
            }
            else if (fieldName == ATTRIBUTE_USER)
            {
                if (SpectrumMeasurement != null)
                {
                    return SpectrumMeasurement.UserName;
                }

                return "";
            }
            else if (fieldName == ATTRIBUTE_CATEGORY)
            {
                return Literals.Instance.GetLiteral("Abbreviation.Standard");
            }
            else if (fieldName == ATTRIBUTE_CONCENTRATION)
            {
                return Sample.Concentration.ToString(precision);
            }
            else if (fieldName == ATTRIBUTE_CONTRAST)
            {
                if (SpectrumMeasurement?.ColorCoordinate != null)
                {
                    return SpectrumMeasurement.ColorCoordinate.Contrast.ToString(precision);
                }

                return string.Empty;
            }
            else if (fieldName == ATTRIBUTE_METALLIC)
            {
                return Literals.Instance.GetLiteral(Sample.Metallic ? "yes" : "no");
            }
            else if (fieldName == ATTRIBUTE_OPTICAL_CONTACT)
            {
                return Literals.Instance.GetLiteral(Sample.OpticalContact ? "yes" : "no");
            }
            else if (fieldName == ATTRIBUTE_THICKNESS)
            {
                double thickness = Sample.Thickness;
                // Zero or negative thickness shows as empty.
                if (thickness > 0)
                {
                    return thickness.ToString(precision);
                }

                return "";
            }
            else if (fieldName == ATTRIBUTE_SUBSTRATE)
            {
                ISubstrate s = Sample.Substrate;
                if (s != null)
                {
                    return s.Name;
                }

                return "";
            }
            else if (fieldName == ATTRIBUTE_WHITEBASE)
            {
                IStandard s = Sample.WhiteBase;
                if (s != null)
                {
                    return s.Name;
                }

                return "";
            }

            // Custom property text is cut to 40 characters by default, or to the precisions entry,
            // and then gets a single ellipsis character.
            ICustomPropertyValue cp = Sample.Properties.GetCustomProperty(fieldName);
            if (cp != null)
            {
                string s = cp.Type.GetDisplayText(cp);
                int maxLength = 40;
                if (precisions.TryGetValue(fieldName, out int l))
                {
                    maxLength = l;
                }

                if (s.Length > maxLength)
                {
                    return s.Substring(0, maxLength) + "…";
                }

                return s;
            }
            else if (fieldName == "Geometry")
            {
                // Uses the first compatible measurement for the slot; the multi-angle index
                // chooses which geometry label is shown.
                IEnumerator<ISpectrumMeas> specMeas = Sample.SpectrumMeasCollection.GetCompatibleSpectrumMeasEnum(slot);
                if (specMeas.MoveNext())
                {
                    ISpectrumConditions s = specMeas.Current.SpectrumConditions;
                    if (s != null)
                    {
                        return s.GeometryType.GetDisplayString(multiAngleIndex);
                    }
                }

                return "";
            }
            else if (fieldName == ATTRIBUTE_SPECULAR)
            {
                if (SpectrumMeasurement != null)
                {
                    ISpectrumConditions d = SpectrumMeasurement.SpectrumConditions;
                    if (d != null)
                    {
                        string retval = d.DisplaySpecular;
                        // With gloss subtraction on, the percentage is appended; a value of 4 adds
                        // " (-4%)" to the specular text.
                        if (limit != null && limit.SubtractGlossStd)
                        {
                            retval += " (-" + limit.GlossSubtractionStd + "%)";
                        }

                        return retval;
                    }
                }

                return "";
            }
            else if (fieldName == ATTRIBUTE_INSTRUMENT)
            {
                ISpectrumConditions s = SpectrumMeasurement?.SpectrumConditions;
                if (s == null) return "";
                string code = s.InstrumentType;
                // Unknown instrument codes are shown as the raw code.
                return InstrumentType.FromId(code)?.DisplayName ?? code;
            }
            else if (fieldName == ATTRIBUTE_SERIAL_NO)
            {
                if (SpectrumMeasurement != null)
                {
                    ISpectrumConditions d = SpectrumMeasurement.SpectrumConditions;
                    if (d != null)
                    {
                        return d.InstrumentSerialNumber;
                    }
                }

                return "";
            }
            else if (fieldName == ATTRIBUTE_APERTURE)
            {
                if (SpectrumMeasurement != null)
                {
                    ISpectrumConditions d = SpectrumMeasurement.SpectrumConditions;
                    if (d != null)
                    {
                        return d.Aperture;
                    }
                }

                return "";
            }
            else if (fieldName == ATTRIBUTE_RESOLUTION)
            {
                if (SpectrumMeasurement != null)
                {
                    ISpectrumConditions d = SpectrumMeasurement.SpectrumConditions;
                    if (d != null)
                    {
                        return ResolutionStringHelper.ResolutionString(d.SpectrumConditionsRow);
                    }
                }

                return "";
            }
            else if (fieldName == ATTRIBUTE_FILTER)
            {
                if (SpectrumMeasurement != null)
                {
                    ISpectrumConditions d = SpectrumMeasurement.SpectrumConditions;
                    if (d != null)
                    {
                        return FilterType.DisplayNameByCode(d.CutOff);
                    }
                }

                return "";
            }
            else if (fieldName == ATTRIBUTE_SPECTRUM_CONDITIONS)
            {
                if (SpectrumMeasurement != null)
                {
                    ISpectrumConditions d = SpectrumMeasurement.SpectrumConditions;
                    if (d != null)
                    {
                        return d.DisplayName;
                    }
                }

                return "";
            }
            else if (showLimits)
            {
                IEnumerable<string> dbNames = LimitAttribute.FindSample_LimitsRowColumnNames(fieldName);
                if (dbNames != null && limit != null)
                {
                    StringBuilder sb = new StringBuilder();
                    _ = sb.Append("[");
                    foreach (string name in dbNames)
                    {
                        if (!limit.Sample_LimitsRow.IsNull(name))
                        {
                            double v = (double)limit.Sample_LimitsRow[name];
                            if (LimitImpl.IsLowerLimit(name))
                            {
                                v = -v;
                            }

                            _ = sb.Append(v.ToString("0.##"));
                            _ = sb.Append("…");
                        }
                    }

                    // Drops the trailing separator; when no column had a value only "[" is
                    // present, the length check skips it and the text is "[]".
                    if (sb.Length > 1)
                    {
                        sb.Length -= 1;
                    }

                    _ = sb.Append("]");
                    // An empty "[]" is not returned, so the field falls through to the branches
                    // below.
                    if (sb.ToString() != "[]")
                    {
                        return sb.ToString();
                    }
                }
            }

            if (fieldName == ATTRIBUTE_SPECTRUM_DATA)
            {
                return GetSpectrumData(SpectrumMeasurements, precision);
            }
            else if (fieldName == ATTRIBUTE_OPACITY)
            {
                IEnumerator<ISpectrumMeas> specMeas = Sample.SpectrumMeasCollection.GetCompatibleSpectrumMeasEnum(slot);
                if (specMeas.MoveNext())
                {
                    return specMeas.Current.Opacity.ToString(precision);
                }

                return "";
            }
            else if (fieldName == ATTRIBUTE_INVERSE_OPACITY)
            {
                IEnumerator<ISpectrumMeas> specMeas = Sample.SpectrumMeasCollection.GetCompatibleSpectrumMeasEnum(slot);
                if (specMeas.MoveNext())
                {
                    return specMeas.Current.InverseOpacity.ToString(precision);
                }

                return "";
            }
            else if (fieldName == AttributeInstrumentFactor || fieldName == AttributeInstrumentOffset)
            {
                return string.Empty;
            }
            else
            {
                return base.GetText(fieldName, precision, precisions, multiAngleIndex, showLimits);
            }
        }
    }
}

namespace Selratia.BusinessObject
{
    using System.Collections.Generic;
    using Selratia.Biz.Interfaces;
    using Selratia.Domain.Constants;
    using Selratia.Domain.Interfaces.Biz;
    using Selratia.Localization.Abstractions;

    /// <summary>
    /// Rating strategy in which every active sequence with a physical sample takes part in the
    /// verdict.
    /// </summary>
    public class ResultStrategyAll : IResultStrategy
    {
        public string Name {
            get
            {
                return Literals.Instance.GetLiteral("ResultStrategyAll");
            }
        }

        /// <summary>
        /// Fixed code 1 for this strategy.
        /// </summary>
        public int Code {
            get
            {
                return 1;
            }
        }

        /// <summary>
        /// Starts undefined and folds each counted sequence's result in with Passed.Max; once
        /// FAILED is reached GetPassed is no longer called, but counting continues.
        /// optionalQcJobBlob is not read. Four sequences with one inactive give
        /// numberOfActiveSamples 3.
        /// </summary>
        public IPassed Rate(ISlot slot, IResult result, ILimit limit, Selratia.Domain.DbEntities.JobAggregate.QcJobBlob.IReadOnlyQcJobBlob optionalQcJobBlob, out int numberOfActiveSamples)
        {
            IPassed passed = Passed.UNDEFINED;
            IEnumerator<IResultSequence> enumerator = result.GetResultSequenceEnum();
            numberOfActiveSamples = 0;
            while (enumerator.MoveNext())
            {
                IResultSequence resultSequence = enumerator.Current;
                // Inactive sequences and those without a physical sample are neither rated nor
                // counted.
                if (resultSequence.IsActive && resultSequence.HasPhysicalSample)
                {
                    if (passed != Passed.FAILED)
                    {
                        IPassed p = resultSequence.GetPassed(limit, slot);
                        passed = Passed.Max(passed, p);
                    }

                    numberOfActiveSamples++;
                }
            }

            return passed;
        }

        /// <summary>
        /// Shows the localized name, for example in lists.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }
    }
}
