/*
 * Builds the display text and numeric values for one row of a colour quality-control result table,
 * for one result sequence under a given job, slot and limit. Nothing is computed in the
 * constructor. CalculateLimitAttributes fills the limit attributes, colour differences, passed
 * state and actual colour depth, and CalculateColorCoordinates later reads those colour
 * differences to build colour coordinates and the colour preview. GetText and GetAttributeValue
 * are two parallel field dispatchers over that cached state, one returning formatted strings and
 * one returning doubles. Delta contrast and DIN 53147 transparency deltas compare this row with
 * the ResultSequenceStandardLine passed to the constructor.
 */
using Selratia.Biz.Datasets;
using static Selratia.Biz.Datasets.SpectrumDS;
using Selratia.Biz.Interfaces;
using Selratia.Biz.Spectrum;
using Selratia.Colorimetry;
using Selratia.Computation.SpectrumCalc;
using Selratia.Domain.DbEntities;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.JobAggregate.QcJobBlob;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Computation;
using ISpectrumConditions = Selratia.Biz.Interfaces.ISpectrumConditions;
using Selratia.Localization.Abstractions;
using Selratia.Spectrometer;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Utils.Converters;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text;
using Selratia.Domain.Constants;
using Selratia.Computation.Colorimetry.Implementations;

namespace Selratia.BusinessObject;

/// <summary>
/// One row binds a job, slot, limit and result sequence. Its caches (limit attributes, colour
/// coordinates, sample, spectrum measurement) fill on first access, and the class never clears the
/// coordinate or measurement caches, so a row keeps the values from its first computation. The
/// colour differences and limit attributes are recomputed only while they are still null.
/// </summary>
[Serializable]
public class ResultSequenceLine : IResultSequenceLine
{
	/// <summary>
	/// Field-name keys accepted by GetText and GetAttributeValue. Several keys share a string:
	/// ATTRIBUTE_SAMPLE_ID and ATTRIBUTE_ID are both "ID", and ATTRIBUTE_SLOT and
	/// ATTRIBUTE_GEOMETRY are both "Geometry". A request for either name in such a pair therefore
	/// reaches the same branch.
	/// </summary>
	public const string ATTRIBUTE_CONTRAST = "CONTRAST";
	public const string ATTRIBUTE_THICKNESS = "THICKNESS";
	public const string ATTRIBUTE_DELTA_CONTRAST = "DELTA_CONTRAST";
	public const string ATTRIBUTE_DELTA_COLOR_STRENGTH = "DELTA_COLOR_STRENGTH";
	public const string ATTRIBUTE_DELTA_TRANSPARENCY = "DELTA_TRANSPARENCY";
	public const string ATTRIBUTE_DELTA_TRANSPARENCY_DIN53147 = "DELTA_TRANSPARENCY_DIN53147";
	public const string ATTRIBUTE_OPACITY = "Opacity";
	public const string ATTRIBUTE_DELTA_OPACITY = "DELTA_OPACITY";
	public const string ATTRIBUTE_INVERSE_OPACITY = "InverseOpacity";
	public const string ATTRIBUTE_METALLIC = "METALLIC";
	public const string ATTRIBUTE_OPTICAL_CONTACT = "OPTICAL_CONTACT";
	public const string ATTRIBUTE_CONCENTRATION = "CONCENTRATION";
	public const string ATTRIBUTE_DATE = "DATE";
	public const string ATTRIBUTE_CREATION_DATE = "CREATION_DATE";
	public const string ATTRIBUTE_LIMIT = "Limit";
	public const string ATTRIBUTE_NAME = "Name";
	public const string ATTRIBUTE_MEMO = "Memo";
	public const string ATTRIBUTE_SAMPLE_ID = "ID";
	public const string ATTRIBUTE_SAMPLECODE = "SampleCode";
	public const string ATTRIBUTE_SUBSTRATE = "Substrate";
	public const string ATTRIBUTE_WHITEBASE = "Whitebase";
	
	public const string ATTRIBUTE_OID = "OID";
	public const string ATTRIBUTE_ID = "ID";
	public const string ATTRIBUTE_PASSED = "Passed";
	public const string ATTRIBUTE_ACTIVE = "Active";
	public const string ATTRIBUTE_BRAND = "Brand";
	public const string ATTRIBUTE_NR = "Nr";
	public const string ATTRIBUTE_ILLUMINANT = "Illuminant";
	public const string ATTRIBUTE_CORRECTION_MODE = "CorrectionMode";
	public const string ATTRIBUTE_RESULT_STRATEGY = "ResultStrategy";
	public const string ATTRIBUTE_STATUS = "Status";
	public const string ATTRIBUTE_OWNER = "Owner";
	public const string ATTRIBUTE_SLOT = "Geometry";
	public const string ATTRIBUTE_DEVICE = "Device";
	public const string ATTRIBUTE_USER = "User";
	public const string ATTRIBUTE_CATEGORY = "Category";
	public const string ATTRIBUTE_GEOMETRY = "Geometry";
	public const string ATTRIBUTE_SPECULAR = "Specular";
	public const string ATTRIBUTE_INSTRUMENT = "Instrument";
	public const string ATTRIBUTE_SERIAL_NO = "SerialNo";
	public const string ATTRIBUTE_APERTURE = "Aperture";
	public const string ATTRIBUTE_RESOLUTION = "Resolution";
	public const string ATTRIBUTE_FILTER = "Filter";
	public const string ATTRIBUTE_SPECTRUM_CONDITIONS = "SpectrumConditions";
	public const string ATTRIBUTE_JOB_NAME = "JobName";
	public const string ATTRIBUTE_JOB_ID = "JobID";
	public const string ATTRIBUTE_JOB_MEMO = "JobMemo";
	public const string ATTRIBUTE_SPECTRUM_DATA = "SpectrumData";
	public const string ATTRIBUTE_COLORIMETRY_TYPE = "ColorimetryType";

	/// <summary>
	/// The sparkle keys carry the angle in their name, and the dispatchers pass that same angle
	/// (15, 45 or 75) to GetSparkleValues.
	/// </summary>
	public const string AttributeGloss = "Gloss";
	public const string AttributeGraininess = "Graininess";
	public const string AttributeSparkleGrade15 = "SparkleGrade15";
	public const string AttributeSparkleGrade45 = "SparkleGrade45";
	public const string AttributeSparkleGrade75 = "SparkleGrade75";
	public const string AttributeSparkleArea15 = "SparkleArea15";
	public const string AttributeSparkleArea45 = "SparkleArea45";
	public const string AttributeSparkleArea75 = "SparkleArea75";
	public const string AttributeSparkleInt15 = "SparkleInt15";
	public const string AttributeSparkleInt45 = "SparkleInt45";
	public const string AttributeSparkleInt75 = "SparkleInt75";
	public const string AttributeInstrumentFactor = "InstrumentFactor";
	public const string AttributeInstrumentOffset = "InstrumentOffset";
	public const string AttributeBrightnessIso2470 = "BrightnessIso2470";
	public const string AttributePigmentWeight = "PigmentWeight";
	public const string AttributeBinderWeight = "BinderWeight";
	public const string AttributePigmentAddition = "PigmentAddition";
	public const string AttributeBinderAddition = "BinderAddition";
	public const string AttributeMidToneSpread = "MidToneSpread";
	public const string AttributeSpotColorToneValue = "SpotColorToneValue";
	public const string AttributeSpotColorToneValueIncrease = "SpotColorToneValueIncrease";
	public const string AttributeDeltaSpotColorToneValue = "DeltaSpotColorToneValue";
	public const string AttributeToneSpread = "ToneSpread";
	public const string AttributeBrillianceIndex = "BrillianceIndex";
	/// <summary>
	/// The key string is "SurfaceTemperature" and not "Temperature", so callers must use this
	/// constant rather than the field name.
	/// </summary>
	public const string AttributeTemperature = "SurfaceTemperature";

    /// <summary>
    /// Reference row for CalculateDeltaContrast and CalculateDeltaTransparency53147, which subtract
    /// its contrast or transparency from this row's. CalculateDeltaContrast returns NaN when it is
    /// null.
    /// </summary>
    private readonly ResultSequenceStandardLine resultSequenceStandardLine;

	#region Fields

	/// <summary>
	/// Passed through unchanged to resultSequence.GetLimitAttributes inside
	/// CalculateLimitAttributes.
	/// </summary>
	private readonly IQCDisplayData qcDisplayData;
    /// <summary>
    /// Aggregate verdict of all limit attributes. Each call to CalculateLimitAttributes resets it
    /// to UNDEFINED and then folds every attribute's Passed into it with Passed.Max.
    /// </summary>
    private Domain.Interfaces.Biz.IPassed passed = Domain.Constants.Passed.UNDEFINED;
 
    private readonly IResultSequence resultSequence;
 
    protected readonly IJob job;
    
	private bool zebra;
 
    /// <summary>
    /// Cache for the Sample property. It holds either the physical sample or, for the standard's
    /// own row, the dependent standard.
    /// </summary>
    private ISample sample;
 
    /// <summary>
    /// One enumerator shared by every caller of SpectrumMeasurements. It is created once and then
    /// Reset on each access, so two callers iterating at the same time move the same cursor.
    /// </summary>
    private IEnumerator<ISpectrumMeas> spectrumMeasurements;
    
	/// <summary>
	/// First compatible measurement for the slot, cached by SpectrumMeasurement. It stays null when
	/// none exists, so the search is repeated on every access.
	/// </summary>
	protected ISpectrumMeas spectrumMeasurement;
 
    /// <summary>
    /// Comes from the recipe result when one is given, otherwise from the job. It is null when
    /// neither is passed.
    /// </summary>
    protected readonly ISlot slot;
 
    protected readonly ILimit limit;
 
