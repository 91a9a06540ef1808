/*
 * Adds per-spectrum gloss-subtraction settings to an illuminant/observer pair: a flag and an
 * amount for standard samples and another pair for other samples. GetSubtractGloss and
 * GetGlossSubtraction choose between the two pairs by sample type. The static
 * DEFAULT_COORD_CALC_COND follows ColorimetryGlobals: the static constructor subscribes to its
 * change event and builds a new instance whenever OBSERVER or ILLUMINANT changes, while
 * D65_10_COORD_CALC_COND stays fixed. Ordering, equality and hashing all cover the illuminant, the
 * observer and the four gloss fields.
 */
using System;
using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;
using Selratia.Domain.Computation;
using Selratia.Domain.Constants;

namespace Selratia.Colorimetry
{
	public class CoordCalcConditionImpl : IlluminantObserverImpl, ICoordCalcCondition
	{
		/// <summary>
		/// Not readonly because the change handler replaces it with a new object; a reference taken
		/// earlier keeps the old illuminant and observer.
		/// </summary>
		public static ICoordCalcCondition DEFAULT_COORD_CALC_COND;
		public static readonly ICoordCalcCondition D65_10_COORD_CALC_COND;

		/// <summary>
		/// Runs once, on first use of the type, so the subscription to ColorimetryGlobals exists
		/// from then on.
		/// </summary>
		static CoordCalcConditionImpl()
		{
			DEFAULT_COORD_CALC_COND = new CoordCalcConditionImpl((int) ColorimetryGlobals.OBSERVER, ColorimetryGlobals.ILLUMINANT);
			D65_10_COORD_CALC_COND = new CoordCalcConditionImpl(10, StdIlluminant.D65.Illuminant);
			ColorimetryGlobals.OnValueChanged += Global_OnValueChanged;
		}

		static void Global_OnValueChanged(ColorimetryGlobals.ValueChangedEvent ev)
		{
			// Changes to any other global setting leave the default condition as it is.
			if (ev.Name == nameof(ColorimetryGlobals.OBSERVER) || ev.Name == nameof(ColorimetryGlobals.ILLUMINANT))
			{
				DEFAULT_COORD_CALC_COND = new CoordCalcConditionImpl((int) ColorimetryGlobals.OBSERVER, ColorimetryGlobals.ILLUMINANT);
			}
		}

		/// <summary>
		/// Copies the illuminant, the observer and all four gloss settings from any
		/// ICoordCalcCondition implementation.
		/// </summary>
		public CoordCalcConditionImpl(ICoordCalcCondition otherCoordCalcCondition) : base(otherCoordCalcCondition.Illuminant, otherCoordCalcCondition.Observer)
		{
			subtractGlossStd = otherCoordCalcCondition.SubtractGlossStd;
			glossSubtractionStd = otherCoordCalcCondition.GlossSubtractionStd;
			subtractGlossSample = otherCoordCalcCondition.SubtractGlossSample;
			glossSubtractionSample = otherCoordCalcCondition.GlossSubtractionSample;
		}

		public CoordCalcConditionImpl(OBSERVER observer, string illuminant) : this((int) observer, illuminant)
		{
		}

		/// <summary>
		/// Gloss subtraction starts switched off for both standards and samples, with an amount of
		/// 4 kept ready for when it is switched on.
		/// </summary>
		public CoordCalcConditionImpl(int observer, string illuminant) : base(illuminant, observer)
		{
			subtractGlossStd = false;
			glossSubtractionStd = 4;
			subtractGlossSample = false;
			glossSubtractionSample = 4;
		}

		public CoordCalcConditionImpl(int observer, string illuminant, bool subtractGlossStd, double glossSubtractionStd, bool subtractGlossSample, double glossSubtractionSample) : base(illuminant, observer)
		{
			this.glossSubtractionStd = glossSubtractionStd;
			this.subtractGlossStd = subtractGlossStd;
			this.glossSubtractionSample = glossSubtractionSample;
			this.subtractGlossSample = subtractGlossSample;
		}

		/// <summary>
		/// Takes the illuminant and observer from the limit's IlluminantObserver and the gloss
		/// settings from the limit itself.
		/// </summary>
		public CoordCalcConditionImpl(ILimit limit) : base(limit.IlluminantObserver.Illuminant, limit.IlluminantObserver.Observer)
		{
			subtractGlossStd = limit.SubtractGlossStd;
			glossSubtractionStd = limit.GlossSubtractionStd;
			subtractGlossSample = limit.SubtractGlossSample;
			glossSubtractionSample = limit.GlossSubtractionSample;
		}

		public CoordCalcConditionImpl(IIlluminantObserver illuminantObserver) : base(illuminantObserver.Illuminant, illuminantObserver.Observer)
		{
			glossSubtractionStd = 4;
			subtractGlossStd = false;
			glossSubtractionSample = 4;
			subtractGlossSample = false;
		}

