/*
 * Builds JobLimit entities in three ways: as copies of existing limits, from explicit values with
 * a group type or target measurement, and from a JobLimitTemplate whose sorted indices set the
 * limit's value slots and scoring parameters. CreateFromClassicalLimit converts a classical
 * CQLimit. It gathers its delta types and maps each one to limit identifiers. It builds one
 * template-shaped limit per identifier, or per breakdown level where the type has levels, and
 * SetValuesByType then overwrites the slot values with the classical outer and inner limits. Every
 * construction path ends in the private CreateInternal overload that takes all values, so group
 * type, target oid and sort order are set in one place. The value-filling helpers rely on the slot
 * count from the template step and finish in TakeOverValues, which rejects a value larger than the
 * one before it.
 */
namespace Selratia.Biz.Factories.ColorQualityAggregate;

using Selratia.Domain.Constants;
using Selratia.Domain.Constants.Attributes;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Tuples;
using Selratia.Framework.Architecture;
using Selratia.Framework.Interfaces;
using Selratia.Produce.Cq.Entities.Common.Enums;
using Selratia.Produce.Cq.Entities.Constants;
using Selratia.Produce.Cq.Entities.Sample;
using Selratia.Produce.Cq.Integration.Mappers;

/// <summary>
/// Factory responsible for creating and transforming <see cref="JobLimit"/> instances,
/// including conversions from classical CQ limits, template-based creation, and inner/outer limit mapping logic.
/// </summary>
public class JobLimitFactory(IJobLimitValueFactory jobLimitValueFactory, ICustomAttributeFactory customAttributeFactory, IJobLimitExtensionFactory jobLimitExtensionFactory, IColibriLoggerSingleton logger)
  : EntityFactoryBase<JobLimit>, IJobLimitFactory
{
  /// <summary>
  /// Outer limit used when the classical value for a bound is null, on either side and in both fill
  /// helpers.
  /// </summary>
  private const double DefaultOuter = 1.0;
  /// <summary>
  /// Inner limit used only by the positive-and-negative helper when explicit inner limits are
  /// requested but the classical inner value is null; the only-positive helper falls back to the
  /// outer value instead.
  /// </summary>
  private const double DefaultInner = 0.5;
  /// <summary>
  /// Spacing for slots beyond the first outer one: each further slot lies one step further from
  /// zero than its neighbour, so an outer value of 2.0 yields 3.0, 4.0 on the positive side and
  /// -3.0, -4.0 on the negative side.
  /// </summary>
  private const double DefaultStep  = 1.0;

  /// <inheritdoc/>
  public List<JobLimit> Create(IReadOnlyCollection<JobLimit> jobLimits)
  {
    // A null collection is rejected; each element is copied on its own, so the result has the same
    // count and enumeration order as the input.
    Check.ArgumentNullCheck(jobLimits, nameof(jobLimits), nameof(Create));

    var ret = new List<JobLimit>();
    foreach (var jobLimit in jobLimits)
    {
      ret.Add(this.Create(jobLimit));
    }

    return ret;
  }

  /// <inheritdoc/>
  public JobLimit Create(JobLimit jobLimit)
  {
    // Keeps the source limit's own group type and target measurement oid; the AbstractJobLimit
    // overload does the work of passing attribute, extension and additional values through their
    // factories.
    return this.CreateInternal(jobLimit, jobLimit.GroupType, jobLimit.TargetMeasurementOid);
  }

  /// <inheritdoc/>
  public JobLimit CreateTargetLimit(AbstractJobLimit abstractJobLimit, Guid targetMeasurementOid)
  {
    Check.ArgumentNullCheck(targetMeasurementOid, nameof(targetMeasurementOid), nameof(CreateTargetLimit));

    // Forces the Targets group whatever group the source had, and ties the copy to the given
    // measurement.
    return this.CreateInternal(
      abstractJobLimit,
      JobLimitGroupType.Targets,
      targetMeasurementOid);
  }

  /// <summary>
  /// Shared copy step for both public copy paths, which differ only in the group type and target
  /// oid they pass in.
  /// </summary>
  private JobLimit CreateInternal(
    AbstractJobLimit jobLimit,
    JobLimitGroupType groupType,
    Guid? targetMeasurementOid)
  {
    Check.ArgumentNullCheck(jobLimit, nameof(jobLimit), nameof(CreateInternal));

    // The custom attribute and limit extension go through their factories' Create and Copy calls
    // before being handed on; a null stays null.
    var customAttributeCopy = jobLimit.CustomAttribute == null ? null : customAttributeFactory.Create(jobLimit.CustomAttribute);
    var limitExtensionCopy = jobLimit.LimitExtension == null ? null : jobLimitExtensionFactory.Copy(jobLimit.LimitExtension);
    // The limit identifier is recovered from the attribute type oid; an oid that maps to no
    // identifier stops at the null check before any value is read from it.
    var limitIdentifier = LimitIdentifier.FromAttributeType(jobLimit.AttributeTypeOid);
    Check.NullCheck(limitIdentifier, nameof(limitIdentifier), nameof(CreateInternal));

    // ToList takes a snapshot of the source's additional values; the full overload then passes
    // that list through jobLimitValueFactory.Create before attaching it.
    return this.CreateInternal(
      limitIdentifier,
      jobLimit.SortingOrder,
      jobLimit.UpperLimitValue,
      jobLimit.AboveUpperLimitIndex,
      jobLimit.BelowUpperLimitIndex,
      jobLimit.AboveUpperLimitScoringParameter,
      jobLimit.BelowUpperLimitScoringParameter,
      jobLimit.Active,
      jobLimit.IsAbsolute,
      customAttributeCopy,
      limitExtensionCopy,
      groupType,
      targetMeasurementOid,
      jobLimit.AdditionalLimitValues.ToList());
  }

  /// <inheritdoc/>
  public JobLimit CreateAllOrGroupLimit(
    LimitIdentifier limitIdentifier,
    int? sortOrder,
    double upperLimitValue,
    int aboveUpperLimitIndex,
    int belowUpperLimitIndex,
    double aboveUpperLimitScoringParameter,
    double belowUpperLimitScoringParameter,
    bool active,
    bool isAbsolute,
    CustomAttribute? customAttribute,
    JobLimitExtension? jobLimitExtension,
    JobLimitGroupType groupType,
    List<JobLimitValue> additionalLimitValues)
  {
    Check.ArgumentNullCheck(limitIdentifier, nameof(limitIdentifier), nameof(CreateAllOrGroupLimit));
    // The Targets group is reserved for CreateTargetLimit; this path always stores a null target
    // measurement oid.
    if (groupType == JobLimitGroupType.Targets)
    {
      throw new ArgumentOutOfRangeException(nameof(groupType), groupType, "GroupType cannot be Targets");
    }

    return this.CreateInternal(
      limitIdentifier,
      sortOrder,
      upperLimitValue,
      aboveUpperLimitIndex,
      belowUpperLimitIndex,
      aboveUpperLimitScoringParameter,
      belowUpperLimitScoringParameter,
      active,
      isAbsolute,
      customAttribute,
      jobLimitExtension,
      groupType,
      null,
      additionalLimitValues);
  }

  /// <inheritdoc/>
  public JobLimit CreateTargetLimit(
    LimitIdentifier limitIdentifier,
    int? sortOrder,
    double upperLimitValue,
    int aboveUpperLimitIndex,
    int belowUpperLimitIndex,
    double aboveUpperLimitScoringParameter,
    double belowUpperLimitScoringParameter,
    bool active,
    bool isAbsolute,
    CustomAttribute? customAttribute,
    JobLimitExtension? jobLimitExtension,
    Guid? targetMeasurementOid,
    List<JobLimitValue> additionalLimitValues)
  {
    // There is no group parameter here: the group is fixed to Targets, and the oid can still be
    // null because the parameter is nullable.
    Check.ArgumentNullCheck(limitIdentifier, nameof(limitIdentifier), nameof(CreateTargetLimit));

    return this.CreateInternal(
      limitIdentifier,
      sortOrder,
      upperLimitValue,
      aboveUpperLimitIndex,
      belowUpperLimitIndex,
      aboveUpperLimitScoringParameter,
      belowUpperLimitScoringParameter,
      active,
      isAbsolute,
      customAttribute,
      jobLimitExtension,
      JobLimitGroupType.Targets,
      targetMeasurementOid,
      additionalLimitValues);
  }

  private JobLimit CreateInternal(
    LimitIdentifier limitIdentifier,
    int? sortingOrder,
    double upperLimitValue,
    int aboveUpperLimitIndex,
    int belowUpperLimitIndex,
    double aboveUpperLimitScoringParameter,
    double belowUpperLimitScoringParameter,
    bool active,
    bool isAbsolute,
    CustomAttribute? customAttribute,
    JobLimitExtension? jobLimitExtension,
    JobLimitGroupType groupType,
    Guid? targetMeasurementOid,
    List<JobLimitValue>? additionalLimitValues)
  {
    // The argument-less Create is the base factory's entity creation, distinct from the copying
    // Create overloads above.
    var jobLimit = this.Create();

    // A null list becomes an empty one, so Copy always receives a list; otherwise the values are
    // passed through jobLimitValueFactory.Create.
    var additionalLimitValuesCopy = additionalLimitValues == null
                                      ? []
                                      : jobLimitValueFactory.Create(additionalLimitValues);
    // The attribute type comes from the identifier; custom attribute and extension are used as the
    // caller passed them, and only the abstract-limit path runs them through factories beforehand.
    AbstractJobLimitFactoryInternal.Copy(
      jobLimit,
      limitIdentifier.AttributeType,
      upperLimitValue,
      aboveUpperLimitIndex,
      belowUpperLimitIndex,
      aboveUpperLimitScoringParameter,
      belowUpperLimitScoringParameter,
      active,
      isAbsolute,
      customAttribute,
      jobLimitExtension,
      additionalLimitValuesCopy);

    // A null group type falls back to the default group.
    jobLimit.GroupType = groupType ?? JobLimitGroupType.Default();
    jobLimit.TargetMeasurementOid = targetMeasurementOid;
    // Sorting order is set here because Copy has no parameter for it.
    jobLimit.SortingOrder = sortingOrder;

    return jobLimit;
  }

  /// <inheritdoc/>
  public JobLimit? CreateAllOrGroupLimitDefaultFromTemplate(
    LimitIdentifier limitIdentifier,
    int? sortOrder,
    JobLimitTemplate jobLimitTemplate,
    JobLimitGroupType groupType)
  {
    // The builder reads the first two sorted template values unconditionally, so a missing
    // template, missing values or fewer than two values return null instead of a limit.
    if (jobLimitTemplate?.TemplateValues == null || jobLimitTemplate.TemplateValues.Count < 2)
    {
      return null;
    }

    return this.CreateAllOrGroupLimitDefaultFromTemplate(limitIdentifier, sortOrder, jobLimitTemplate.TemplateValues, groupType);
  }

  /// <summary>
  /// The values written here are the template indices themselves; CreateFromClassicalLimit later
  /// replaces them through SetValuesByType while keeping the slot count.
  /// </summary>
  private JobLimit CreateAllOrGroupLimitDefaultFromTemplate(
    LimitIdentifier limitIdentifier,
    int? sortOrder,
    IReadOnlyCollection<ILimitValueTemplate> jobLimitTemplates,
    JobLimitGroupType groupType)
  {
    Check.ArgumentNullCheck(limitIdentifier, nameof(limitIdentifier), nameof(CreateAllOrGroupLimitDefaultFromTemplate));
    Check.ArgumentNullCheck(jobLimitTemplates, nameof(jobLimitTemplates), nameof(CreateAllOrGroupLimitDefaultFromTemplate));

    if (groupType == JobLimitGroupType.Targets)
    {
      throw new ArgumentOutOfRangeException(nameof(groupType), groupType, "GroupType cannot be Targets");
    }

    // Only these four identifiers get an empty extension; every other identifier is created with a
    // null extension.
    JobLimitExtension? extension = null;
    if (limitIdentifier == LimitIdentifier.ToneValueIncrease
        || limitIdentifier == LimitIdentifier.SpotColorToneValue
        || limitIdentifier == LimitIdentifier.ToneSpread
        || limitIdentifier == LimitIdentifier.DeltaSpotColorToneValue)
    {
      extension = jobLimitExtensionFactory.CreateEmpty();
    }

    // Sorting by Index in descending order puts the largest index first; it becomes the upper
    // limit value, and the indices fall slot by slot, matching the non-increasing order that
    // TakeOverValues later enforces.
    var templateValues = jobLimitTemplates.OrderByDescending(index => index.Index).ToArray();

    ILimitValueTemplate limitValueTemplateOne = templateValues[0];
    ILimitValueTemplate limitValueTemplateTwo = templateValues[1];

    // Scoring-parameter counter counting down from n-1 for n template values; each post-decrement
    // hands out the current value, so the two arguments below receive n-1 and n-2 and leave the
    // counter at n-3.
    var templateValuesLength = templateValues.Length - 1;

    // Worked example with template indices 4, 3, 2, 1 (n = 4): upper limit value 4, above index 4,
    // below index 3, scoring parameters 3 and 2.
    var list = this.CreateAllOrGroupLimit(
      limitIdentifier,
      sortOrder,
      limitValueTemplateOne.Index,
      limitValueTemplateOne.Index,
      limitValueTemplateTwo.Index,
      templateValuesLength--,
      templateValuesLength--,
      true,
      false,
      null,
      extension,
      groupType,
      null);

    // i is the index for the template values list
    for (var i = 2; i < templateValues.Length; i++)
    {
      // Each further slot spans from the previous template's index to the current one. With
      // indices 4, 3, 2, 1 this adds (3, 2, 2, 1) and then (2, 1, 1, 0), so the last positive slot
      // gets scoring parameter 0.
      ILimitValueTemplate limitValueTemplateAbove = templateValues[i - 1];
      ILimitValueTemplate limitValueTemplateBelow = templateValues[i];

      JobLimitValue jobLimitValue = jobLimitValueFactory.Create(
        limitValueTemplateAbove.Index,
        limitValueTemplateBelow.Index,
        limitValueTemplateBelow.Index,
        templateValuesLength--);
      list.AddAdditionalLimitValue(jobLimitValue);
    }

    // Limits that are not only-positive get a mirrored negative side: walking from position n-2
    // back to 0, each template index is added with its negation first and scoring parameter
    // n-1-index. Indices 4, 3, 2, 1 add (-2, 2, 2, 1), (-3, 3, 3, 2), (-4, 4, 4, 3); the smallest
    // index is not mirrored. That gives 2n-2 values in all (6 here), or n-1 (3) for only-positive
    // limits.
    if (limitIdentifier.LimitType != LimitType.OnlyPositive)
    {
      for (var index = templateValues.Length - 2; index >= 0; index--)
      {
        ILimitValueTemplate above = templateValues[index];
        ILimitValueTemplate below = templateValues[index];

        JobLimitValue jobLimitValue = jobLimitValueFactory.Create(-above.Index, below.Index, below.Index, templateValues.Length - 1 - index);
        list.AddAdditionalLimitValue(jobLimitValue);
      }
    }

    return list;
  }

  /// <inheritdoc/>
  public JobLimit? CreateTargetLimitFromTemplate(
    LimitIdentifier limitIdentifier,
    int? sortOrder,
    JobLimitTemplate jobLimitTemplate,
    Guid targetMeasurementOid)
  {
    // Same guard as the all-or-group variant: a missing template or fewer than two values gives
    // null.
    if (jobLimitTemplate?.TemplateValues == null || jobLimitTemplate.TemplateValues.Count < 2)
    {
      return null;
    }

    return this.CreateTargetLimitDefaultFromTemplate(limitIdentifier, sortOrder, jobLimitTemplate.TemplateValues, targetMeasurementOid);
  }

  private JobLimit CreateTargetLimitDefaultFromTemplate(LimitIdentifier limitIdentifier,
                                                        int? sortOrder,
                                                        IReadOnlyCollection<ILimitValueTemplate> jobLimitTemplates,
                                                        Guid targetMeasurementOid)
  {
    Check.ArgumentNullCheck(limitIdentifier, nameof(limitIdentifier), nameof(CreateTargetLimitDefaultFromTemplate));
    Check.ArgumentNullCheck(jobLimitTemplates, nameof(jobLimitTemplates), nameof(CreateTargetLimitDefaultFromTemplate));
    Check.ArgumentNullCheck(targetMeasurementOid, nameof(targetMeasurementOid), nameof(CreateTargetLimitDefaultFromTemplate));

    JobLimitExtension? extension = null;
    if (limitIdentifier == LimitIdentifier.ToneValueIncrease
        || limitIdentifier == LimitIdentifier.SpotColorToneValue
        || limitIdentifier == LimitIdentifier.ToneSpread
        || limitIdentifier == LimitIdentifier.DeltaSpotColorToneValue)
    {
      extension = jobLimitExtensionFactory.CreateEmpty();
    }

    var templateValues = jobLimitTemplates.OrderByDescending(index => index.Index).ToArray();

    ILimitValueTemplate limitValueTemplateOne = templateValues[0];
    ILimitValueTemplate limitValueTemplateTwo = templateValues[1];

    var templateValuesLength = templateValues.Length - 1;

    // From here on this follows the all-or-group template builder step for step; the only
    // difference is that the base limit comes from CreateTargetLimit, so it lands in the Targets
    // group with the given measurement oid.
    var list = this.CreateTargetLimit(
      limitIdentifier,
      sortOrder,
      limitValueTemplateOne.Index,
      limitValueTemplateOne.Index,
      limitValueTemplateTwo.Index,
      templateValuesLength--,
      templateValuesLength--,
      true,
      false,
      null,
      extension,
      targetMeasurementOid,
      null);

    // i is the index for the template values list
    for (var i = 2; i < templateValues.Length; i++)
    {
      ILimitValueTemplate limitValueTemplateAbove = templateValues[i - 1];
      ILimitValueTemplate limitValueTemplateBelow = templateValues[i];

      JobLimitValue jobLimitValue = jobLimitValueFactory.Create(
        limitValueTemplateAbove.Index,
        limitValueTemplateBelow.Index,
        limitValueTemplateBelow.Index,
        templateValuesLength--);
      list.AddAdditionalLimitValue(jobLimitValue);
    }

    if (limitIdentifier.LimitType != LimitType.OnlyPositive)
    {
      for (var index = templateValues.Length - 2; index >= 0; index--)
      {
        ILimitValueTemplate above = templateValues[index];
        ILimitValueTemplate below = templateValues[index];

        JobLimitValue jobLimitValue = jobLimitValueFactory.Create(-above.Index, below.Index, below.Index, templateValues.Length - 1 - index);
        list.AddAdditionalLimitValue(jobLimitValue);
      }
    }

    return list;
  }

  /// <inheritdoc/>
  public List<JobLimitBreakdownLevelTuple> CreateFromClassicalLimit(CQLimit classicalLimit, JobLimitTemplate jobLimitTemplate)
  {
    Check.ArgumentNullCheck(classicalLimit, nameof(classicalLimit), nameof(CreateFromClassicalLimit));
    Check.ArgumentNullCheck(jobLimitTemplate, nameof(jobLimitTemplate), nameof(CreateFromClassicalLimit));

    // The HashSet removes duplicates, so a delta type that is both listed and the default is
    // converted only once; the output follows the set's enumeration order, not the listed order.
    var deltaTypesToProcess = new HashSet<CQDELTA_TYPEEnum>(classicalLimit.LimitsOrderAsEnums);
    deltaTypesToProcess.Add(classicalLimit.DefaultLimitAsDeltaType);
    // CIELab is added whenever a CIELab delta E value is present, even if the limit order does not
    // list it.
    if (classicalLimit.dE_CIELab != null)
    {
      deltaTypesToProcess.Add(CQDELTA_TYPEEnum.CIELab);
    }

    var list = new List<JobLimitBreakdownLevelTuple>();

    foreach (CQDELTA_TYPEEnum deltaType in deltaTypesToProcess)
    {
      // Failures for single identifiers are caught and logged inside GetLimitsFromDeltaType, so
      // one bad identifier does not stop the other delta types.
      list.AddRange(this.GetLimitsFromDeltaType(deltaType, classicalLimit, jobLimitTemplate));
    }

    return list;
  }

  private List<JobLimitBreakdownLevelTuple> GetLimitsFromDeltaType(CQDELTA_TYPEEnum deltaType, CQLimit classicalLimit, JobLimitTemplate jobLimitTemplate)
  {
    var tuples = new List<JobLimitBreakdownLevelTuple>();
    // One delta type can map to several limit identifiers; each gets its own limit or limits.
    List<LimitIdentifier> limitIdentifiers = SampleMapper.FromDeltaTypeOrDefault(deltaType);
    foreach (LimitIdentifier limitIdentifier in limitIdentifiers)
    {
      try
      {
        // Delta types without breakdown levels produce one limit per identifier, paired with a
        // null level; each is built with no sort order and the default group.
        if (!CQDeltaTypeConstants.IsBreakdownLevelLimitDeltaType(deltaType))
        {
          JobLimit? newJobLimit = this.CreateAllOrGroupLimitDefaultFromTemplate(limitIdentifier, null, jobLimitTemplate, JobLimitGroupType.Default());
          SetValuesByType(classicalLimit, limitIdentifier, null, newJobLimit);
          tuples.Add(new JobLimitBreakdownLevelTuple(newJobLimit, null));
        }
        else
        {
          // Breakdown limits are read from the blob; without one, this identifier is skipped with
          // a debug message rather than an error.
          if (classicalLimit.LimitBlobEntity == null)
          {
            logger.DebugFormat("No blob on limit '{0}'.", classicalLimit.Name);
            continue;
          }

          IReadOnlyCollection<CQBreakdownLimit> breakdownLimits = classicalLimit.LimitBlobEntity.GetBreakdownLimits(deltaType);
          // Each breakdown level gets its own newly built limit before its values are set, and the
          // tuple records the level it belongs to.
          foreach (CQBreakdownLimit breakdownLimit in breakdownLimits)
          {
            JobLimit? newJobLimit = this.CreateAllOrGroupLimitDefaultFromTemplate(limitIdentifier, null, jobLimitTemplate, JobLimitGroupType.Default());
            var concreteLevel = breakdownLimit.Breakdownlevel;
            SetValuesByType(classicalLimit, limitIdentifier, concreteLevel, newJobLimit);

            tuples.Add(new JobLimitBreakdownLevelTuple(newJobLimit, concreteLevel));
          }
        }
      }
      catch (Exception ex)
      {
        // Any exception from building or filling a limit is logged here and skips only the current
        // identifier, such as an unsupported attribute type, a missing level or an ordering error.
        // For breakdown types, levels already added for that identifier remain, but the remaining
        // levels are not processed.
        logger.ErrorFormat("Could not create tolerance for limit identifier '{0}', error '{1}'.", limitIdentifier.DisplayName, ex);
      }
    }

    return tuples;
  }

  /// <summary>
  /// Picks the classical fields for the identifier's attribute type: signed quantities take lower
  /// and upper outer and inner values, while delta E style quantities and mid-tone spread take only
  /// an upper inner and outer pair. The template step decides how many slots exist, and this method
  /// decides the numbers in them.
  /// </summary>
  private static void SetValuesByType(CQLimit classicalLimit, LimitIdentifier limitIdentifier, double? breakdownLevel, JobLimit jobLimit)
  {
    if (limitIdentifier.AttributeType == AttributeType.DeltaL)
    {
      SetClassicalLimitPositiveAndNegative(
        jobLimit,
        classicalLimit.UseExplicitInnerLimits,
        classicalLimit.BorderlinePercent,
        classicalLimit.lL,
        classicalLimit.lL_i,
        classicalLimit.uL_i,
        classicalLimit.uL);
    }
    else if (limitIdentifier.AttributeType == AttributeType.DeltaA)
    {
      SetClassicalLimitPositiveAndNegative(
        jobLimit,
        classicalLimit.UseExplicitInnerLimits,
        classicalLimit.BorderlinePercent,
        classicalLimit.la,
        classicalLimit.la_i,
        classicalLimit.ua_i,
        classicalLimit.ua);
    }
    else if (limitIdentifier.AttributeType == AttributeType.DeltaB)
    {
      SetClassicalLimitPositiveAndNegative(
        jobLimit,
        classicalLimit.UseExplicitInnerLimits,
        classicalLimit.BorderlinePercent,
        classicalLimit.lb,
        classicalLimit.lb_i,
        classicalLimit.ub_i,
        classicalLimit.ub);
    }
    else if (limitIdentifier.AttributeType == AttributeType.DeltaC)
    {
      SetClassicalLimitPositiveAndNegative(
        jobLimit,
        classicalLimit.UseExplicitInnerLimits,
        classicalLimit.BorderlinePercent,
        classicalLimit.lC,
        classicalLimit.lC_i,
        classicalLimit.uC_i,
        classicalLimit.uC);
    }
    else if (limitIdentifier.AttributeType == AttributeType.DeltaH)
    {
      SetClassicalLimitPositiveAndNegative(
        jobLimit,
        classicalLimit.UseExplicitInnerLimits,
        classicalLimit.BorderlinePercent,
        classicalLimit.lh,
        classicalLimit.lh_i,
        classicalLimit.uh_i,
        classicalLimit.uh);
    }
    else if (limitIdentifier.AttributeType == AttributeType.DeltaX)
    {
      SetClassicalLimitPositiveAndNegative(
        jobLimit,
        classicalLimit.UseExplicitInnerLimits,
        classicalLimit.BorderlinePercent,
        classicalLimit.lX,
        classicalLimit.lX_i,
        classicalLimit.uX_i,
        classicalLimit.uX);
    }
    else if (limitIdentifier.AttributeType == AttributeType.DeltaY)
    {
      SetClassicalLimitPositiveAndNegative(
        jobLimit,
        classicalLimit.UseExplicitInnerLimits,
        classicalLimit.BorderlinePercent,
        classicalLimit.lY,
        classicalLimit.lY_i,
        classicalLimit.uY_i,
        classicalLimit.uY);
    }
    else if (limitIdentifier.AttributeType == AttributeType.DeltaZ)
    {
      SetClassicalLimitPositiveAndNegative(
        jobLimit,
        classicalLimit.UseExplicitInnerLimits,
        classicalLimit.BorderlinePercent,
        classicalLimit.lZ,
        classicalLimit.lZ_i,
        classicalLimit.uZ_i,
        classicalLimit.uZ);
    }
    else if (limitIdentifier.AttributeType == AttributeType.DeltaE)
    {
      // DeltaE reads the CIELab delta E pair; the DIN 6175-1 branch below reads the same pair
      // after its flag check.
      SetClassicalLimitOnlyPositive(
        jobLimit,
        classicalLimit.UseExplicitInnerLimits,
        classicalLimit.BorderlinePercent,
        classicalLimit.dE_CIELab_i,
        classicalLimit.dE_CIELab);
    }
    else if (limitIdentifier.AttributeType == AttributeType.DeltaECmc)
    {
      SetClassicalLimitOnlyPositive(
        jobLimit,
        classicalLimit.UseExplicitInnerLimits,
        classicalLimit.BorderlinePercent,
        classicalLimit.dCMC_i,
        classicalLimit.dCMC);
    }
    else if (limitIdentifier.AttributeType == AttributeType.DeltaE2000DeltaE)
    {
      SetClassicalLimitOnlyPositive(
        jobLimit,
        classicalLimit.UseExplicitInnerLimits,
        classicalLimit.BorderlinePercent,
        classicalLimit.dE_2000_i,
        classicalLimit.dE_2000);
    }
    else if (limitIdentifier.AttributeType == AttributeType.DeltaE94DeltaE)
    {
      SetClassicalLimitOnlyPositive(
        jobLimit,
        classicalLimit.UseExplicitInnerLimits,
        classicalLimit.BorderlinePercent,
        classicalLimit.dE_94_i,
        classicalLimit.dE_94);
    }
    else if (limitIdentifier.AttributeType == AttributeType.DeltaEHunterDeltaE)
    {
      SetClassicalLimitOnlyPositive(
        jobLimit,
        classicalLimit.UseExplicitInnerLimits,
        classicalLimit.BorderlinePercent,
        classicalLimit.dE_Hunter_i,
        classicalLimit.dE_Hunter);
    }
    else if (limitIdentifier.AttributeType == AttributeType.DeltaEFmc2)
    {
      SetClassicalLimitOnlyPositive(
        jobLimit,
        classicalLimit.UseExplicitInnerLimits,
        classicalLimit.BorderlinePercent,
        classicalLimit.dFMC2_i,
        classicalLimit.dFMC2);
    }
    else if (limitIdentifier.AttributeType == AttributeType.DeltaDin6175Part2)
    {
      SetClassicalLimitOnlyPositive(
        jobLimit,
        classicalLimit.UseExplicitInnerLimits,
        classicalLimit.BorderlinePercent,
        classicalLimit.dDIN6175_2_i,
        classicalLimit.dDIN6175_2);
    }
    else if (limitIdentifier.AttributeType == AttributeType.DeltaDin6175Part2Paintout)
    {
      SetClassicalLimitOnlyPositive(
        jobLimit,
        classicalLimit.UseExplicitInnerLimits,
        classicalLimit.BorderlinePercent,
        classicalLimit.dDIN6175_2_paintout_i,
        classicalLimit.dDIN6175_2_paintout);
    }
    else if (limitIdentifier.AttributeType == AttributeType.Gloss)
    {
      SetClassicalLimitPositiveAndNegative(
        jobLimit,
        classicalLimit.UseExplicitInnerLimits,
        classicalLimit.BorderlinePercent,
        classicalLimit.lGloss,
        classicalLimit.lGloss_i,
        classicalLimit.uGloss_i,
        classicalLimit.uGloss);
    }
    else if (limitIdentifier.AttributeType == AttributeType.DeltaDensityIsoE)
    {
      SetClassicalLimitPositiveAndNegative(
        jobLimit,
        classicalLimit.UseExplicitInnerLimits,
        classicalLimit.BorderlinePercent,
        classicalLimit.lDeltaDensityIsoE,
        classicalLimit.lDeltaDensityIsoE_i,
        classicalLimit.uDeltaDensityIsoE_i,
        classicalLimit.uDeltaDensityIsoE);
    }
    else if (limitIdentifier.AttributeType == AttributeType.DensityStatusEValue)
    {
      SetClassicalLimitPositiveAndNegative(
        jobLimit,
        classicalLimit.UseExplicitInnerLimits,
        classicalLimit.BorderlinePercent,
        classicalLimit.lDensityIsoE,
        classicalLimit.lDensityIsoE_i,
        classicalLimit.uDensityIsoE_i,
        classicalLimit.uDensityIsoE);
    }
    else if (limitIdentifier.AttributeType == AttributeType.MidToneSpread)
    {
      SetClassicalLimitOnlyPositive(
        jobLimit,
        classicalLimit.UseExplicitInnerLimits,
        classicalLimit.BorderlinePercent,
        classicalLimit.MidToneSpread_i,
        classicalLimit.MidToneSpread);
    }
    else if (limitIdentifier.AttributeType == AttributeType.DeltaDin6175Part1)
    {
      // Anything other than exactly true throws, which the caller logs, so no DIN 6175-1 limit is
      // produced.
      if (classicalLimit.IsDIN6175_1 != true)
      {
        throw new Exception("Error using DIN 6175-1");
      }

      SetClassicalLimitOnlyPositive(
        jobLimit,
        classicalLimit.UseExplicitInnerLimits,
        classicalLimit.BorderlinePercent,
        classicalLimit.dE_CIELab_i,
        classicalLimit.dE_CIELab);
    }
    else if (limitIdentifier.AttributeType == AttributeType.ToneValueIncrease)
    {
      // The tone value types need a concrete level to look up their breakdown limit, so a null
      // level throws here.
      if (breakdownLevel == null)
      {
        throw new InvalidOperationException();
      }

      // The blob is not null-checked here; the breakdown path of GetLimitsFromDeltaType skips
      // limits without a blob before it gets this far.
      CQBreakdownLimit customBreakdownLimit = classicalLimit.LimitBlobEntity.GetDotGainBreakdownLimit(breakdownLevel!.Value);
      SetClassicalLimitValuesForBreakdownLevel(classicalLimit, limitIdentifier.LimitType, jobLimit, customBreakdownLimit);
    }
    else if (limitIdentifier.AttributeType == AttributeType.SpotColorToneValueIncrease)
    {
      if (breakdownLevel == null)
      {
        throw new InvalidOperationException();
      }

      CQBreakdownLimit customBreakdownLimit = classicalLimit.LimitBlobEntity.GetSctviBreakdownLimit(breakdownLevel!.Value);
      SetClassicalLimitValuesForBreakdownLevel(classicalLimit, limitIdentifier.LimitType, jobLimit, customBreakdownLimit);
    }
    else if (limitIdentifier.AttributeType == AttributeType.DeltaSpotColorToneValue)
    {
      if (breakdownLevel == null)
      {
        throw new InvalidOperationException();
      }

      CQBreakdownLimit customBreakdownLimit = classicalLimit.LimitBlobEntity.GetDeltaSctvBreakdownLimit(breakdownLevel!.Value);
      SetClassicalLimitValuesForBreakdownLevel(classicalLimit, limitIdentifier.LimitType, jobLimit, customBreakdownLimit);
    }
    else if (limitIdentifier.AttributeType == AttributeType.ToneSpread)
    {
      if (breakdownLevel == null)
      {
        throw new InvalidOperationException();
      }

      CQBreakdownLimit customBreakdownLimit = classicalLimit.LimitBlobEntity.GetSpreadBreakdownLimit(breakdownLevel!.Value);
      SetClassicalLimitValuesForBreakdownLevel(classicalLimit, limitIdentifier.LimitType, jobLimit, customBreakdownLimit);
    }
    else if (limitIdentifier.AttributeType == AttributeType.BrillianceIndex)
    {
      SetClassicalLimitPositiveAndNegative(
        jobLimit,
        classicalLimit.UseExplicitInnerLimits,
        classicalLimit.BorderlinePercent,
        classicalLimit.lBrillianceIndex,
        classicalLimit.lBrillianceIndex_i,
        classicalLimit.uBrillianceIndex_i,
        classicalLimit.uBrillianceIndex);
    }
    else if (limitIdentifier.AttributeType == AttributeType.DeltaBrillianceIndex)
    {
      SetClassicalLimitPositiveAndNegative(
        jobLimit,
        classicalLimit.UseExplicitInnerLimits,
        classicalLimit.BorderlinePercent,
        classicalLimit.lDeltaBrillianceIndex,
        classicalLimit.lDeltaBrillianceIndex_i,
        classicalLimit.uDeltaBrillianceIndex_i,
        classicalLimit.uDeltaBrillianceIndex);
    }
    else
    {
      // Any attribute type not handled above throws; the caller logs it and produces no limit for
      // that identifier.
      throw new NotImplementedException($"Type '{limitIdentifier.AttributeType}' is not implemented.");
    }
  }

  /// <summary>
  /// only positive limits have two breakdown values
  /// </summary>
  private static void SetClassicalLimitValuesForBreakdownLevel(
    CQLimit classicalLimit,
    LimitType limitType,
    JobLimit jobLimit,
    CQBreakdownLimit customBreakdownLimit)
  {
    // Lower and LowerInner are negated here and negated again when stored, so the negative side
    // receives them with their own sign. Any other limit type goes to the only-positive helper,
    // which reads only UpperInner and Upper.
    if (limitType == LimitType.PositiveAndNegative)
    {
      SetClassicalLimitPositiveAndNegative(
        jobLimit,
        classicalLimit.UseExplicitInnerLimits,
        classicalLimit.BorderlinePercent,
        -customBreakdownLimit.Lower,
        -customBreakdownLimit.LowerInner,
        customBreakdownLimit.UpperInner,
        customBreakdownLimit.Upper);
    }
    else
    {
      SetClassicalLimitOnlyPositive(
        jobLimit,
        classicalLimit.UseExplicitInnerLimits,
        classicalLimit.BorderlinePercent,
        customBreakdownLimit.UpperInner,
        customBreakdownLimit.Upper);
    }
  }

  private static void SetClassicalLimitOnlyPositive(
    JobLimit jobLimit,
    bool useExplicitInnerLimits,
    double? borderlinePercent,
    double? upperInner,
    double? upperOuter)
  {
    // A missing outer value becomes 1.0. With explicit inner limits, a missing inner value equals
    // the outer value; otherwise the inner value is the borderline percentage of the outer value,
    // with 90 when unset. For example, outer 2.0 at 80 percent gives an inner value of 1.6.
    var newUpperOuter = upperOuter ?? DefaultOuter;
    var newUpperInner = useExplicitInnerLimits
                          ? upperInner ?? newUpperOuter
                          : (borderlinePercent ?? 90) / 100.0 * newUpperOuter;

    // Only the count of the current values is used; every slot is replaced.
    List<double> allLimitValues = jobLimit.GetAllLimitValues();

    var valuesToAssign = new double[allLimitValues.Count];

    var indexPositions = 0;
    // Fills from the last slot toward the first: the last slot gets the inner value, the one
    // before it the outer value, and each earlier slot one step above its successor. Three slots
    // with outer 2.0 and inner 1.8 give 3.0, 2.0, 1.8; with no slots nothing is written.
    for (int i = allLimitValues.Count - 1; i >= 0; i--)
    {
      // A single slot takes the outer value alone, so no inner limit is kept.
      if (allLimitValues.Count == 1)
      {
        valuesToAssign[i] = newUpperOuter;
        break;
      }

      if (indexPositions == 0)
      {
        valuesToAssign[i] = newUpperInner;
      }
      else if (indexPositions == 1)
      {
        valuesToAssign[i] = newUpperOuter;
      }
      else
      {
        valuesToAssign[i] = valuesToAssign[i + 1] + DefaultStep;
      }

      indexPositions++;
    }

    TakeOverValues(jobLimit, valuesToAssign);
  }

  private static void SetClassicalLimitPositiveAndNegative(
    JobLimit jobLimit,
    bool useExplicitInnerLimits,
    double? borderlinePercent,
    double? lowerOuter,
    double? lowerInner,
    double? upperInner,
    double? upperOuter)
  {
    // Each side is resolved separately. Lower values are treated as magnitudes and negated when
    // assigned. With explicit inner limits, a missing inner value becomes 0.5, not the outer value
    // as in the only-positive helper.
    var newLowerOuter = lowerOuter ?? DefaultOuter;
    var newLowerInner = useExplicitInnerLimits
                          ? lowerInner ?? DefaultInner
                          : (borderlinePercent ?? 90) / 100.0 * newLowerOuter;

    var newUpperOuter = upperOuter ?? DefaultOuter;
    var newUpperInner = useExplicitInnerLimits
                          ? upperInner ?? DefaultInner
                          : (borderlinePercent ?? 90) / 100.0 * newUpperOuter;

    List<double> allLimitValues = jobLimit.GetAllLimitValues();

    var valuesToAssign = new double[allLimitValues.Count];

    var count = allLimitValues.Count;
    // Positions below center hold positive values and the rest hold negative values; with an odd
    // count, for example 5 with center 2, the extra slot falls to the negative side.
    var center = count / 2;

    var indexPositions = 0;
    // The positive half is filled from the center toward position 0: inner value, outer value,
    // then outer plus one step for each further slot.
    for (int i = center - 1; i >= 0; i--)
    {
      if (indexPositions == 0)
      {
        valuesToAssign[i] = newUpperInner;
      }
      else if (indexPositions == 1)
      {
        valuesToAssign[i] = newUpperOuter;
      }
      else
      {
        valuesToAssign[i] = valuesToAssign[i + 1] + DefaultStep;
      }

      indexPositions++;
    }

    indexPositions = 0;
    // The negative half runs from center to the end: minus inner, minus outer, then one step lower
    // per slot. Six slots with outer 2.0 and inner 1.8 on both sides give 3.0, 2.0, 1.8, -1.8,
    // -2.0, -3.0.
    for (int i = center; i < count; i++)
    {
      if (indexPositions == 0)
      {
        valuesToAssign[i] = -newLowerInner;
      }
      else if (indexPositions == 1)
      {
        valuesToAssign[i] = -newLowerOuter;
      }
      else
      {
        valuesToAssign[i] = valuesToAssign[i - 1] - DefaultStep;
      }

      indexPositions++;
    }

    TakeOverValues(jobLimit, valuesToAssign);
  }

  /// <summary>
  /// Writes position 0 to UpperLimitValue and position i to AdditionalLimitValues[i - 1], so the
  /// additional list needs at least one fewer entry than the array. Values must not increase from
  /// one position to the next; an inner value above its outer one, such as outer 1.0 with explicit
  /// inner 1.5 giving 2.0, 1.0, 1.5, throws at the third value.
  /// </summary>
  private static void TakeOverValues(AbstractJobLimit jl, IReadOnlyList<double> newAdjustedValues)
  {
    // Starting at double.MaxValue lets the first value pass the ordering check.
    var lastValue = double.MaxValue;

    for (var i = 0; i < newAdjustedValues.Count; i++)
    {
      double value = newAdjustedValues[i];

      // Positions before the failing one have already been written, so the limit is left partly
      // updated when this throws.
      if (value > lastValue)
      {
        throw new InvalidOperationException("Wrong limit value ordering.");
      }

      lastValue = value;

      if (i == 0)
      {
        jl.UpperLimitValue = value;
      }
      else
      {
        jl.AdditionalLimitValues[i - 1].Value = value;
      }
    }
  }
}