    /// <summary>
    /// Built by CalculateColorCoordinates from the chosen measurement. It stays null when there is
    /// no physical sample, no measurement or no over-white spectrum.
    /// </summary>
    protected ColorCoordinateImpl colorCoordinates;
 
    /// <summary>
    /// Filled as the out result of GetLimitAttributes. While it is null, ColorDifferences and
    /// GetPassed rerun CalculateLimitAttributes on every call.
    /// </summary>
    protected IColorDifferenceLegacy colorDifferences;
     
    /// <summary>
    /// Limit attributes keyed by LimitName. It stays null while resultSequence is null, which makes
    /// GetAttribute return null for every name.
    /// </summary>
    protected IDictionary<string, ILimitAttribute> limitAttributes;
 
    /// <summary>
    /// Empty until colour coordinates are computed. After that it holds the over-white preview, a
    /// ";" separator and, when an over-black spectrum exists, the over-black preview.
    /// </summary>
    private string colorPreview = "";

    /// <summary>
    /// Starts at DEFAULT and is replaced by the depth that colour differences report for angle
    /// index 0. It is the target depth for sample coordinates and is appended to the colour depth
    /// correction factor text.
    /// </summary>
    protected ColorDepthLevel ActualColorDepthStandard = ColorDepthLevel.DEFAULT;
    #endregion

    #region Properties

    /// <summary>
    /// Pass-through to the result sequence, so it needs a non-null resultSequence.
    /// </summary>
    public virtual IDependentStandard DependentStandard
    {
        get
        {
	        return resultSequence.DependentStandard;
        }
    }

    /// <summary>
    /// Reading this property triggers CalculateLimitAttributes when nothing is cached yet. When
    /// resultSequence is null it stays null, and every later read repeats the attempt.
    /// </summary>
    public IColorDifferenceLegacy ColorDifferences
    {
	    get
	    {
		    if (colorDifferences == null)
		    {
			    CalculateLimitAttributes();
		    }
		    return colorDifferences;
	    }
    }

    /// <summary>
    /// Every read calls CalculateColorCoordinates, which returns the cached object once it is
    /// built. Until then each read searches for a measurement again.
    /// </summary>
    public ColorCoordinateImpl ColorCoordinates
    {
		get { return CalculateColorCoordinates(); }
    }

	public IJob Job
	{
		get
		{
			return job;
		}
	}

	public ISlot Slot
	{
		get
		{
			return slot;
		}
	}

	public bool Zebra
	{
		get
		{
			return zebra;
		}
		set
		{
			zebra = value;
		}
	}

	/// <summary>
	/// Null when there is no result sequence or the sequence has no physical sample.
	/// </summary>
	public ISample PhysicalSample
	{
		get
		{
			if (resultSequence != null && resultSequence.HasPhysicalSample)
			{
				return resultSequence.PhysicalSample;
			}
			return null;
		}
	}

	public IResultSequence ResultSequence
	{
		get { return resultSequence; }
	}

	/// <summary>
	/// Falls back to the default calculation condition when no limit is set, which is the same
	/// fallback the coordinate calculations use.
	/// </summary>
	public ICoordCalcCondition CoordCalcCondition
	{
		get
		{
			if (limit == null)
			{
				return CoordCalcConditionImpl.DEFAULT_COORD_CALC_COND;
			}
			return limit.CoordCalcCondition;
		}
	}

	public ILimit Limit
	{
		get
		{
			return limit;
		}
	}

    /// <summary>
    /// Returns DateTime.MinValue when no compatible measurement exists, instead of null.
    /// </summary>
    public DateTime Date
    {
        get
        {
            return SpectrumMeasurement?.Date ?? DateTime.MinValue;
        }
    }

	/// <summary>
	/// Reading ColorCoordinates here may start the whole coordinate calculation. The result is 0
	/// when no coordinates can be built.
	/// </summary>
	public int NumberOfAngles
	{
		get
		{
			if (ColorCoordinates != null)
				return ColorCoordinates.NumberOfAngles;

            return 0;
		}
	}

	public string ColorPreview
	{
		get { return GetColorPreview(); }
	}

	/// <summary>
	/// When the swapped sequence carries the same sequence number, this row is the standard itself,
	/// so the dependent standard replaces the physical sample. A null result is not cached and is
	/// resolved again on the next access.
	/// </summary>
	protected virtual ISample Sample
	{
		get
		{
			if (sample == null && resultSequence != null)
			{
				sample = resultSequence.PhysicalSample;
				IResultSequence otherSide = resultSequence.Swapped;
				if (otherSide != null && otherSide.Sequence == resultSequence.Sequence)
				{
					sample = resultSequence.DependentStandard;
				}
			}

			return sample;
		}
	}

    /// <summary>
    /// Lazy accessor. The first read runs CalculateLimitAttributes, and the result can still be
    /// null when there is no result sequence.
    /// </summary>
    protected IDictionary<string, ILimitAttribute> LimitAttributes
    {
	    get
	    {
		    if (limitAttributes == null)
		    {
			    CalculateLimitAttributes();
		    }
		    return limitAttributes;
	    }
    }

    /// <summary>
    /// Gall colour strength expressed relative to 100, so a row value of 103.5 gives 3.5 and 96
    /// gives -4. The result is null when there are no colour differences, no row for the slot, or a
    /// null Gall value.
    /// </summary>
    protected double? DeltaColorStrength
    {
	    get
	    {
		    if (ColorDifferences != null)
		    {
			    ColorDifferenceDS.ColorDifferenceRow r = ColorDifferences.GetColorDifferenceRow(slot);
			    if (r != null && !r.IsColorStrengthGallNull())
			    {
				    return r.ColorStrengthGall - 100;
			    }
		    }
		    return null;
	    }
    }

    /// <summary>
    /// The first call builds the enumerator of measurements compatible with the slot from Sample,
    /// which must then be non-null. Later calls Reset that same enumerator so every caller starts
    /// from the first element.
    /// </summary>
    protected IEnumerator<ISpectrumMeas> SpectrumMeasurements
    {
	    get
	    {
		    if (spectrumMeasurements == null)
		    {
			    spectrumMeasurements = Sample.SpectrumMeasCollection.GetCompatibleSpectrumMeasEnum(slot);
		    }
		    else
		    {
			    spectrumMeasurements.Reset();
		    }
		    return spectrumMeasurements;
	    }
    }

    /// <summary>
    /// Takes the first element of SpectrumMeasurements and keeps it. That Reset-and-MoveNext call
    /// also moves the shared enumerator.
    /// </summary>
    protected virtual ISpectrumMeas SpectrumMeasurement
    {
	    get
	    {
		    if (spectrumMeasurement == null)
		    {
			    IEnumerator<ISpectrumMeas> enSpecMeas = SpectrumMeasurements;
			    if (enSpecMeas.MoveNext())
			    {
				    spectrumMeasurement = enSpecMeas.Current;
			    }
		    }
		    return spectrumMeasurement;
	    }
    }

	#endregion

	#region Constructors

	/// <summary>
	/// Only stores references and computes nothing. A recipe result's slot overrides the job's
	/// slot, and resultSequence and limit may both be null.
	/// </summary>
	public ResultSequenceLine(IJob job, IRecipeResult recipeResult,
		IResultSequence resultSequence, ILimit limit, IQCDisplayData qcDisplayData, ResultSequenceStandardLine resultSequenceStandardLine)
	{
		this.qcDisplayData = qcDisplayData;
		this.job = job;
		this.resultSequenceStandardLine = resultSequenceStandardLine;

		if (job != null)
		{
			slot = job.Slot;
		}

		if (recipeResult != null)
        {
            slot = recipeResult.Slot;
        }	

		this.resultSequence = resultSequence;
		this.limit = limit;
    }

	#endregion

	#region Methods

	public virtual string GetName()
	{
		return PhysicalSample?.Name;
	}

    /// <summary>
    /// Returns true only when a physical sample exists and its name actually changed.
    /// </summary>
    public virtual bool Rename(string newName)
    {
        ISample ps = PhysicalSample;
        if (ps != null && ps.Name != newName)
        {
            ps.Name = newName;
            return true;
        }

        return false;
    }

    /// <summary>
    /// Writes the gloss both to the collection's current measurement and to the cached
    /// SpectrumMeasurement, which may be different objects. It returns false when nothing is there
    /// to update or the value is unchanged.
    /// </summary>
    public bool SetGloss(double gloss)
    {
	    if (Sample?.SpectrumMeasCollection?.Measurement != null)
	    {
		    if (!Sample.SpectrumMeasCollection.Measurement.Gloss.Equals(gloss))
		    {
			    Sample.SpectrumMeasCollection.Measurement.Gloss = gloss;
			    SpectrumMeasurement.Gloss = gloss;
			    return true;
		    }
	    }
	    return false;
    }

	/// <summary>
	/// Convenience overload that uses angle sequence 0.
	/// </summary>
	public virtual string GetText(string fieldName, string precision, IDictionary<string, int> precisions)
	{
		return GetText(fieldName, precision, precisions, 0);
	}

	/// <summary>
	/// Convenience overload that passes false for showLimits.
	/// </summary>
	public virtual string GetText(string fieldName, string precision, IDictionary<string, int> precisions, int multiAngleSequence)
	{
		return GetText(fieldName, precision, precisions, multiAngleSequence, false);
	}

