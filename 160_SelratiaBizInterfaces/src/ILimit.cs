using Selratia.Framework.Collections;
using Selratia.Specify.Infrastructure.Persistence.Entities.Enums;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Biz.Datasets;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.SampleAggregate;

namespace Selratia.Biz.Interfaces
{
	/// <summary>
	/// field used to buld a limit from the standard which the limits are attached to 
	/// </summary>
	public interface ILimit : IBO
	{

        /// <summary>
        /// The dataset row that stores this limit's values. The properties below read from and
        /// write to it.
        /// </summary>
        SampleDS.Sample_LimitsRow Sample_LimitsRow { get; }
		IIlluminantObserver IlluminantObserver { get; set; }
		ICoordCalcCondition CoordCalcCondition { get; set; }
		/// <summary>
		/// The verdict for one color difference, checked against every limit attribute.
		/// </summary>
		IPassed GetPassed(IColorDifferenceLegacy diff, ISlot slot);
		ILimitAttribute[] GetLimitAttributes(IColorDifferenceLegacy diff, ISlot slot);
		DELTA_TYPE DeltaType { get; set; }
		Selratia.Domain.Constants.SpectrumAdjustmentMode SpectrumAdjustmentModeAttribute { get; set; }
		/// <summary>
		/// The share of the outer limit at which the borderline band begins. For example, 80 with
		/// an outer limit of 1.0 puts the inner limit at 0.8.
		/// </summary>
		double BorderlinePercent { get; set; }
		/// <summary>
		/// Recomputes the inner limits from the outer limits and BorderlinePercent. Explicit inner
		/// limits set by hand are overwritten.
		/// </summary>
		void AdjustInnerLimitsToBorderlinePercent();
		int Sequence { get; set; }
		string DefaultLimit { get; set; }
		/// <summary>
		/// Controls the order in which limit attributes are evaluated and shown.
		/// </summary>
		string LimitsOrder { get; set; }
		string Name { get; set; }
		string DisplayName { get; }
		Selratia.Domain.Constants.ColorDepthLevel TargetColorDepth { get; set; }
		string MetamerismLight1 { get; set; }
		string MetamerismLight2 { get; set; }
		IStandard Standard { get; }
		/// <summary>
		/// limitGroupName gives the name under which the copy is filed.
		/// </summary>
		void CopyFrom(ILimit other, string limitGroupName);
		void Remove(IAttributeGroup attributeGroup);
        bool IsJobLimit { get; }

		/// <summary>
		/// Erhält oder setzt die definierte Wellenlänge.  
		/// </summary>
		int DefinedWavelength { get; set; }
        /// <summary>
        /// Returns whether any auto limit was changed by the sample.
        /// </summary>
        bool UpdateAllAutoLimits(ISample s);
        /// <summary>
		/// Überprüft, ob es sich bei dem Limit handelt.
		/// </summary>
		bool IsAutoLimit { get; }

        #region DIN 6175-1 Chroma Limits

        /// <summary>
        /// The flag indicates wether the limit is calculated with DIN 6175-1:2012-08 (true) or DIN 6175-1:2001 or DIN 6175-2:2001 (false).
        /// </summary>
        bool IsDIN6175_1 { get; set; } 

        #endregion

       

        #region Gloss Limits (actually INDEPENDENT of the 6175-1/-2 chroma limits)

        /// <summary>
        /// Gets or sets the gloss Subtraction Std.
        /// </summary>
        /// <value>The gloss Subtraction Std.</value>
        double GlossSubtractionStd { get; set; }

        /// <summary>
        /// Turns GlossSubtractionStd on or off. The value is ignored while this flag is false.
        /// </summary>
        bool SubtractGlossStd { get; set; }


        /// <summary>
        /// Gets or sets the gloss Subtraction Sample.
        /// </summary>
        /// <value>The gloss Subtraction Sample.</value> 
        double GlossSubtractionSample { get; set; }

        /// <summary>
        /// Turns GlossSubtractionSample on or off in the same way.
        /// </summary>
        bool SubtractGlossSample { get; set; }
        #endregion



        // colorant subtraction factors
        double? InstrumentFactor { get; set; }
        /// <summary>
        /// Used together with InstrumentFactor. A null value means no adjustment.
        /// </summary>
        double? InstrumentOffset { get; set; }
        /// <summary>
        /// Returns the sample spectrum after the configured adjustment mode, gloss subtraction and
        /// instrument correction have been applied.
        /// </summary>
        double[] AdjustSpectrum(IStandard standard, ISample sample, bool glossIncluded, ISpectrumLegacy standardSpectrum, double[] sampleSpectrum, double[] whiteBase, ColorimetrySampleType sampleType);


        KeyValuePairs KeyValuePairs { get; }
		/// <summary>
		/// Compares limit settings, not identity.
		/// </summary>
		bool EqualLimit(ILimit limit2);
		/// <summary>
		/// Sets a single overall CIELAB ΔE limit.
		/// </summary>
		void SetDeltaECieLab(double limit);

        #region explicit inner limit handling

        /// <summary>
        /// Gets or sets a value indicating whether this instance should use the explicit specified inner limits.
        /// </summary>
        /// <value><c>true</c> if this instance should use explicitly specified inner limits; otherwise, <c>false</c>.</value>
        bool UseExplicitInnerLimits { get; set; } 
        #endregion


		/// <summary>
		/// Default/Job limits: 0 (by default)
		/// Limit groups: 1 under 0, 2 under 1, a.s.o
		/// </summary>
		int Angle { get; set; }

		/// <summary>
		/// Display controls whether the limit is shown. Active controls whether it takes part in
		/// rating.
		/// </summary>
		bool Display { get; set; }

		bool Active { get; set; }

        // serialized blob
        string LimitBlob { get; set; }

        /// <summary>
        /// Get limit blob in object format
        /// </summary>
        /// <returns></returns>
        LimitBlob GetLimitBlob();
        
        /// <summary>
        /// Set limit blob object to blob string format
        /// </summary>
        /// <param name="limitBlobObject">The limit blob object.</param>
        void SetLimitBlob(LimitBlob limitBlobObject);


        /// <summary>
        /// Gets the read only evaluation condition with BorderlinePercent
        /// </summary>
        /// <returns></returns>
        IReadOnlyEvaluationCondition GetReadOnlyEvaluationCondition();
    }
}
