/*
 * Declares the chart and limit queries built from a ColorQuality: spectral curves, colour
 * coordinate data, trend charts, limit lookups, and entities that carry attribute context per
 * target or per sequence. Several builders return through out parameters, so one call yields
 * curves together with their spectral range, or chart samples together with standard coordinates,
 * illuminants and the first illuminant. The custom property lookups filter a collection of
 * property types and group the matches by entity type.
 */
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Constants;
using Selratia.Domain.DataContext.WidgetDataSource;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Ui.Widgets;
using Selratia.Domain.Tuples.CustomProperties;
using System.Collections.Generic;
using System;
using Selratia.Domain.Constants.Attributes;
using Selratia.CustomProperties.Abstractions.PublishedLanguage;
using Selratia.Framework.Collections;

namespace Selratia.Domain.Interfaces.Services.Job;

public interface IColorQualityService
{
  string GetMeasurementName(JobMeasurement jobMeasurement);

  /// <summary>
  /// Besides the curve collection, yields the minimum and maximum spectral values through the two
  /// out parameters.
  /// </summary>
  ImprovedObservableCollection<ISpectralCurve> CreateSpectralCurves(
    ColorQuality colorQuality,
    JobMeasurement targetMeasurement,
    IEvaluation condition,
    out double minSpectralValue,
    out double maxSpectralValue);

  /// <summary>
  /// This overload works over a list of targets within a job sequence, while the next one takes a
  /// single target and no sequence. Both fill the same four out values.
  /// </summary>
  void CreateColorCoordinateData(
    ColorQuality colorQuality,
    List<JobMeasurement> targetMeasurements,
    JobSequence jobSequence,
    IEvaluation condition,
    out ImprovedObservableCollection<IChartSample> chartSamples,
    out Dictionary<string, double[]> standardCoordinates,
    out ImprovedObservableCollection<StdIlluminant> allStdIlluminants,
    out string firstIlluminant);

  void CreateColorCoordinateData(
    ColorQuality colorQuality,
    JobMeasurement targetMeasurement,
    IEvaluation condition,
    out ImprovedObservableCollection<IChartSample> chartSamples,
    out Dictionary<string, double[]> standardCoordinates,
    out ImprovedObservableCollection<StdIlluminant> allStdIlluminants,
    out string firstIlluminant);

  /// <summary>
  /// Returns the IJobLimit entries for one target measurement under one condition, chosen according
  /// to the given limit preference.
  /// </summary>
  List<IJobLimit> GetTargetAndJobLimits(
    ColorQualityLimitPreference limitPreference,
    JobCondition jobCondition,
    JobMeasurement targetMeasurement);

  /// <summary>
  /// Trend data comes in two shapes, both scoped to one condition by its Oid: non-numeric, with
  /// optional prognosis, and numeric, for one target measurement id and one attribute type.
  /// </summary>
  NonNumericTrendChartData CreateTrendCurvesAbstract(
    ColorQuality colorQuality,
    Guid conditionOid,
    bool doPrognosis);

  NumericTrendChartData CreateTrendCurvesNumeric(
    ColorQuality colorQuality,
    Guid conditionOid,
    int targetMeasurementId,
    AttributeType attributeType);

  /// <summary>
  /// Three builders of attribute-context entities: for a target across conditions, for the same
  /// with tone values, and for a job sequence with its target.
  /// </summary>
  List<IEntityWithAttributeContext> CreateEntitiesWithAttributeContextForGivenTarget(
    IReadOnlyList<JobCondition> colorConditions,
    ColorQuality colorQuality,
    JobMeasurement targetMeasurement
  );
  List<IEntityWithAttributeContext> CreateEntitiesWithAttributeContextForGivenTargetAndToneValues(
    IReadOnlyList<JobCondition> conditions,
    ColorQuality colorQuality,
    JobMeasurement targetMeasurement
  );

  List<IEntityWithAttributeContext> CreateEntitiesWithAttributeContextForGivenSequence(
    IReadOnlyList<JobCondition> colorCondition,
    JobSequence jobSequence,
    JobTarget jobTarget
  );

  /// <summary>
  /// Summarises limits over the given evaluations as a dictionary from int to int.
  /// </summary>
  Dictionary<int, int> GetLimitSummaryInformation(
    IReadOnlyCollection<IEvaluation> colorConditions,
    ColorQuality colorQuality);

  /// <returns>A matching <see cref="SmallCustomPropertyTypeContainer"/></returns>
  SmallCustomPropertyTypeContainer CreateCustomPropertyContainerForColorQuality(
    IReadOnlyCollection<CustomPropertyTypeReadOnlyModel> propertyTypes
  );

  /// <summary>
  /// Both lookups group the matching property types by CustomPropertyEntityTypeEnum.
  /// GetMatchingPropertyTypes takes the filter types as an explicit array, while this
  /// colour-quality variant takes none.
  /// </summary>
  Dictionary<CustomPropertyEntityTypeEnum, List<CustomPropertyTypeReadOnlyModel>>
    GetMatchingPropertyTypesForColorQuality(IReadOnlyCollection<CustomPropertyTypeReadOnlyModel> propertyTypes
  );

  Dictionary<CustomPropertyEntityTypeEnum, List<CustomPropertyTypeReadOnlyModel>> GetMatchingPropertyTypes(

     IReadOnlyCollection<CustomPropertyTypeReadOnlyModel> propertyTypes,
     CustomPropertiesType[] customPropertiesTypesForFiltering
   );
   
  /// <summary>
  /// Returns the element found by Oid as INameable, so callers get its name without its concrete
  /// type.
  /// </summary>
  INameable GetElement(ColorQuality colorQuality, Guid oid);

  /// <summary>
  /// Classifies one target into a JobLimitGroupType. GetCmykTargetsFittingGroup goes the other way
  /// and lists the targets of a colour quality that belong to a given group.
  /// </summary>
  JobLimitGroupType GroupTypeOfCmykTarget(JobMeasurement targetMeasurement);

  IList<JobMeasurement> GetCmykTargetsFittingGroup(
      ColorQuality colorQuality,
      JobLimitGroupType jobLimitGroupType
  );
   /// <summary>
   /// Narrows targets by both a condition Oid and a limit attribute type Oid.
   /// </summary>
   IList<JobMeasurement> GetTargetsWithTargetLimitDefined(
      ColorQuality colorQuality,
      Guid conditionOid,
      Guid limitAttributeTypeOid
   );
  /// <summary>
  /// Gathers the identifiers of the attribute limits that the colour quality uses.
  /// </summary>
  IEnumerable<LimitIdentifier> GetAllAttributeLimitTypesInUse(ColorQuality colorQuality);
}