	/// <summary>
	/// Branches are tried in order and the first match wins. Limit attributes come first, then the
	/// colour preview, the passed state, and job custom properties, which can shadow any later
	/// field of the same name. Sample and measurement fields follow, then job and limit fields,
	/// colour coordinates and extension values. Unknown names return null.
	/// </summary>
	public virtual string GetText(string fieldName, string precision, IDictionary<string, int> precisions, int multiAngleSequence, bool showLimits)
	{
        // A per-field entry in precisions replaces the format, so precisions["X"] = 3 yields "f3".
        // For text fields below, the same dictionary supplies the maximum length instead.
        if (precisions.TryGetValue(fieldName, out var prec))
        {
            precision = "f" + prec;
        }


        // A positive limit angle overrides the requested angle sequence. Limit must be non-null at
        // this point.
        if (Limit.Angle > 0)
		{
			multiAngleSequence = Limit.Angle;
		}

		ILimitAttribute attribute = GetAttribute(fieldName);
		if (attribute != null)
		{
			return attribute.ToString(precision, multiAngleSequence);
		}

		if (fieldName == "ColorPreview")
		{
			return ColorPreview;
		}

		// By now GetAttribute has forced CalculateLimitAttributes whenever a result sequence
		// exists, so passed already reflects all attributes.
		if (fieldName == ATTRIBUTE_PASSED)
		{
			return passed.ToString();
		}

		if (job != null)
		{
			// In multi-job reports a per-sample job attribute takes precedence over the job's
			// custom property of the same name.
			IJobReportInfo jobReportInfo = job.JobReportInfo;
            if (jobReportInfo != null && jobReportInfo.IsMultiJobReport)
            {
                var t = jobReportInfo.GetJobAttribute(Sample.OID, fieldName);
                if (t!=null)
                    return t;
            }

            // Job custom property text is cut to 20 characters unless precisions gives another
            // length. A 25-character value becomes its first 20 characters followed by "…".
            var value = ((ICustomPropertyContainer)job).GetCustomProperty(fieldName);
            if(value!=null)
            {
                var text = value.Type.GetDisplayText(value);

                int maxLength = 20;
                if (precisions.TryGetValue(fieldName, out int maxL))
                {
                    maxLength = maxL;
                }

                if (text.Length > maxLength)
                    return text.Substring(0, maxLength) + "…";

                return text;
            }
        }

        if (fieldName == ATTRIBUTE_DATE)
        {
	        if (SpectrumMeasurement == null)
	        {
				return "";
	        }
	        else
	        {
				return SpectrumMeasurement.DateDisplayString;
			}
        }

		// Every field inside this block resolves only when a result sequence exists. Without one,
		// the request falls through to the job, limit and coordinate fields further down.
		if (resultSequence != null)
		{
			IResultSequence otherSide = resultSequence.Swapped;

			if (fieldName == ATTRIBUTE_NR)
			{
				// For the standard's own row, the localized standard abbreviation replaces the
				// number.
				string nr = resultSequence.Sequence.ToString(CultureInfo.CurrentCulture);
				if (otherSide != null && otherSide.Sequence == resultSequence.Sequence)
				{
					nr = Literals.Instance.GetLiteral("Abbreviation.Standard");
				}
				return nr;
			}
			
			if (fieldName == ATTRIBUTE_CATEGORY)
			{
				return resultSequence.Category;
			}

			// When the sample cannot be resolved, the method returns an empty string for every
			// field not matched above. That includes job, limit and colour coordinate fields
			// handled after this block.
			if (Sample == null)
				return "";

            // Sample custom properties use a default length of 40 characters, with the same
            // precisions override as job properties.
            var customValue = Sample.Properties.GetCustomProperty(fieldName);
            if(customValue!=null)
            {
                var text = customValue.Type.GetDisplayText(customValue);

                int maxLength = 40;
                if (precisions.TryGetValue(fieldName, out int maxL))
                {
                    maxLength = maxL;
                }

                if (text!=null && text.Length > maxLength)
                    return text.Substring(0, maxLength) + "…";

                return text;
            }

			// A blank name falls back to the result sequence date, converted to local time and
			// formatted with the current culture.
			if (fieldName == ATTRIBUTE_NAME)
			{
				if (Sample.Name.Trim().Length != 0)
					return Sample.Name;

				DateTime date = resultSequence.Date;
				date = date.ToLocalTime();
				return date.ToString(CultureInfo.CurrentCulture);
			}

			// Truncation (default 10 characters) happens before newlines are replaced, so the
			// newline characters count toward the length.
			if (fieldName == ATTRIBUTE_MEMO)
			{
				string s = Sample.Memo;
                int maxLength = 10;
                if (precisions.TryGetValue(fieldName, out int maxL))
                {
                    maxLength = maxL;
                }
                if (s.Length > maxLength)
                    s = s.Substring(0, maxLength) + "…";

                return s.Replace(Environment.NewLine, " ");
			}

			if (fieldName == ATTRIBUTE_SAMPLE_ID)
			{
				// A whitespace-only ID gives an empty string.
				if (!string.IsNullOrEmpty(Sample.ID) && Sample.ID.Trim().Length != 0)
					return Sample.ID;

				return "";
			}

			if (fieldName == ATTRIBUTE_SAMPLECODE)
			{
				return Sample.SampleCode;
			}

			if (fieldName == ATTRIBUTE_COLORIMETRY_TYPE)
			{
				return Sample.ColorimetrySampleTypeAttribute.Name;
			}

			if (fieldName == ATTRIBUTE_GEOMETRY)
			{
				if (SpectrumMeasurement != null)
				{
					ISpectrumConditions sc = SpectrumMeasurement.SpectrumConditions;
					if (sc != null)
					{
						return sc.GeometryType.GetDisplayString(multiAngleSequence);
					}
				}
				return "";
			}

			if (fieldName == ATTRIBUTE_SPECULAR)
			{
				if (SpectrumMeasurement != null)
				{
					ISpectrumConditions sc = SpectrumMeasurement.SpectrumConditions;
					if (sc != null)
					{
						string specular = sc.DisplaySpecular;

						// With gloss subtraction on, a subtraction value of 4 turns the text into
						// "<specular> (-4%)".
						if (limit != null && limit.SubtractGlossSample)
						{
							specular = specular + " (-" +
							           limit.GlossSubtractionSample + "%)";
						}
						return specular;
					}
				}
				return "";
			}

			if (fieldName == ATTRIBUTE_INSTRUMENT)
			{
				var sc = SpectrumMeasurement?.SpectrumConditions;
				if (sc == null)
					return "";

				// Shows the known instrument display name, or the raw instrument id when the
				// lookup finds nothing.
				return InstrumentType.FromId(sc.InstrumentType)?.DisplayName ?? sc.InstrumentType;
			}

			if (fieldName == ATTRIBUTE_SERIAL_NO)
			{
				if (SpectrumMeasurement != null)
				{
					ISpectrumConditions sc = SpectrumMeasurement.SpectrumConditions;
					if (sc != null)
					{
						return sc.InstrumentSerialNumber;
					}
				}
				return "";
			}

			if (fieldName == ATTRIBUTE_APERTURE)
			{
				if (SpectrumMeasurement != null)
				{
					ISpectrumConditions sc = SpectrumMeasurement.SpectrumConditions;
					if (sc != null)
					{
						return sc.Aperture;
					}
				}
				return "";
			}

			if (fieldName == ATTRIBUTE_RESOLUTION)
			{
				if (SpectrumMeasurement != null)
				{
					ISpectrumConditions sc = SpectrumMeasurement.SpectrumConditions;
					if (sc != null)
					{
						return ResolutionStringHelper.ResolutionString(sc.SpectrumConditionsRow);
					}
				}
				return "";
			}

			if (fieldName == ATTRIBUTE_FILTER)
			{
				if (SpectrumMeasurement != null)
				{
					ISpectrumConditions sc = SpectrumMeasurement.SpectrumConditions;
					if (sc != null)
					{
						return FilterType.GetFilterTypeByCode(sc.CutOff).DisplayName;
					}
				}
				return "";
			}

			if (fieldName == ATTRIBUTE_SPECTRUM_CONDITIONS)
			{
				if (SpectrumMeasurement != null)
				{
					ISpectrumConditions sc = SpectrumMeasurement.SpectrumConditions;
					if (sc != null)
					{
						return sc.DisplayName;
					}
				}
				return "";
			}

			if (fieldName == ATTRIBUTE_USER)
			{
				if (SpectrumMeasurement != null)
				{
					return SpectrumMeasurement.UserName;
				}
				return "";
			}

			// Only non-standard rows with an adjustment mode use the strength-corrected value.
			// This branch reads limit without a null check, so a limit must be set for this field.
			if (fieldName == ATTRIBUTE_CONCENTRATION)
			{
                if ((limit.SpectrumAdjustmentModeAttribute!= SpectrumAdjustmentMode.None) && ! (this is ResultSequenceStandardLine))
				{
                    SpectrumAdjustmentMode sam = limit.SpectrumAdjustmentModeAttribute;
					// The mode is switched off only for this call, so GetColorDifference yields an
					// unadjusted colour difference that still holds the strength columns. The
					// original mode is then restored.
					limit.SpectrumAdjustmentModeAttribute = SpectrumAdjustmentMode.None;
                    ColorDifferenceDS.ColorDifferenceRow cd = ResultSequence.GetColorDifference(limit).GetColorDifferenceRow(slot);
					limit.SpectrumAdjustmentModeAttribute = sam;

					DataColumn col = null;

					ColorDifferenceDS.ColorDifferenceDataTable t = (ColorDifferenceDS.ColorDifferenceDataTable)cd.Table;

                    
                    // Each adjustment mode reads its matching strength column. A mode without a
                    // column leaves col null and falls back to the raw concentration.
                    if (limit.SpectrumAdjustmentModeAttribute == SpectrumAdjustmentMode.AdjustColorStrengthRalletec)
						col = t.ColorStrengthRALLETECColumn;
                    else if (limit.SpectrumAdjustmentModeAttribute == SpectrumAdjustmentMode.AdjustColorStrengthDin)
						col = t.ColorStrengthDINColumn;
                    else if (limit.SpectrumAdjustmentModeAttribute == SpectrumAdjustmentMode.AdjustColorStrengthGall)
						col = t.ColorStrengthGallColumn;
                    else if (limit.SpectrumAdjustmentModeAttribute == SpectrumAdjustmentMode.AdjustStrengthLambdamax)
						col = t.ColorStrengthLambdaMaxColumn;
                    else if (limit.SpectrumAdjustmentModeAttribute == SpectrumAdjustmentMode.AdjustStrengthSum)
						col = t.ColorStrengthSUMColumn;
                    else if (limit.SpectrumAdjustmentModeAttribute == SpectrumAdjustmentMode.AdjustStrengthWsum)
						col = t.ColorStrengthWSUMColumn;
                    else if (limit.SpectrumAdjustmentModeAttribute == SpectrumAdjustmentMode.AdjustStrengthX)
						col = t.ColorStrengthXColumn;
                    else if (limit.SpectrumAdjustmentModeAttribute == SpectrumAdjustmentMode.AdjustStrengthY)
						col = t.ColorStrengthYColumn;
                    else if (limit.SpectrumAdjustmentModeAttribute == SpectrumAdjustmentMode.AdjustStrengthZ)
						col = t.ColorStrengthZColumn;

					if (col != null)
					{
						if (!cd.IsNull(col))
						{
							// Rescales concentration to full strength: concentration 2.0 at
							// strength 80 gives 2.0 × 100 / 80 = 2.5.
							return ((Sample.Concentration * 100) / ((double)cd[col])).ToString(precision);
						}
					}
					
				}
                return Sample.Concentration.ToString(precision);         
			}

			if (fieldName == ATTRIBUTE_CONTRAST)
			{
				if (SpectrumMeasurement?.ColorCoordinate != null)
				{
					return SpectrumMeasurement.ColorCoordinate.Contrast.ToString(precision);
				}
				else
				{
					return string.Empty;
				}
			}

			if (fieldName == ATTRIBUTE_DELTA_CONTRAST)
			{
				// CalculateDeltaContrast returns NaN when either side lacks a contrast, and that
				// is shown as "-".
				double value = CalculateDeltaContrast();
				if (double.IsNaN(value))
				{
					return "-";
				}
				return value.ToString(precision);
			}

			if (fieldName == ATTRIBUTE_OPACITY)
			{
				if (SpectrumMeasurement != null)
				{
					return SpectrumMeasurement.Opacity.ToString(precision);
				}
				return "";
			}

			if (fieldName == ATTRIBUTE_INVERSE_OPACITY)
			{
				if (SpectrumMeasurement != null)
				{
					return SpectrumMeasurement.InverseOpacity.ToString(precision);
				}
				return "";
			}

			if (fieldName == ATTRIBUTE_DELTA_COLOR_STRENGTH)
			{
				double? value = DeltaColorStrength;
				if (value != null)
				{
					return ((double) value).ToString(precision);
				}
				return "-";
			}

			if (fieldName == ATTRIBUTE_DELTA_TRANSPARENCY)
			{
				// Standard minus sample Lab magnitude. It is NaN when either side lacks an
				// over-black measurement.
				double value = CalculateDeltaTransparency(resultSequence);
				if (double.IsNaN(value))
				{
					return "-";
				}
				return value.ToString(precision);
			}

			if (fieldName == ATTRIBUTE_DELTA_OPACITY)
			{
				double value = CalculateDeltaOpacity(resultSequence);
				if (double.IsNaN(value))
				{
					return "-";
				}
				return value.ToString(precision);
			}

			if (fieldName == ATTRIBUTE_DELTA_TRANSPARENCY_DIN53147)
			{
				double value = CalculateDeltaTransparency53147();
				if (double.IsNaN(value))
				{
					return "-";
				}
				return value.ToString(precision);
			}

			if (fieldName == ATTRIBUTE_METALLIC)
			{
				// Shows the localized text for "yes" or "no".
				return Literals.Instance.GetLiteral(Sample.Metallic ? "yes" : "no");
			}

			if (fieldName == ATTRIBUTE_OPTICAL_CONTACT)
			{
				return Literals.Instance.GetLiteral(Sample.OpticalContact ? "yes" : "no");
			}


			if (fieldName == ATTRIBUTE_THICKNESS)
			{
				return Sample.Thickness.ToString(precision);
			}

			if (fieldName == ATTRIBUTE_SUBSTRATE)
			{
				// The sample's own substrate takes precedence over the dependent standard's. The
				// job adds a numbering postfix to the name.
				ISubstrate substrate = Sample.Substrate ?? DependentStandard.Substrate;
				if (substrate != null && job != null)
				{
					return substrate.Name + job.GetSubstrateNumberPostfix(substrate);
				}
				return "";
			}

			if (fieldName == ATTRIBUTE_WHITEBASE)
			{
				IStandard whiteBase = Sample.WhiteBase ?? DependentStandard.WhiteBase;
				if (whiteBase != null)
				{
					return whiteBase.Name;
				}
				return "";
			}
			else if (fieldName == ATTRIBUTE_SPECTRUM_DATA)
			{
				// Uses the shared SpectrumMeasurements enumerator, whose Reset places it at the
				// first measurement.
				return GetSpectrumData(SpectrumMeasurements, precision);
			}
		}

		// Reached when there is no result sequence, or when a result-sequence field name did not
		// match any branch above.
		if (fieldName == ATTRIBUTE_JOB_NAME)
		{
			if (job == null)
				return "";

			return job.Name;
		}

		if (fieldName == ATTRIBUTE_JOB_ID)
		{
			if (job == null)
				return "";

			return job.ID;
		}

		if (fieldName == ATTRIBUTE_JOB_MEMO)
		{
			if (job == null)
				return "";

			return job.Memo;
		}

		if (fieldName == ATTRIBUTE_STATUS)
		{
			if (job == null)
				return "";

			return job.Status.Name;
		}

		if (fieldName == ATTRIBUTE_LIMIT)
		{
			// The limit's own ToString text, or "-" when no limit is set.
			if (limit == null)
				return "-";
			return limit.ToString();
		}

		if (fieldName == ATTRIBUTE_ILLUMINANT)
		{
			if (limit == null)
				return "-";

			return limit.IlluminantObserver.ToString();
		}

		if (fieldName == ATTRIBUTE_BRAND)
		{
			return job?.Design?.Brand?.Name ?? "";
		}

		// Only known colour coordinate attribute names are handled here. The colour depth
		// correction factor gets the actual depth appended, such as "… [DEFAULT]", and returns an
		// empty string without a limit.
		if (ColorCoordinates != null && ColorCoordinateImpl.HasAttribute(fieldName))
		{
			if (fieldName == ColorCoordinateImpl.AttributeName(ColorCoordinateImpl.ColorCoordinate.ColorDepthCorrectionFactor))
			{
				if (limit == null)
					return "";

				return ColorCoordinates.GetAttributeAsString(fieldName, precision, multiAngleSequence)+" ["+ActualColorDepthStandard+"]";
			}
			return ColorCoordinates.GetAttributeAsString(fieldName, precision, multiAngleSequence);
			
		}

		// Gloss, brilliance, graininess and sparkle values come from the measurement extension and
		// give an empty string when either the measurement or the extension is absent.
		if (fieldName == AttributeGloss)
		{
			if (SpectrumMeasurement != null && SpectrumMeasurement.SpectrumMeasExtension != null)
			{
				return SpectrumMeasurement.SpectrumMeasExtension.Gloss.ToString(precision);
			}
			return "";
		}

		if (fieldName == AttributeBrillianceIndex)
		{
			if (SpectrumMeasurement != null && SpectrumMeasurement.SpectrumMeasExtension != null)
			{
				return SpectrumMeasurement.SpectrumMeasExtension.BrillianceIndex.ToString(precision);
			}
			return "";
		}

		if (fieldName == AttributeGraininess)
		{
			if (SpectrumMeasurement != null && SpectrumMeasurement.SpectrumMeasExtension != null)
			{
				return SpectrumMeasurement.SpectrumMeasExtension.Graininess.ToString(precision);
			}
			return "";
		}

		if (fieldName == AttributeSparkleGrade15)
		{
			if (SpectrumMeasurement != null && SpectrumMeasurement.SpectrumMeasExtension != null)
			{
				return SpectrumMeasurement.SpectrumMeasExtension.GetSparkleValues(15).Grade.ToString(precision);
			}
			return "";
		}

		if (fieldName == AttributeSparkleGrade45)
		{
			if (SpectrumMeasurement != null && SpectrumMeasurement.SpectrumMeasExtension != null)
			{
				return SpectrumMeasurement.SpectrumMeasExtension.GetSparkleValues(45).Grade.ToString(precision);
			}
			return "";
		}

		if (fieldName == AttributeSparkleGrade75)
		{
			if (SpectrumMeasurement != null && SpectrumMeasurement.SpectrumMeasExtension != null)
			{
				return SpectrumMeasurement.SpectrumMeasExtension.GetSparkleValues(75).Grade.ToString(precision);
			}
			return "";
		}

		if (fieldName == AttributeSparkleArea15)
		{
			if (SpectrumMeasurement != null && SpectrumMeasurement.SpectrumMeasExtension != null)
			{
				return SpectrumMeasurement.SpectrumMeasExtension.GetSparkleValues(15).Area.ToString(precision);
			}
			return "";
		}

		if (fieldName == AttributeSparkleArea45)
		{
			if (SpectrumMeasurement != null && SpectrumMeasurement.SpectrumMeasExtension != null)
			{
				return SpectrumMeasurement.SpectrumMeasExtension.GetSparkleValues(45).Area.ToString(precision);
			}
			return "";
		}

		if (fieldName == AttributeSparkleArea75)
		{
			if (SpectrumMeasurement != null && SpectrumMeasurement.SpectrumMeasExtension != null)
			{
				return SpectrumMeasurement.SpectrumMeasExtension.GetSparkleValues(75).Area.ToString(precision);
			}
			return "";
		}

		if (fieldName == AttributeSparkleInt15)
		{
			if (SpectrumMeasurement != null && SpectrumMeasurement.SpectrumMeasExtension != null)
			{
				return SpectrumMeasurement.SpectrumMeasExtension.GetSparkleValues(15).Integral.ToString(precision);
			}
			return "";
		}

		if (fieldName == AttributeSparkleInt45)
		{
			if (SpectrumMeasurement != null && SpectrumMeasurement.SpectrumMeasExtension != null)
			{
				return SpectrumMeasurement.SpectrumMeasExtension.GetSparkleValues(45).Integral.ToString(precision);
			}
			return "";
		}

		if (fieldName == AttributeSparkleInt75)
		{
			if (SpectrumMeasurement != null && SpectrumMeasurement.SpectrumMeasExtension != null)
			{
				return SpectrumMeasurement.SpectrumMeasExtension.GetSparkleValues(75).Integral.ToString(precision);
			}
			return "";
		}

		// Formatted with Convert.ToString, so the precision argument does not apply. Limit must be
		// non-null here.
		if (fieldName == AttributeInstrumentFactor)
		{
			if (Limit.InstrumentFactor != null)
			{
				return Convert.ToString((double)Limit.InstrumentFactor);
			}

			return "";
		}

		if (fieldName == AttributeInstrumentOffset)
		{
			if (Limit.InstrumentOffset != null)
			{
				return Convert.ToString((double)Limit.InstrumentOffset);
			}

			return "";
		}

		if (fieldName == AttributeBrightnessIso2470)
		{
			// Computed from the Y data of the default over-white spectrum.
			if (SpectrumMeasurement != null && SpectrumMeasurement.DefaultOverWhiteSpectrum != null && SpectrumMeasurement.DefaultOverWhiteSpectrum.YData != null)
			{
				return ColorCoordinateCalculator.BrightnessIso2470(SpectrumMeasurement.DefaultOverWhiteSpectrum.YData).ToString(precision);
			}
			return string.Empty;
		}

		// With a strength, the pigment share is raised to reach 100 %. For pigment 10, binder 90
		// and strength 80: p = 10 / 100 / 0.8 = 0.125, and pigment = 0.125 × 90 / 0.875 ≈ 12.857.
		// Each use of Strength runs the colour difference calculation again.
		if (fieldName == AttributePigmentWeight)
		{
			if (resultSequence != null && Sample != null &&
			    Sample.PigmentWeight != null && Sample.BinderWeight != null)
			{
				if (Strength != null)
				{
					double pw = (double)Sample.PigmentWeight;
					double bw = (double)Sample.BinderWeight;

					double val = (double)Strength / 100;
					double p = pw / (pw + bw) / val;

					return (p * bw / (1 - p)).ToString(precision);
				}
                return Sample.PigmentWeight.Value.ToString(precision);
			}
			return string.Empty;
		}

		// Same p as the pigment weight, with the pigment held fixed: (10 − 0.125 × 10) / 0.125 =
		// 70 for the example of 10, 90 and strength 80.
		if (fieldName == AttributeBinderWeight)
		{
			if (resultSequence != null && Sample != null && Sample.PigmentWeight != null && Sample.BinderWeight != null)
			{
				if (Strength != null)
				{
					double pw = (double)Sample.PigmentWeight;
					double bw = (double)Sample.BinderWeight;

					double val = (double)Strength / 100;
					double p = pw / (pw + bw) / val;

					return ((pw - p * pw) / p).ToString(precision);
				}
				return Sample.BinderWeight.Value.ToString(precision);
			}
			return string.Empty;
		}

		// The example gives 12.857 − 10 ≈ 2.857. Without a strength or weights, nothing is
		// returned here and the dispatch continues.
		if (fieldName == AttributePigmentAddition)
		{
			if (Strength != null && Sample != null && Sample.PigmentWeight != null && Sample.BinderWeight != null)
			{
				double pw = (double)Sample.PigmentWeight;
				double bw = (double)Sample.BinderWeight;

				double val = (double)Strength / 100;
				double p = pw / (pw + bw) / val;

				return (p * bw / (1 - p) - pw).ToString(precision);
			}
		}

		// The example gives 70 − 90 = −20, meaning less binder.
		if (fieldName == AttributeBinderAddition)
		{
			if (Strength != null && Sample != null && Sample.PigmentWeight != null && Sample.BinderWeight != null)
			{
				double pw = (double)Sample.PigmentWeight;
				double bw = (double)Sample.BinderWeight;

				double val = (double)Strength / 100;
				double p = pw / (pw + bw) / val;

				return ((pw - p * pw) / p - bw).ToString(precision);
			}
		}

		// Reads the colorDifferences field directly. The GetAttribute call at the top has already
		// filled it when a result sequence exists, and otherwise the text is the formatted NaN.
		if (fieldName == AttributeSpotColorToneValue)
		{
			return (colorDifferences?.GetColorDifferenceRow(slot)?.SpotColorToneValue ?? double.NaN).ToString(precision);
		}

		if (fieldName == AttributeDeltaSpotColorToneValue)
		{
			return (colorDifferences?.GetColorDifferenceRow(slot)?.DeltaSpotColorToneValue ?? double.NaN).ToString(precision);
		}

		if (fieldName == AttributeSpotColorToneValueIncrease)
		{
			return (colorDifferences?.GetColorDifferenceRow(slot)?.SpotColorToneValueIncrease ?? double.NaN).ToString(precision);
		}

		if (fieldName == AttributeToneSpread)
		{
			// When the sample's print type is Undefined, the fulltone's print type decides. Print
			// types that are not meant for tone spread give null.
			var pType = Sample.GetPrintType();
			if (pType == ClassicPrintType.Undefined && Sample.Fulltone != null)
			{
				pType = Sample.Fulltone.GetPrintType();
			}

			if (pType != null && pType.IsForToneSpread)
			{
				return (colorDifferences?.GetColorDifferenceRow(slot)?.ToneSpread ?? double.NaN).ToString(precision);
			}

			return null;
		}

        if (fieldName == AttributeTemperature)
        {
            if (SpectrumMeasurement != null)
            {
                // The temperature is converted to the user's unit before formatting.
                return SpectrumMeasurement.SurfaceTemperature.GetValueInUserFormat()
                    .ToString(precision);
            }

            return "";
        }
        return null;
	}

