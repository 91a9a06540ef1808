/*
 * Declares lookup of limit sections, for one job limit or shared across templates. It also
 * declares building a trend with border ranges from jagged x and y data, and filling a prognosis
 * into the last y data.
 */
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Computation;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Interfaces.Domain;
using System;
using System.Collections.Generic;

namespace Selratia.Domain.Interfaces.Computation;

public interface ITrendService
{
    List<LimitInnerSection> GetSections(IJobLimit jobLimit);
    List<LimitInnerSection> GetCommonSections(IList<JobLimitValueTemplate> jobLimitValueTemplates);
    Tuple<double[][], LimitBorderRange[]> CreateTrend(double[][] xData, double[][] yData, IEnumerable<ILimitValueTemplate> limitValueTemplates, IEnumerable<IJobLimit> jobLimits);
    double[][] FillPrognosisIntoLastYData(double[][] yData);
}