		/// <summary>
		/// The base constructor reads the illuminant and observer from the dataset's first
		/// Illuminant row; gloss defaults match the plain constructor.
		/// </summary>
		public CoordCalcConditionImpl(IlluminantDS illuminantDs) : base(illuminantDs)
		{
			glossSubtractionStd = 4;
			subtractGlossStd = false;
			glossSubtractionSample = 4;
			subtractGlossSample = false;
		}

		public CoordCalcConditionImpl(int observer, StdIlluminant illuminant) : this(observer, illuminant.Illuminant)
		{
		}

		/// <summary>
		/// Orders by ordinal illuminant name, then observer, then SubtractGlossStd (false before
		/// true), the standard amount, SubtractGlossSample and the sample amount. Amounts are
		/// compared exactly here, unlike the tolerance in Equals. Null or any other type throws
		/// ArgumentException.
		/// </summary>
		public override int CompareTo(object obj)
		{
			var other = obj as CoordCalcConditionImpl;
			if (other == null)
			{
				throw new ArgumentException("The object to compare to must be a CoordCalcConditionImpl.");
			}
			
			int i = string.Compare(Illuminant, other.Illuminant, StringComparison.Ordinal);
			if (i == 0)
			{
				i = Observer - other.Observer;
				if (i == 0)
				{
					i = subtractGlossStd.CompareTo(other.subtractGlossStd);
					if (i == 0)
					{
						i = glossSubtractionStd.CompareTo(other.glossSubtractionStd);
						if (i == 0)
						{
							i = subtractGlossSample.CompareTo(other.subtractGlossSample);
							if (i == 0)
							{
								i = glossSubtractionSample.CompareTo(other.glossSubtractionSample);
							}
						}
					}
				}
			}
			return i;
		}

		/// <summary>
		/// Returns false for a null or foreign object. Gloss amounts count as equal within
		/// 1e-9.
		/// </summary>
		public override bool Equals(object obj)
		{
			var other = obj as CoordCalcConditionImpl;
			if (other == null)
			{
				return false;
			}
			return Observer == other.Observer && Illuminant == other.Illuminant &&
			       subtractGlossStd == other.subtractGlossStd && Math.Abs(glossSubtractionStd - other.glossSubtractionStd) < 0.000000001 &&
			       subtractGlossSample == other.subtractGlossSample && Math.Abs(glossSubtractionSample - other.glossSubtractionSample) < 0.000000001;
		}

		/// <summary>
		/// Adds the hash codes of all six fields.
		/// </summary>
		public override int GetHashCode()
		{
			return Observer.GetHashCode() + Illuminant.GetHashCode() + glossSubtractionStd.GetHashCode() + subtractGlossStd.GetHashCode() + glossSubtractionSample.GetHashCode() + subtractGlossSample.GetHashCode();
		}

		private bool subtractGlossStd;
		private double glossSubtractionStd;
		private bool subtractGlossSample;
		private double glossSubtractionSample;

		public bool SubtractGlossStd
		{
			get { return subtractGlossStd; }
			set { subtractGlossStd = value; }
		}

		public double GlossSubtractionStd
		{
			get { return glossSubtractionStd; }
			set { glossSubtractionStd = value; }
		}

		public bool SubtractGlossSample
		{
			get { return subtractGlossSample; }
			set { subtractGlossSample = value; }
		}

		public double GlossSubtractionSample
		{
			get { return glossSubtractionSample; }
			set { glossSubtractionSample = value; }
		}

		/// <summary>
		/// Standard sample types read the standard flag; every other type reads the sample flag.
		/// </summary>
		public bool GetSubtractGloss(SAMPLE_TYPE sampleType)
		{
			return (IsStandard(sampleType) ? subtractGlossStd : subtractGlossSample);
		}

		public double GetGlossSubtraction(SAMPLE_TYPE sampleType)
		{
			return (IsStandard(sampleType) ? glossSubtractionStd : glossSubtractionSample);
		}

		/// <summary>
		/// These five values count as standards; all other SAMPLE_TYPE values use the sample
		/// settings.
		/// </summary>
		private static bool IsStandard(SAMPLE_TYPE sampleType)
		{
			return (sampleType == SAMPLE_TYPE.STD_CALIBRATE || sampleType == SAMPLE_TYPE.STD_TARGET || sampleType == SAMPLE_TYPE.STD_CORRECT_ON || sampleType == SAMPLE_TYPE.STD_CORRECT_OFF || sampleType == SAMPLE_TYPE.STD_VERIFY);
		}

		/// <summary>
		/// Appends each nonzero gloss amount formatted with "##0.##", for example 4 shows as "4"
		/// and 2.5 as "2.5"; zero amounts are left out.
		/// </summary>
		public override string ToString()
		{
			return base.ToString() + ", " + (glossSubtractionStd == 0 ? "" : ", " + glossSubtractionStd.ToString("##0.##")) + (glossSubtractionSample == 0 ? "" : ", " + glossSubtractionSample.ToString("##0.##"));
		}

		/// <summary>
		/// Same form as the base ToString without gloss amounts, for example illuminant "D65" with
		/// observer 10 gives "D65/10°".
		/// </summary>
		public string DisplayString => Illuminant + "/" + Observer + "°";
	}
}