	/// <summary>
	/// Colour strength of the unadjusted colour difference in the column chosen by the limit's
	/// adjustment mode, found by the same temporary switch to None as the concentration field. The
	/// result is null for standard rows, without a limit or mode, or when the column value is null.
	/// </summary>
	private double? Strength
	{
		get
		{
			if (resultSequence != null && limit != null && limit.SpectrumAdjustmentModeAttribute != SpectrumAdjustmentMode.None &&
				!(this is ResultSequenceStandardLine))
			{
                SpectrumAdjustmentMode sam = limit.SpectrumAdjustmentModeAttribute;
				limit.SpectrumAdjustmentModeAttribute = SpectrumAdjustmentMode.None;
                ColorDifferenceDS.ColorDifferenceRow cd = ResultSequence.GetColorDifference(limit).GetColorDifferenceRow(slot);
				limit.SpectrumAdjustmentModeAttribute = sam;

				DataColumn col = null;

				ColorDifferenceDS.ColorDifferenceDataTable t = (ColorDifferenceDS.ColorDifferenceDataTable) cd.Table;

                if (limit.SpectrumAdjustmentModeAttribute == SpectrumAdjustmentMode.AdjustColorStrengthRalletec)
					col = t.ColorStrengthRALLETECColumn;
                else if (limit.SpectrumAdjustmentModeAttribute == SpectrumAdjustmentMode.AdjustColorStrengthDin)
					col = t.ColorStrengthDINColumn;
                else if (limit.SpectrumAdjustmentModeAttribute == SpectrumAdjustmentMode.AdjustColorStrengthGall)
					col = t.ColorStrengthGallColumn;
                else if (limit.SpectrumAdjustmentModeAttribute == SpectrumAdjustmentMode.AdjustStrengthLambdamax)
					col = t.ColorStrengthLambdaMaxColumn;
                else if (limit.SpectrumAdjustmentModeAttribute == SpectrumAdjustmentMode.AdjustStrengthSum)
					col = t.ColorStrengthSUMColumn;
                else if (limit.SpectrumAdjustmentModeAttribute == SpectrumAdjustmentMode.AdjustStrengthWsum)
					col = t.ColorStrengthWSUMColumn;
                else if (limit.SpectrumAdjustmentModeAttribute == SpectrumAdjustmentMode.AdjustStrengthX)
					col = t.ColorStrengthXColumn;
                else if (limit.SpectrumAdjustmentModeAttribute == SpectrumAdjustmentMode.AdjustStrengthY)
					col = t.ColorStrengthYColumn;
                else if (limit.SpectrumAdjustmentModeAttribute == SpectrumAdjustmentMode.AdjustStrengthZ)
					col = t.ColorStrengthZColumn;

				if (col != null)
				{
					if (!cd.IsNull(col))
					{
						return (double) cd[col];
					}
				}
					
			}
			return null;
		}
	}

