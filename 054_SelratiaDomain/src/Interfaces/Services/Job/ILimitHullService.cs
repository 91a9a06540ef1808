/*
 * Declares three hull queries with identical inputs: limit preference, delta type, target
 * measurement, attribute settings, condition and limit template. They differ in result shape: ab
 * hulls come as a list of double[][], while L and Lab hulls come as lists of double[].
 */
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Produce.Cq.Entities.Constants;
using System.Collections.Generic;

namespace Selratia.Domain.Interfaces.Services.Job;

public interface ILimitHullService
{
  List<double[][]> GetLimitHullsAb(ColorQualityLimitPreference limitPreference, CieLabChartDeltaTypeEnum deltaType,
    JobMeasurement targetMeasurement, JobAttributeSettings jobAttributeSettings,
    JobCondition condition, JobLimitTemplate jobLimitTemplate);

  List<double[]> GetLimitHullsL(ColorQualityLimitPreference limitPreference, CieLabChartDeltaTypeEnum deltaType,
    JobMeasurement targetMeasurement, JobAttributeSettings jobAttributeSettings,
    JobCondition condition, JobLimitTemplate jobLimitTemplate);

  List<double[]> GetLimitHullsLab(ColorQualityLimitPreference limitPreference, CieLabChartDeltaTypeEnum deltaType,
    JobMeasurement targetMeasurement, JobAttributeSettings jobAttributeSettings,
    JobCondition condition, JobLimitTemplate jobLimitTemplate);
}
