using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.ColorQualityAggregate.Enums;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Produce.Cq.Entities.Spectrum;
using Selratia.Spectrometer.Abstractions.Constants;
using System.Collections.Generic;

namespace Selratia.Biz.Factories.ColorQualityAggregate;

public class JobConditionFactory : EntityFactoryBase<JobCondition>, IJobConditionFactory
{
	/// <summary>
	/// Copies every JobLimit before it is attached, so a new condition never shares a limit
	/// instance with its source.
	/// </summary>
	private readonly IJobLimitFactory jobLimitFactory;

	/// <summary>
	/// Made here and not injected; it writes the condition fields that the core overload does not
	/// set itself.
	/// </summary>
	private readonly ConditionFactory conditionFactory = new ConditionFactory();

	public JobConditionFactory(IJobLimitFactory jobLimitFactory)
	{
		this.jobLimitFactory = jobLimitFactory;
	}

	public JobCondition CreateWildcard(StdIlluminant stdIlluminant, StdObserver stdObserver, IList<JobLimit> jobLimits)
	{
		// Passes null for every optional setting, so instrument type and spectrum format fall back
		// to Wildcard in the core overload.
		return Create(stdIlluminant, stdObserver, SpecularGeometryType.Wildcard, "*", null, null, null, null, null, null, null, null, null, null, null, null, null, jobLimits, null, null);
	}

	public JobCondition Create(JobCondition jobCondition)
	{
		NullCheck(jobCondition, "jobCondition");
		// Copies of the source limits are collected here and passed on, so the new condition does
		// not reuse the source's limit objects.
		IList<JobLimit> list = new List<JobLimit>();
		foreach (JobLimit jobLimit in jobCondition.GetJobLimits())
		{
			list.Add(jobLimitFactory.Create(jobLimit));
		}
		// An empty name is passed as "" so that the core overload's name null check does not throw
		// when the source has no name.
		return Create(jobCondition.StdIlluminant, jobCondition.StdObserver, jobCondition.GeometryType, jobCondition.SpecularType, jobCondition.IsNameEmpty ? "" : jobCondition.Name, jobCondition.AngleSequence, jobCondition.ApplySaunderson, jobCondition.SubtractGlossStd, jobCondition.GlossSubtractionStd, jobCondition.SubtractGlossSample, jobCondition.GlossSubtractionSample, jobCondition.InstrumentFactor, jobCondition.InstrumentOffset, jobCondition.InstrumentType, jobCondition.InstrumentSerialNumber, jobCondition.SpectrumAdjustmentMode, jobCondition.SpectrumFormat, jobCondition.ColorQualityFilterType, list, jobCondition.Aperture, jobCondition.Sequence);
	}

	public JobCondition Create(StdIlluminant stdIlluminant, StdObserver stdObserver, SpecularGeometryType specularGeometryType, string name, int? angleSequence, bool? applySaunderson, bool? subtractGlossStd, double? glossSubtractionStd, bool? subtractGlossSample, double? glossSubtractionSample, double? instrumentFactor, double? instrumentOffset, InstrumentType instrumentType, string instrumentSerialNumber, SpectrumAdjustmentMode spectrumAdjustmentMode, ColorQualitySpectrumFormat spectrumFormat, ColorQualityFilterType filterType, IList<JobLimit> jobLimits, string aperture, int? sequence)
	{
		// The combined value must be non-null, because it is split here into separate geometry and
		// specular types.
		NullCheck(specularGeometryType, "specularGeometryType");
		return Create(stdIlluminant, stdObserver, specularGeometryType.GetGeometryType(), specularGeometryType.GetSpecularType(), name, angleSequence, applySaunderson, subtractGlossStd, glossSubtractionStd, subtractGlossSample, glossSubtractionSample, instrumentFactor, instrumentOffset, instrumentType, instrumentSerialNumber, spectrumAdjustmentMode, spectrumFormat, filterType, jobLimits, aperture, sequence);
	}