	/// <summary>
	/// The preview is a side effect of the coordinate calculation, so that calculation is forced
	/// first. The result is empty while no coordinates can be built.
	/// </summary>
	public virtual string GetColorPreview()
	{
		CalculateColorCoordinates();
		return colorPreview;
	}

	public virtual string GetColorPreviewStandard()
	{
		return DependentStandard.ColorPreview;
	}

	public virtual double GetBreakdownLevel()
	{
		return DependentStandard.BreakdownLevel;
	}

	/// <summary>
	/// Guid.Empty when the dependent standard has no fulltone.
	/// </summary>
	public virtual Guid GetFulltoneSampleOid()
	{
		if (DependentStandard.Fulltone != null)
		{
			return DependentStandard.Fulltone.OID;
		}
		return Guid.Empty;
	}

	/// <summary>
	/// First access computes all limit attributes. Unknown names return null.
	/// </summary>
	public ILimitAttribute GetAttribute(string attributeName)
	{
		if (LimitAttributes != null && LimitAttributes.ContainsKey(attributeName))
		{
			return LimitAttributes[attributeName];
		}
		return null;
	}

	/// <summary>
	/// Numeric counterpart of GetText with its own order and fallbacks. Contrast here reads the
	/// physical sample's CalculatedContrast, the weight fields return 0 when they cannot be
	/// derived, and anything unmatched returns NaN.
	/// </summary>
	public double GetAttributeValue(string attributeName)
	{
		if (LimitAttributes != null && LimitAttributes.ContainsKey(attributeName))
		{
			return LimitAttributes[attributeName].Value;
		}

		if (attributeName == ATTRIBUTE_OPACITY && SpectrumMeasurement != null)
		{
			return SpectrumMeasurement.Opacity;
		}

		if (attributeName == ATTRIBUTE_INVERSE_OPACITY && SpectrumMeasurement != null)
		{
			return SpectrumMeasurement.InverseOpacity;
		}

		if (ColorCoordinateImpl.HasAttribute(attributeName))
		{
			IColorCoordinateLegacy colorCoordinates = ColorCoordinates;
			if (colorCoordinates != null)
			{
				// With a positive limit angle and a non-empty per-angle list, the first entry is
				// used. Otherwise the default-angle value is returned.
				if (Limit != null && Limit.Angle > 0 &&
					colorCoordinates.GetAttributeAsDouble(attributeName, Limit.Angle).Count > 0)
				{
					return colorCoordinates.GetAttributeAsDouble(attributeName, Limit.Angle)[0];
				}
				return colorCoordinates.GetAttributeAsDouble(attributeName);
			}
		}

		if (resultSequence != null && attributeName == ATTRIBUTE_DELTA_TRANSPARENCY)
		{
			return CalculateDeltaTransparency(resultSequence);
		}

		if (resultSequence != null && attributeName == ATTRIBUTE_CONTRAST)
		{
			return resultSequence.PhysicalSample?.CalculatedContrast ?? double.NaN ;
		}

		if (resultSequence != null && attributeName == ATTRIBUTE_DELTA_CONTRAST)
		{
			return CalculateDeltaContrast();
		}

		if (resultSequence != null && attributeName == ATTRIBUTE_DELTA_TRANSPARENCY_DIN53147)
		{
			return CalculateDeltaTransparency53147();
		}

		if (resultSequence != null && attributeName == ATTRIBUTE_DELTA_OPACITY)
		{
			return CalculateDeltaOpacity(resultSequence);
		}

		// A null delta colour strength falls through the remaining checks and ends as NaN.
		if (resultSequence != null && attributeName == ATTRIBUTE_DELTA_COLOR_STRENGTH)
		{
			double? value = DeltaColorStrength;
			if (value != null)
			{
				return (double) value;
			}
		}

		if (attributeName == AttributeGloss && SpectrumMeasurement != null && SpectrumMeasurement.SpectrumMeasExtension != null)
		{
			return SpectrumMeasurement.SpectrumMeasExtension.Gloss;
		}

		if (attributeName == AttributeBrillianceIndex && SpectrumMeasurement != null && SpectrumMeasurement.SpectrumMeasExtension != null)
		{
			return SpectrumMeasurement.SpectrumMeasExtension.BrillianceIndex;
		}

		if (attributeName == AttributeGraininess && SpectrumMeasurement != null && SpectrumMeasurement.SpectrumMeasExtension != null)
		{
			return SpectrumMeasurement.SpectrumMeasExtension.Graininess;
		}

		if (attributeName == AttributeSparkleGrade15 && SpectrumMeasurement != null && SpectrumMeasurement.SpectrumMeasExtension != null)
		{
			return SpectrumMeasurement.SpectrumMeasExtension.GetSparkleValues(15).Grade;
		}

		if (attributeName == AttributeSparkleGrade45 && SpectrumMeasurement != null && SpectrumMeasurement.SpectrumMeasExtension != null)
		{
			return SpectrumMeasurement.SpectrumMeasExtension.GetSparkleValues(45).Grade;
		}

		if (attributeName == AttributeSparkleGrade75 && SpectrumMeasurement != null && SpectrumMeasurement.SpectrumMeasExtension != null)
		{
			return SpectrumMeasurement.SpectrumMeasExtension.GetSparkleValues(75).Grade;
		}

		if (attributeName == AttributeSparkleArea15 && SpectrumMeasurement != null && SpectrumMeasurement.SpectrumMeasExtension != null)
		{
			return SpectrumMeasurement.SpectrumMeasExtension.GetSparkleValues(15).Area;
		}

		if (attributeName == AttributeSparkleArea45 && SpectrumMeasurement != null && SpectrumMeasurement.SpectrumMeasExtension != null)
		{
			return SpectrumMeasurement.SpectrumMeasExtension.GetSparkleValues(45).Area;
		}

		if (attributeName == AttributeSparkleArea75 && SpectrumMeasurement != null && SpectrumMeasurement.SpectrumMeasExtension != null)
		{
			return SpectrumMeasurement.SpectrumMeasExtension.GetSparkleValues(75).Area;
		}

		if (attributeName == AttributeSparkleInt15 && SpectrumMeasurement != null && SpectrumMeasurement.SpectrumMeasExtension != null)
		{
			return SpectrumMeasurement.SpectrumMeasExtension.GetSparkleValues(15).Integral;
		}

		if (attributeName == AttributeSparkleInt45 && SpectrumMeasurement != null && SpectrumMeasurement.SpectrumMeasExtension != null)
		{
			return SpectrumMeasurement.SpectrumMeasExtension.GetSparkleValues(45).Integral;
		}

		if (attributeName == AttributeSparkleInt75 && SpectrumMeasurement != null && SpectrumMeasurement.SpectrumMeasExtension != null)
		{
			return SpectrumMeasurement.SpectrumMeasExtension.GetSparkleValues(75).Integral;
		}

		if (attributeName == AttributeInstrumentFactor && Limit != null)
		{
			if (Limit.InstrumentFactor != null)
			{
				return Convert.ToDouble((double)Limit.InstrumentFactor);
			}
		}

		if (attributeName == AttributeInstrumentOffset && Limit != null)
		{
			if (Limit.InstrumentOffset != null)
			{
				return Convert.ToDouble((double)Limit.InstrumentOffset);
			}
		}

		if (attributeName == AttributeBrightnessIso2470 && SpectrumMeasurement != null && SpectrumMeasurement.DefaultOverWhiteSpectrum != null && SpectrumMeasurement.DefaultOverWhiteSpectrum.YData != null)
		{
			return ColorCoordinateCalculator.BrightnessIso2470(SpectrumMeasurement.DefaultOverWhiteSpectrum.YData);
		}

		// Uses the same formulas and example as the text branch above. For pigment 10, binder 90
		// and strength 80 the values are 12.857, 70, 2.857 and −20.
		if (attributeName == AttributePigmentWeight)
		{
			if (resultSequence != null && Sample != null &&
				Sample.PigmentWeight != null && Sample.BinderWeight != null)
			{
				if (Strength != null)
				{
					double pw = (double) Sample.PigmentWeight;
					double bw = (double) Sample.BinderWeight;

					double val = (double) Strength/100;
					double p = pw/(pw + bw)/val;

					return p*bw/(1 - p);
				}
				return Sample.PigmentWeight.Value;
			}
			return 0;
		}

		if (attributeName == AttributeBinderWeight)
		{
			if (resultSequence != null && Sample != null && Sample.PigmentWeight != null && Sample.BinderWeight != null)
			{
				if (Strength != null)
				{
					double pw = (double)Sample.PigmentWeight;
					double bw = (double)Sample.BinderWeight;

					double val = (double)Strength / 100;
					double p = pw / (pw + bw) / val;

					return (pw - p * pw) / p;
				}

				return Sample.BinderWeight.Value;
			}
			return 0;
		}

		if (attributeName == AttributePigmentAddition)
		{
			if (Strength != null && Sample != null && Sample.PigmentWeight != null && Sample.BinderWeight != null)
			{
				double pw = (double) Sample.PigmentWeight;
				double bw = (double) Sample.BinderWeight;

				double val = (double) Strength/100;
				double p = pw/(pw + bw)/val;

				return p*bw/(1 - p) - pw;
			}
			return 0;
		}

		if (attributeName == AttributeBinderAddition)
		{
			if (Strength != null && Sample != null && Sample.PigmentWeight != null && Sample.BinderWeight != null)
			{
				double pw = (double)Sample.PigmentWeight;
				double bw = (double)Sample.BinderWeight;

				double val = (double)Strength / 100;
				double p = pw / (pw + bw) / val;

				return (pw - p * pw) / p - bw;
			}
			return 0;
		}

        if (attributeName == AttributeSpotColorToneValue)
        {
            return colorDifferences?.GetColorDifferenceRow(slot)?.SpotColorToneValue ?? double.NaN;
        }

        if (attributeName == AttributeDeltaSpotColorToneValue)
        {
            return colorDifferences?.GetColorDifferenceRow(slot)?.DeltaSpotColorToneValue ?? double.NaN;
        }

        if (attributeName == AttributeSpotColorToneValueIncrease)
        {
            return colorDifferences?.GetColorDifferenceRow(slot)?.SpotColorToneValueIncrease ?? double.NaN;
        }

        // A null Sample skips this branch, so the result is NaN rather than an exception.
        if (attributeName == AttributeToneSpread && Sample != null)
        {
            var pType = Sample.GetPrintType();
            if (pType == ClassicPrintType.Undefined && Sample.Fulltone != null)
            {
                pType = Sample.Fulltone.GetPrintType();
            }

            if (pType != null && pType.IsForToneSpread)
            {
                return colorDifferences?.GetColorDifferenceRow(slot)?.ToneSpread ?? double.NaN;
            }
        }

		if (attributeName == AttributeTemperature && SpectrumMeasurement != null)
		{
			return SpectrumMeasurement.SurfaceTemperature.GetValueInUserFormat();
		}
		return double.NaN;
	}

