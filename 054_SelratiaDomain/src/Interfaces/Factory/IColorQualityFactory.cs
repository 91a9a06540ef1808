/*
 * Declares the ways a ColorQuality entity is produced: copied, built from a target with job type,
 * conditions and sequences, cloned from a template, made empty, synthesised from colour
 * coordinates, or derived from recipes, samples or allowed elements. Several overload groups widen
 * step by step, each adding a condition, one sequence or a list of sequences.
 * CreateLinkOldNewConditionDictionaryFrom takes an old and a new instance and returns a
 * Guid-to-Guid dictionary.
 */
using System;
using System.Collections.Generic;

using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.ColorQualityAggregate.Enums;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Produce.Cq.Entities.Result;
using Selratia.Produce.Cq.Entities.Sample;

namespace Selratia.Domain.Interfaces.Factory
{
    public interface IColorQualityFactory : IEntityFactoryBase<ColorQuality>
    {
        ColorQuality Create(ColorQuality colorQuality);
        /// <summary>
        /// Takes the job type as the enum here and as the JobType entity in the next overload.
        /// </summary>
        ColorQuality Create(JobTarget target, JobTypeEnum jobTypeEnum);
        ColorQuality Create(JobTarget target, JobType jobType);
        /// <summary>
        /// Takes the chosen condition together with the read-only collection of all conditions.
        /// </summary>
        ColorQuality Create(JobTarget target, JobType jobType, JobCondition condition, IReadOnlyCollection<JobCondition> allConditions);
        ColorQuality Create(JobTarget target, JobTypeEnum jobTypeEnum, JobCondition condition, IReadOnlyCollection<JobCondition> allConditions);
        /// <summary>
        /// Adds a single job sequence to the previous enum-based overload.
        /// </summary>
        ColorQuality Create(JobTarget target, JobSequence jobSequence, JobTypeEnum jobTypeEnum, JobCondition condition, IReadOnlyCollection<JobCondition> allConditions);
        /// <summary>
        /// Takes a list of sequences where the previous overload takes one.
        /// </summary>
        ColorQuality Create(JobTarget target, IList<JobSequence> jobSequences, JobTypeEnum jobTypeEnum, JobCondition condition, IReadOnlyCollection<JobCondition> allConditions);

        /// <summary>
        /// Each argument after the template is optional and defaults to null.
        /// </summary>
        ColorQuality CreateFromTemplate(ColorQuality template, IList<JobSequence> jobSequences = null, JobTarget target = null, JobTypeEnum? jobTypeEnum = null);
        Dictionary<Guid, Guid> CreateLinkOldNewConditionDictionaryFrom(ColorQuality oldColorQuality, ColorQuality newColorQuality);
        
        /// <summary>
        /// Has the same optional arguments as CreateFromTemplate but is named for producing a
        /// template.
        /// </summary>
        ColorQuality CreateTemplateFromTemplate(ColorQuality template, IList<JobSequence> jobSequences = null, JobTarget target = null, JobTypeEnum? jobTypeEnum = null);
        /// <summary>
        /// Needs only the job type. CreateEmptyTemplate below is the template counterpart.
        /// </summary>
        ColorQuality CreateEmpty(JobTypeEnum jobTypeEnum);
        ColorQuality CreateEmptyTemplate(JobTypeEnum jobTypeEnum);
        /// <summary>
        /// Builds an instance from given colour coordinates rather than from samples or recipes.
        /// The thickness in millimetres may be null.
        /// </summary>
        ColorQuality CreateArtificial(IColorCoordLabCh targetColor, ColorQualitySpectrumFormat spectrumFormat, IEvaluation colorCondition, JobTypeEnum jobTypeEnum, double? thicknessInMm);
        /// <summary>
        /// Also takes a sample colour for the first sequence.
        /// </summary>
        ColorQuality CreateArtificial(IColorCoordLabCh targetColor, IColorCoordLabCh sampleColorForFirstSequence, ColorQualitySpectrumFormat spectrumFormat, IEvaluation colorCondition, JobTypeEnum jobTypeEnum, double? thicknessInMm);
        /// <summary>
        /// List form of the previous overload, with one list of target colours and one list of
        /// first-sequence sample colours.
        /// </summary>
        ColorQuality CreateArtificial(IList<IColorCoordLabCh> targetColors, IList<IColorCoordLabCh> sampleColorsForFirstSequence, ColorQualitySpectrumFormat spectrumFormat, IEvaluation colorCondition, JobTypeEnum jobTypeEnu, double? thicknessInMmm);
        ColorQuality CreateArtificial(IList<IColorCoordLabCh> targetColors, ColorQualitySpectrumFormat spectrumFormat, IEvaluation colorCondition, JobTypeEnum jobTypeEnum, double? thicknessInMm);
        ColorQuality CreateFromRecipes(ColorQuality template, IList<CQResult> results);
        /// <summary>
        /// excludeSubstrate defaults to false. The next overload also takes target images.
        /// </summary>
        ColorQuality CreateFromSamples(ColorQuality template, IList<CQSample> samples, bool excludeSubstrate = false);
        ColorQuality CreateFromSamples(ColorQuality template, IList<CQSample> samples, IList<JobTargetImage> images, bool excludeSubstrate = false);
        ColorQuality CreateFromAllowedElements(ColorQuality template, List<ModelBase> allowedElements);
        /// <summary>
        /// Comes in a single-recipe variant and a list variant, each paired with a color quality
        /// template.
        /// </summary>
        ColorQuality CreateNewCorrectionJobFromRecipe(CQRecipe recipe, ColorQuality colorQualityTemplate);
        ColorQuality CreateNewCorrectionJobFromRecipes(IList<CQRecipe> recipes, ColorQuality colorQualityTemplate);
    }
}