	public JobCondition Create(StdIlluminant stdIlluminant, StdObserver stdObserver, GeometryType geometryType, SpecularType specularType, string name, int? angleSequence, bool? applySaunderson, bool? subtractGlossStd, double? glossSubtractionStd, bool? subtractGlossSample, double? glossSubtractionSample, double? instrumentFactor, double? instrumentOffset, InstrumentType instrumentType, string instrumentSerialNumber, SpectrumAdjustmentMode spectrumAdjustmentMode, ColorQualitySpectrumFormat spectrumFormat, ColorQualityFilterType filterType, IList<JobLimit> jobLimits, string aperture, int? sequence)
	{
		NullCheck(stdIlluminant, "stdIlluminant");
		NullCheck(stdObserver, "stdObserver");
		NullCheck(geometryType, "geometryType");
		NullCheck(specularType, "specularType");
		// The name is required, while the nullable settings after it may stay null.
		NullCheck(name, "name");
		// A missing instrument type becomes Wildcard rather than staying null.
		if (instrumentType == null)
		{
			instrumentType = InstrumentType.Wildcard;
		}
		if (instrumentSerialNumber == null)
		{
			instrumentSerialNumber = null;
		}
		// A missing spectrum format becomes Wildcard. The spectrometer overload passes null here
		// when TryGetSpectrumFormat finds no format.
		if (spectrumFormat == null)
		{
			spectrumFormat = ColorQualitySpectrumFormat.Wildcard;
		}
		// The entity comes from the base factory's parameterless Create; only the name is set
		// before the shared condition values are applied.
		JobCondition jobCondition = Create();
		jobCondition.Name = name;
		conditionFactory.SetConditionValues(jobCondition, stdIlluminant, stdObserver, geometryType, specularType, angleSequence, applySaunderson, subtractGlossStd, glossSubtractionStd, subtractGlossSample, glossSubtractionSample, instrumentFactor, instrumentOffset, instrumentType, instrumentSerialNumber, spectrumAdjustmentMode, spectrumFormat, filterType, aperture);
		// This check runs after SetConditionValues, so it sees the stored filter type, and an
		// Undefined filter is stored as Wildcard.
		if (jobCondition.ColorQualityFilterType == ColorQualityFilterType.Undefined)
		{
			jobCondition.ColorQualityFilterType = ColorQualityFilterType.Wildcard;
		}
		// A null limit list adds no limits, as the spectrometer overload relies on; an empty list
		// has the same effect.
		if (jobLimits != null)
		{
			foreach (JobLimit jobLimit in jobLimits)
			{
				JobLimit jobLimit2 = jobLimitFactory.Create(jobLimit);
				jobCondition.AddJobLimit(jobLimit2);
			}
		}
		// The sequence is set last, after the limits have been attached.
		jobCondition.Sequence=sequence; 
		return jobCondition;
	}

	public JobCondition Create(CQSpectrumCondition spectrumCondition, StdIlluminant stdIlluminant, StdObserver stdObserver, string conditionName, int? angleSequence, bool? applySaunderson, bool? subtractGlossStd, double? glossSubtractionStd, bool? subtractGlossSample, double? glossSubtractionSample, double? instrumentFactor, double? instrumentOffset, SpectrumAdjustmentMode spectrumAdjustmentMode, int? sequence)
	{
		Selratia.Framework.Architecture.Check.ArgumentNullCheck(spectrumCondition, "spectrumCondition", "Create");
		// The condition's combined filter type is mapped into the color-quality filter enum before
		// the core overload is called.
		ColorQualityFilterType filterType = spectrumCondition.GetFilterTypeCombined().ToColorQualityFilterType();
		// The instrument type id is resolved through FromIdOrDefault. Null is passed for job
		// limits, so the condition starts with none.
		return Create(stdIlluminant, stdObserver, spectrumCondition.GeometryType, spectrumCondition.SpecularType, conditionName, angleSequence, applySaunderson, subtractGlossStd, glossSubtractionStd, subtractGlossSample, glossSubtractionSample, instrumentFactor, instrumentOffset, InstrumentType.FromIdOrDefault(spectrumCondition.InstrumentType), spectrumCondition.InstrumentSerialNumber, spectrumAdjustmentMode, spectrumCondition.TryGetSpectrumFormat()?.ToColorQualitySpectrumFormat(), filterType, null, spectrumCondition.Aperture, sequence);
	}

	public JobCondition Create(IFactsCondition factsCondition, IEvaluationCondition evaluationCondition, string name, int? sequence)
	{
		Selratia.Framework.Architecture.Check.ArgumentNullCheck(factsCondition, "factsCondition", "Create");
		Selratia.Framework.Architecture.Check.ArgumentNullCheck(evaluationCondition, "evaluationCondition", "Create");
		// Geometry, instrument data, filter type and aperture come from the facts condition, and
		// all other settings come from the evaluation condition. It starts with an empty limit
		// list.
		return Create(evaluationCondition.StdIlluminant(), evaluationCondition.StdObserver(), factsCondition.GeometryType(), evaluationCondition.GetSpecularType(), name, evaluationCondition.AngleSequence, evaluationCondition.ApplySaunderson, evaluationCondition.SubtractGlossStd, evaluationCondition.GlossSubtractionStd, evaluationCondition.SubtractGlossSample, evaluationCondition.GlossSubtractionSample, evaluationCondition.InstrumentFactor, evaluationCondition.InstrumentOffset, factsCondition.InstrumentType(), factsCondition.InstrumentSerialNumber, evaluationCondition.GetSpectrumAdjustmentMode(), evaluationCondition.SpectrumFormat(), factsCondition.ColorQualityFilterType, new List<JobLimit>(), factsCondition.Aperture, sequence);
	}
}