    #endregion

    #region LocalMethods

    /// <summary>
    /// Returns the sample-side measurements for the slot. For the standard's own row it takes the
    /// dependent standard's, or the master standard's when the dependent has none for the slot.
    /// Otherwise it takes this row's physical sample's measurements, whatever sequence was passed
    /// in.
    /// </summary>
    public IEnumerator<ISpectrumMeas> GetSpectrumMeasEnum(IResultSequence sequence)
    {
	    IEnumerator<ISpectrumMeas> enSpecMeaSam;

	    ISample smpl = PhysicalSample;
	    IResultSequence otherSide = sequence.Swapped;
	    if (otherSide != null)
	    {
		    if (otherSide.Sequence == sequence.Sequence)
		    {
			    IDependentStandard dependantStandard = sequence.DependentStandard;
			    if (!dependantStandard.GetHasSpectrumMeasCollection(slot) && dependantStandard.MasterStandard != null)
			    {
				    enSpecMeaSam = dependantStandard.MasterStandard.SpectrumMeasCollection.GetSpectrumMeasEnum(slot);
			    }
			    else
			    {
				    enSpecMeaSam = dependantStandard.SpectrumMeasCollection.GetSpectrumMeasEnum(slot);
			    }
		    }
		    else
		    {
			    enSpecMeaSam = smpl.SpectrumMeasCollection.GetSpectrumMeasEnum(slot);
		    }
	    }
	    else
	    {
			enSpecMeaSam = smpl.SpectrumMeasCollection.GetSpectrumMeasEnum(slot);
	    }

	    return enSpecMeaSam;
    }

    /// <summary>
    /// Returns the reference side. For the standard's own row the roles are reversed and this row's
    /// physical sample is used. A different swapped sequence supplies its physical sample, and an
    /// unswapped sequence uses the dependent standard.
    /// </summary>
    public IEnumerator<ISpectrumMeas> GetStdSpectrumMeasEnum(IResultSequence sequence)
    {
	    IEnumerator<ISpectrumMeas> enSpecMeaStd;
	    ISample smpl = PhysicalSample;
	    IResultSequence otherSide = sequence.Swapped;
	    if (otherSide != null)
	    {
		    enSpecMeaStd = otherSide.Sequence == sequence.Sequence
			    ? smpl.SpectrumMeasCollection.GetSpectrumMeasEnum(slot)
			    : otherSide.PhysicalSample.SpectrumMeasCollection.GetSpectrumMeasEnum(slot);
	    }
	    else
	    {
		    enSpecMeaStd = sequence.DependentStandard.SpectrumMeasCollection.GetSpectrumMeasEnum(slot);
	    }

	    return enSpecMeaStd;
    }

    /// <summary>
    /// Difference of the Lab vector lengths from the over-black spectra, standard minus sample.
    /// With standard (30, 0, 40) the length is 50, with sample (24, 0, 32) it is 40, so the result
    /// is 10.
    /// </summary>
    public double CalculateDeltaTransparency(IResultSequence resultSeq)
	{
		IEnumerator<ISpectrumMeas> enSpecMeaSam = GetSpectrumMeasEnum(resultSeq);
		IEnumerator<ISpectrumMeas> enSpecMeaStd = GetStdSpectrumMeasEnum(resultSeq);

		double cieLSam, cieaSam, ciebSam;
		GetLab(enSpecMeaSam, out cieLSam, out cieaSam, out ciebSam);


		if (double.IsNaN(cieLSam))
		{
			return double.NaN;
		}

		double cieLStd, cieaStd, ciebStd;
		GetLab(enSpecMeaStd, out cieLStd, out cieaStd, out ciebStd);

		if (double.IsNaN(cieLStd))
		{
			return double.NaN;
		}

		return (Math.Sqrt(cieLStd * cieLStd + cieaStd * cieaStd + ciebStd * ciebStd) -
				Math.Sqrt(cieLSam * cieLSam + cieaSam * cieaSam + ciebSam * ciebSam));
	}

	/// <summary>
	/// This row's stored transparency minus the standard row's. It is NaN when either side has no
	/// colour coordinates.
	/// </summary>
	public double CalculateDeltaTransparency53147()
	{
		if (ColorCoordinates == null
		  || resultSequenceStandardLine.ColorCoordinates == null)
		{
			return double.NaN;
		}

		return ColorCoordinates.ColorCoordinateRow.Transparency - resultSequenceStandardLine.ColorCoordinates.ColorCoordinateRow.Transparency;
	}

	/// <summary>
	/// Compares only the first measurement of each side, sample minus standard. It is NaN when
	/// either enumerator is empty or either opacity is NaN.
	/// </summary>
	public double CalculateDeltaOpacity(IResultSequence resultSeq)
	{
		IEnumerator<ISpectrumMeas> enSpecMeaSam = GetSpectrumMeasEnum(resultSeq);
		IEnumerator<ISpectrumMeas> enSpecMeaStd = GetStdSpectrumMeasEnum(resultSeq);

		if (enSpecMeaSam.MoveNext() && enSpecMeaStd.MoveNext())
		{
			double opacitySam =  enSpecMeaSam.Current.Opacity;
			if (!double.IsNaN(opacitySam))
			{
				double opacityStd = enSpecMeaStd.Current.Opacity;
				if (!double.IsNaN(opacityStd))
				{
					return opacitySam - opacityStd;
				}
			}
		}
		return double.NaN;
	}

    /// <summary>
    /// This row's contrast minus the standard row's. It is NaN when this row has no contrast or the
    /// standard row or its coordinates are absent.
    /// </summary>
    public double CalculateDeltaContrast()
    {
        double retVal = double.NaN;

        if (SpectrumMeasurement?.ColorCoordinate != null)
        {
            double paintValue = SpectrumMeasurement.ColorCoordinate.Contrast;
            if (!double.IsNaN(paintValue))
            {
                if (resultSequenceStandardLine?.SpectrumMeasurement?.ColorCoordinate != null)
                {
                    double standardvalue = resultSequenceStandardLine.SpectrumMeasurement.ColorCoordinate.Contrast;

                    retVal = paintValue - standardvalue;
                }
            }
        }
        return retVal;
    }

	/// <summary>
	/// Forces the limit attribute calculation when no colour differences exist yet. It stays
	/// UNDEFINED without a result sequence or attributes.
	/// </summary>
	public IPassed GetPassed()
	{
		if (colorDifferences == null)
		{
			CalculateLimitAttributes();
		}
		return passed;
	}

	/// <summary>
	/// A row without a result sequence counts as active.
	/// </summary>
	public bool GetActive()
	{
		bool retVal = true;
		if (resultSequence != null)
		{
			retVal = resultSequence.IsActive;
		}
		return retVal;
	}

	/// <summary>
	/// Leaves the previous preview untouched when no colour coordinates exist. Once
	/// colorCoordinates is assigned, the property returns that object without recalculating.
	/// </summary>
	protected void CalculateColorPreview(IColorCoordinateLegacy blackColorCoordinates)
	{
		if (ColorCoordinates != null)
		{
			colorPreview = SpectrumConverterDS.GetColorPreview(ColorCoordinates.ColorCoordinateDS);
			colorPreview += ";";

			if (blackColorCoordinates != null)
			{
				colorPreview += SpectrumConverterDS.GetColorPreview(blackColorCoordinates.ColorCoordinateDS);
			}
		}
	}

	/// <summary>
	/// The job blob holds a ";"-separated list of integers. For the first measurement, each
	/// over-white spectrum becomes one line with the values at those integers, each followed by a
	/// tab. "400;500;" gives two values per line, with the empty trailing part skipped. int.Parse
	/// throws on non-integer entries.
	/// </summary>
	protected string GetSpectrumData(IEnumerator<ISpectrumMeas> enSpectrumMeas, string precision)
	{
		string s = "";

		if (job != null && job.BlobQCJobDS.Blob.Count > 0)
		{
			s = job.BlobQCJobDS.Blob[0].IsSpectrumDataNull()
				? ""
				: job.BlobQCJobDS.Blob[0].SpectrumData;
		}

		StringBuilder stringBuilder = new StringBuilder();
		if (enSpectrumMeas.MoveNext())
		{
			bool firstLine = true;
			foreach (ISpectrumLegacy spectrum in enSpectrumMeas.Current.OverWhiteSpectrum.Spectrum)
			{
				if (firstLine)
				{
					firstLine = false;
				}
				else
				{
					stringBuilder.Append(Environment.NewLine);
				}

				foreach (string s1 in s.Split(';'))
				{
					if (!string.IsNullOrEmpty(s1))
					{
				 		stringBuilder.Append(spectrum.GetValue(int.Parse(s1), precision)).Append("\t");
					}
				}
			}
		}

		return stringBuilder.ToString();
	}

	/// <summary>
	/// Builds coordinates from the first over-black spectrum and returns null when there is none.
	/// As a side effect, when a substrate over-white spectrum is given, it stores the transparency
	/// on this row's coordinates.
	/// </summary>
	private IColorCoordinateLegacy CalculateBlackCoordinatesAndOthers(ISpectrumMeas spectrumMeas,
		ISpectrumLegacy whiteSpectrum, ISpectrumLegacy substrateOverWhite)
	{
		IColorCoordinateLegacy retVal = null;
		IEnumerator<ISpectrumLegacy> enSpectrumBlack = spectrumMeas.OverBlackSpectrum.SpectrumEnum;
		if (enSpectrumBlack.MoveNext())
		{
			ISpectrumLegacy blackSpectrum = enSpectrumBlack.Current;
			double[] blackwhiteBaseSpectrum = blackSpectrum.WhiteBaseSpectrum;
			double[] blackYData = blackSpectrum.YData;

			// The white base is resampled to the Y data length, so a 31-point base against
			// 16-point data becomes 16 points.
			if (blackwhiteBaseSpectrum.Length != blackYData.Length)
			{
				blackwhiteBaseSpectrum = SpectrumHelper.ConvertSpectrumFormat(blackwhiteBaseSpectrum,
				  blackYData.Length);
			}

			ICoordCalcCondition conditon = limit == null ? CoordCalcConditionImpl.DEFAULT_COORD_CALC_COND : limit.CoordCalcCondition;

			retVal = new ColorCoordinateImpl(blackYData,
			  new SpectrumDescriptorImpl(blackSpectrum), conditon,
			  blackwhiteBaseSpectrum, ColorDepthLevel.DEFAULT,
			  blackSpectrum.SpectrumConditions?.GetBandpassCorrected() ?? BandpassCorrectedState.Unknown);

			if (ColorCoordinates != null && substrateOverWhite != null)
			{
				ColorCoordinates.CalculateTransparency(whiteSpectrum, blackSpectrum,
				  substrateOverWhite, conditon);
			}
		}

		return retVal;
	}

	/// <summary>
	/// Returns early without a default over-white spectrum, leaving the coordinates null and the
	/// preview unchanged.
	/// </summary>
	private void CalculateColorCoordinates(ISpectrumMeas spectrumMeas, ISubstrate substrate)
	{
		ISpectrumLegacy whiteSpectrum = spectrumMeas.DefaultOverWhiteSpectrum;
		if (whiteSpectrum == null)
		{
			return;
		}

		double[] whiteBase = whiteSpectrum.WhiteBaseSpectrum;
		double[] yData;
        var targetColorDepth = ColorDepthLevel.AUTO;

		// Reading ColorDifferences runs CalculateLimitAttributes first. When colour differences
		// exist, the sample spectrum they hold is used together with the actual colour depth.
		// Otherwise the raw Y data is used with AUTO depth.
		if (ColorDifferences == null)
		{
			yData = whiteSpectrum.YData;
		}
		else
		{
			yData = ColorDifferences.GetSampleSpectrum(slot);
			targetColorDepth = ActualColorDepthStandard;
		}

		
		if (yData != null)
		{
			if (whiteBase.Length != yData.Length)
			{
				whiteBase = SpectrumHelper.ConvertSpectrumFormat(whiteBase, yData.Length);
			}

			colorCoordinates = new ColorCoordinateImpl(yData, new SpectrumDescriptorImpl(whiteSpectrum),
				limit == null ? CoordCalcConditionImpl.DEFAULT_COORD_CALC_COND : limit.CoordCalcCondition,
				whiteBase, targetColorDepth,
				whiteSpectrum.SpectrumConditions?.GetBandpassCorrected() ?? BandpassCorrectedState.Unknown);
		}

		int[] sequences = null;
		if (spectrumMeas.Geometry.IsMultiAngle)
		{
			// Multi-angle sequences follow the slot's geometry, or the measurement's own geometry
			// when there is no slot or it is a wildcard.
			sequences = slot == null || slot.GeometryType == GeometryType.Wildcard
				? spectrumMeas.Geometry.GetCompatibleSequences(spectrumMeas.Geometry)
				: spectrumMeas.Geometry.GetCompatibleSequences(slot.GeometryType);

			// When the compatible sequences do not cover every angle, only the default sequence is
			// used. A 5-angle measurement with 3 compatible sequences therefore gets just the
			// default one.
			if (sequences == null || sequences.Length != spectrumMeas.Geometry.NumberOfAngles)
			{
				sequences = new[] {spectrumMeas.Geometry.DefaultSequence};
			}

			colorCoordinates.SetMultiAngleSpectrum(spectrumMeas.OverWhiteSpectrum, sequences,
				spectrumMeas.Geometry.DefaultSequence);
		}

		IColorCoordinateLegacy blackColorCoordinates = null;
		if (spectrumMeas.HasOverBlackSpectrum)
		{
			ISpectrumLegacy substrateWhiteSpectrum = null;
			// The substrate's first compatible measurement supplies the over-white spectrum used
			// for transparency. Without a substrate or such a measurement, no transparency is
			// stored.
			IEnumerator<ISpectrumMeas> enSubstrateSpectrum = substrate?.GetCompatibleSpectrumMeasEnum(slot);

			if (enSubstrateSpectrum != null && enSubstrateSpectrum.MoveNext())
			{
				substrateWhiteSpectrum = enSubstrateSpectrum.Current.DefaultOverWhiteSpectrum;
			}

			blackColorCoordinates = CalculateBlackCoordinatesAndOthers(spectrumMeas, whiteSpectrum,
				substrateWhiteSpectrum);

			if (sequences != null)
			{
				blackColorCoordinates.SetMultiAngleSpectrum(spectrumMeas.OverBlackSpectrum, sequences,
					spectrumMeas.Geometry.DefaultSequence);
			}
		}

		// The preview is rebuilt from the new coordinates and the over-black coordinates, if any.
		CalculateColorPreview(blackColorCoordinates);
	}

	/// <summary>
	/// Runs only while nothing is cached. It returns null without a physical sample, even for the
	/// standard's own row, which takes its measurement from the dependent standard. The substrate
	/// comes from the physical sample, or else from the dependent standard.
	/// </summary>
	private ColorCoordinateImpl CalculateColorCoordinates()
    {
        if (colorCoordinates == null)
        {
	        ISpectrumMeas spectrumMeasurement = null;
	        var smpl = PhysicalSample;
	        if (smpl == null)
	        {
		        return null;
	        }

	        IResultSequence otherSide = resultSequence?.Swapped;

            if (otherSide != null && otherSide.Sequence == resultSequence.Sequence)
            {
						IEnumerator<ISpectrumMeas> enSpecMeas = resultSequence.DependentStandard.GetCompatibleSpectrumMeasEnum(slot);
						if (enSpecMeas.MoveNext())
						{
							spectrumMeasurement = enSpecMeas.Current;
						}
            }
            else
            {
	            IEnumerator<ISpectrumMeas> enSpecMeas = smpl.GetCompatibleSpectrumMeasEnum(slot);
	            if (enSpecMeas.MoveNext())
	            {
		            spectrumMeasurement = enSpecMeas.Current;
	            }
            }

            if (spectrumMeasurement != null)
            {
	            ISubstrate substrate = smpl.Substrate ?? ResultSequence.DependentStandard.Substrate;

	            CalculateColorCoordinates(spectrumMeasurement, substrate);
            }
        }
        return colorCoordinates;
    }

	/// <summary>
	/// Before evaluation it writes into the shared limit object: the job's defined wavelength, auto
	/// limits when the limit's standard differs from this row's dependent standard, and the job's
	/// target colour depth. Other rows using the same limit see these values.
	/// </summary>
	private void CalculateLimitAttributes()
	{
		if (resultSequence != null)
		{
			limitAttributes = new Dictionary<string, ILimitAttribute>();

            if (job != null && limit != null)
            {
                BlobQCJobDS jobDS = job.BlobQCJobDS;
                if (jobDS != null && jobDS.Blob.Count > 0 && !jobDS.Blob[0].IsDefinedWavelengthNull())
                {
                    limit.DefinedWavelength = jobDS.Blob[0].DefinedWavelength;
                }

                if (limit.IsAutoLimit && resultSequence.DependentStandard != null && limit.Standard.OID != resultSequence.DependentStandard.OID)
                {
                    limit.UpdateAllAutoLimits(resultSequence.DependentStandard);
                }

                limit.TargetColorDepth = job.GetTargetColorDepth();
			}

            passed = Domain.Constants.Passed.UNDEFINED;
			// Angle index 0 is requested, and colorDifferences is replaced by the out value even
			// when that value is null.
			ILimitAttribute[] attributes = resultSequence.GetLimitAttributes(out colorDifferences, limit, slot, 0, qcDisplayData);

			if (colorDifferences != null)
			{
				ActualColorDepthStandard = colorDifferences.GetActualTargetColorDepth(slot, 0);
			}


			if (attributes != null)
			{
				foreach (ILimitAttribute attribute in attributes)
				{
					// Attributes with the same LimitName overwrite each other in the dictionary,
					// but every one of them still affects passed.
					limitAttributes[attribute.LimitName] = attribute;
					passed = Domain.Constants.Passed.Max(passed, attribute.Passed);
				}
			}
		}
        
	}

	/// <summary>
	/// All three outputs are NaN unless the first measurement yields over-black coordinates. The
	/// enumerator is advanced one step, so the caller's enumerator is consumed.
	/// </summary>
	private void GetLab(IEnumerator<ISpectrumMeas> enSpectrumMeas, out double cieL, out double ciea, out double cieb)
	{
		cieL = double.NaN;
		ciea = double.NaN;
		cieb = double.NaN;
		if (enSpectrumMeas.MoveNext())
		{
			// Lab is taken from the over-black spectrum of the first measurement of the
			// enumerator that is passed; without a substrate no transparency is stored.
			IColorCoordinateLegacy blackCoordinates = CalculateBlackCoordinatesAndOthers(enSpectrumMeas.Current, null, null);
			if (blackCoordinates != null)
			{
				cieL = blackCoordinates.L;
				cieb = blackCoordinates.b;
				ciea = blackCoordinates.a;
			}
		}
	}

	#endregion
}
