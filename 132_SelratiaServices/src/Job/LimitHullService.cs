/*
 * Builds tolerance hulls around a target color: for each hull it gathers an eight-slot parameter
 * array and a deltaE threshold from the job's limits, then asks the color-difference wrapper for
 * boundary points. The three public hull methods share one pipeline. GetColor turns the target
 * measurement's Lab values into LabCh, GetParametersAndDeltaEValuesFromLimits picks the per-hull
 * inputs by delta type, and a loop calls the wrapper once per hull. Limit ranges come from
 * GetOrderedListOfRanges, which fetches sections through the trend service, merges them per
 * evaluation index with MergeSections and sorts them by index descending. Callers skip list
 * position 0. Count mismatches are logged and yield an empty list, while delta types outside the
 * handled set throw.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Attributes.AttributeImplementation.Parameters;
using Selratia.Domain.Computation;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Services.Job;
using Selratia.Produce.Cq.Entities.Constants;
using Selratia.Specify.Infrastructure.Persistence.Entities.Enums;

namespace Selratia.Services.Job
{
    /// <summary>
    /// Every public method receives the job objects it needs as arguments. The only per-instance
    /// mutable state is the limitRange field.
    /// </summary>
    public class LimitHullService : ILimitHullService
    {
        private readonly ITrendService trendService;
        private readonly IColibriLoggerSingleton logger;
        private readonly IColordiffWrapperService colorDiffWrapperService;
        private readonly IConvexHullWrapperService convexHullWrapperService;
        private readonly IColorCoordinateCalculator colorCoordinateCalculator;
        private readonly IColorQualityService colorQualityService;
        /// <summary>
        /// Written by MergeSections on each loop pass, so after a merge it holds the range of the
        /// last section processed. It is the only field that is not readonly.
        /// </summary>
        private LimitRange limitRange;
        /// <summary>
        /// Step count passed to the wrapper for the 3D Lab hull. The a/b hull passes its own
        /// literal 100 instead.
        /// </summary>
        private const int Steps = 50;

        /// <summary>
        /// Only stores the injected services; nothing is called until a hull method runs.
        /// </summary>
        public LimitHullService(IColordiffWrapperService colorDiffWrapperService, IColorCoordinateCalculator colorCoordinateCalculator, ITrendService trendService, IConvexHullWrapperService convexHullWrapperService, IColibriLoggerSingleton logger, IColorQualityService colorQualityService)
        {
            this.colorDiffWrapperService = colorDiffWrapperService;
            this.colorCoordinateCalculator = colorCoordinateCalculator;
            this.trendService = trendService;
            this.convexHullWrapperService = convexHullWrapperService;
            this.logger = logger;
            this.colorQualityService = colorQualityService;
        }

        /// <summary>
        /// Returns one 2D outline per hull, each an array of [a, b] points taken at the target's
        /// own lightness. The hull count is the template's value count minus one, so a template
        /// with four values gives three hulls, built from ordered limit positions 1 to 3.
        /// </summary>
        public List<double[][]> GetLimitHullsAb(ColorQualityLimitPreference limitPreference, CieLabChartDeltaTypeEnum deltaType, JobMeasurement targetMeasurement, JobAttributeSettings jobAttributeSettings, JobCondition condition, JobLimitTemplate jobLimitTemplate)
        {
            // convert targetMeasurement to LabCh
            var targetColor = GetColor(targetMeasurement, condition);
            // A template with no values gives -1, which no list count can equal, so such a call
            // ends with the warning below and an empty list.
            var numAngles = jobLimitTemplate.TemplateValues.Count - 1;
       var result = new List<double[][]>();

            // get parameters for deltaE and determine if deltaE is fallback
            GetParametersAndDeltaEValuesFromLimits(limitPreference, deltaType, numAngles, jobAttributeSettings, targetMeasurement, condition, out List<double> deltaEList, out List<double[]> parametersList);
            // Both per-hull lists must hold exactly one entry per hull. Several helpers report
            // missing limits by returning an empty list, which fails this check.
            if ((numAngles != deltaEList.Count) || (numAngles != parametersList.Count))
            {
                logger.Warn("Missing limits for LimitHull.");
                return new List<double[][]>();
            }

            double[] plotA = null;
            double[] plotB = null;

            for (var angle = 0; angle < numAngles; angle++)
            {
                // Passes this hull's parameter array and deltaE, the target color and its L, and
                // the literal 100 where the Lab hull passes Steps; the third output is discarded.
                colorDiffWrapperService.GetLimitHullForAAndB(MapToDeltaType(deltaType), parametersList[angle], 100, targetColor, targetColor.L, deltaEList[angle], out plotA, out plotB, out _, false);          // ab
                // Pairs the two outputs by index, so plotA {1, 2} and plotB {3, 4} become points
                // [1, 3] and [2, 4]; plotB must be at least as long as plotA.
                var resultItem = plotA.Select((value, index) => new double[] { plotA[index], plotB[index] }).ToArray();
                result.Add(resultItem);
            }

            return result;
        }

        /// <summary>
        /// Same pipeline as GetLimitHullsAb, but each hull is the lightness array the wrapper
        /// returns for the target.
        /// </summary>
        public List<double[]> GetLimitHullsL(ColorQualityLimitPreference limitPreference, CieLabChartDeltaTypeEnum deltaType, JobMeasurement targetMeasurement, JobAttributeSettings jobAttributeSettings, JobCondition condition, JobLimitTemplate jobLimitTemplate)
        {
            // convert targetMeasurement to LabCh
            var targetColor = GetColor(targetMeasurement, condition);
            var numAngles = jobLimitTemplate.TemplateValues.Count - 1;
            var result = new List<double[]>();

            // get parameters for deltaE and determine if deltaE is fallback
            GetParametersAndDeltaEValuesFromLimits(limitPreference, deltaType, numAngles, jobAttributeSettings, targetMeasurement, condition, out List<double> deltaEList, out List<double[]> parametersList);
            if ((numAngles != parametersList.Count) || (numAngles != deltaEList.Count))
            {
                logger.Warn("Missing limits for LimitHull.");
                return new List<double[]>();
            }

            double[] plotL = null;
            
            for (var angle = 0; angle < numAngles; angle++)
            {
                // Passes the target's a and b alongside the full LabCh color. The returned plotL
                // is added as is, one array per hull.
                colorDiffWrapperService.GetLimitHullForL(MapToDeltaType(deltaType), parametersList[angle], targetColor, out plotL, targetColor.a, targetColor.b, deltaEList[angle], false);              // l
                result.Add(plotL);
            }

            return result;
        }
        
        /// <summary>
        /// Builds a 3D hull per hull index. The wrapper supplies L, a and b coordinate lists, these
        /// are zipped into points, and the convex-hull wrapper turns them into a triangulated
        /// surface. Unlike the 2D methods, it checks for NaN both in the target color and in the
        /// wrapper output.
        /// </summary>
        public List<double[]> GetLimitHullsLab(ColorQualityLimitPreference limitPreference, CieLabChartDeltaTypeEnum deltaType, JobMeasurement targetMeasurement, JobAttributeSettings jobAttributeSettings, JobCondition condition, JobLimitTemplate jobLimitTemplate)
        {
            // convert targetMeasurement to LabCh
            var targetColor = GetColor(targetMeasurement, condition);
            // GetColor maps missing CIE values to NaN, so a measurement without an evaluated L, a
            // or b stops here before any limits are loaded.
            if (double.IsNaN(targetColor.L) || double.IsNaN(targetColor.a) || double.IsNaN(targetColor.b))
            {
                logger.Warn("NaN detected in standard color - no hull available.");
                return new List<double[]>();
            }
            
            var result = new List<double[]>();

            // get parameters for deltaE and determine if deltaE is fallback
            var numAngles = jobLimitTemplate.TemplateValues.Count - 1;
            GetParametersAndDeltaEValuesFromLimits(limitPreference, deltaType, numAngles, jobAttributeSettings, targetMeasurement, condition, out List<double> deltaEList, out List<double[]> parametersList);
            if ((numAngles != parametersList.Count) || (numAngles != deltaEList.Count))
            {
                logger.Warn("Missing limits for LimitHull.");
                return new List<double[]>();
            }

            for (var angle = 0; angle < numAngles; angle++)
            {
                // Passes Steps as the step count, together with this hull's parameters and deltaE.
                colorDiffWrapperService.GetLimitHullForLAndAAndB(MapToDeltaType(deltaType), parametersList[angle], Steps, targetColor, deltaEList[angle], out var plotL, out var plotA, out var plotB, false);
                // Only the first element of each list is inspected, and the emptiness test uses
                // plotL's count for all three. An empty plotL counts as NaN. One failing hull
                // discards every hull already built and returns an empty list.
                if (double.IsNaN(plotL.Count > 0 ? plotL[0] : double.NaN) || double.IsNaN(plotL.Count > 0 ? plotA[0] : double.NaN) || double.IsNaN(plotL.Count > 0 ? plotB[0] : double.NaN))
                {
                    logger.Warn("NaN detected in plotL/plotA/plotB - no hull available.");
                    return new List<double[]>();
                }
                // Zips the three lists by index into [L, a, b] points; plotA and plotB must be at
                // least as long as plotL.
                var resultCartesian = plotL.Select((value, index) => new double[] { plotL[index], plotA[index], plotB[index] }).ToArray();
                // The caller receives the wrapper's triangulated hull for this index, not the raw
                // point cloud.
                var triangulatedHull = convexHullWrapperService.GetTriangulatedHull(resultCartesian);
                result.Add(triangulatedHull);
            }

            return result;
        }

        /// <summary>
        /// Reads CieL, CieA and CieB from the measurement's evaluation for the given condition and
        /// replaces null with NaN. It then converts the values to LabCh through the coordinate
        /// calculator. Only GetLimitHullsLab tests the result for NaN.
        /// </summary>
        private IColorCoordLabCh GetColor(JobMeasurement targetMeasurement, JobCondition condition)
        {
            var measurementEvaluation = targetMeasurement.GetOrCreateEvaluation(condition);
            var labL = measurementEvaluation.CieL ?? double.NaN;
            var labA = measurementEvaluation.CieA ?? double.NaN;
            var labB = measurementEvaluation.CieB ?? double.NaN;
            var targetColor = colorCoordinateCalculator.LabChFromLab(labL, labA, labB);

            return targetColor;
        }

        /// <summary>
        /// Loads the target and job limits once, then fills two parallel per-hull lists: an
        /// eight-slot parameter array and a deltaE threshold. Metric-based types take their weights
        /// from the job's attribute settings and their thresholds from the limits' upper bounds.
        /// DeltaLab and DeltaLch put the ranges into the parameter array and use 1 as deltaE. Every
        /// returning branch assigns both out parameters.
        /// </summary>
        private void GetParametersAndDeltaEValuesFromLimits(ColorQualityLimitPreference limitPreference, CieLabChartDeltaTypeEnum deltaType, int numHulls, JobAttributeSettings jobAttributeSettings, JobMeasurement targetMeasurement, JobCondition condition, out List<double> deltaEList, out List<double[]> parametersList)
        {
            // Fetched before the switch, so it runs even for the types that then throw.
            var targetAndJobLimits = colorQualityService.GetTargetAndJobLimits(limitPreference, condition, targetMeasurement);
            switch (deltaType)
            {
                // NONE and CMetric throw NotImplementedException without logging, and the
                // exception propagates out of all three public hull methods.
                case CieLabChartDeltaTypeEnum.NONE:
                case CieLabChartDeltaTypeEnum.CMetric:
                    {
                        // Throw an excpetion: not supported.
                        throw new NotImplementedException();
                    }
                case CieLabChartDeltaTypeEnum.DeltaE:
                    {
                        // Parameters: none
                        parametersList = GetEmptyParametersList(numHulls);
                        deltaEList = GetDeltaEListForDeltaELimit(targetAndJobLimits, numHulls);
                        return;
                    }
                case CieLabChartDeltaTypeEnum.DeltaECmc:
                    {
                        // Parameters: lightness and chroma from parametersCmc
                        parametersList = GetParametersForDeltaECmc(jobAttributeSettings, numHulls);
                        deltaEList = GetDeltaEListForDeltaECmcLimit(targetAndJobLimits, numHulls);
                        return;
                    }
                case CieLabChartDeltaTypeEnum.DeltaE94:
                    {
                        // Parameters: kl, kc, kh from Parameters94
                        parametersList = GetParametersForDeltaE94(jobAttributeSettings, numHulls);
                        deltaEList = GetDeltaEListForDeltaE94Limit(targetAndJobLimits, numHulls);
                        return;
                    }
                case CieLabChartDeltaTypeEnum.DeltaE2000:
                    {
                        // Parameters: kl, kc, kh from Parameters2000
                        parametersList = GetParametersForDeltaE2000(jobAttributeSettings, numHulls);
                        deltaEList = GetDeltaEListForDeltaE2000Limit(targetAndJobLimits, numHulls);
                        return;
                    }
                case CieLabChartDeltaTypeEnum.Hunter:
                    {
                        // Parameters: none
                        parametersList = GetEmptyParametersList(numHulls);
                        deltaEList = GetDeltaEListForDeltaEHunterLimit(targetAndJobLimits, numHulls);
                        return;
                    }
                case CieLabChartDeltaTypeEnum.FMC2:
                    {
                        // Parameters: none
                        parametersList = GetEmptyParametersList(numHulls);
                        deltaEList = GetDeltaEListForDeltaEFmc2Limit(targetAndJobLimits, numHulls);
                        return;
                    }
                case CieLabChartDeltaTypeEnum.DeltaLab:
                    {
                        // Parameters: delta l, a, b from Lab limit
                        parametersList = GetParametersForLabLimit(targetAndJobLimits, numHulls);
                        deltaEList = GetEmptyDeltaEList(numHulls);
                        return;
                    }
                case CieLabChartDeltaTypeEnum.DeltaLch:
                    {
                        // Parameters: delta l, c, h from LCh limit
                        parametersList = GetParametersForLChLimit(targetAndJobLimits, numHulls);
                        deltaEList = GetEmptyDeltaEList(numHulls);
                        return;
                    }
                // Any enum value not listed above throws ArgumentOutOfRangeException.
                default:
                    {
                        throw new ArgumentOutOfRangeException(nameof(deltaType), deltaType, null);
                    }
            }
        }

        /// <summary>
        /// Returns n entries of 1, so the DeltaLab and DeltaLch cases get a deltaE list whose count
        /// matches the hull count. An n of zero or less gives an empty list.
        /// </summary>
        private List<double> GetEmptyDeltaEList(int n)
        {
            var result = new List<double>();
            for (var i = 0; i < n; i++)
            {
                result.Add(1);
            }
            
            return result;
        }

        /// <summary>
        /// Returns n separate default arrays, each a new instance from GetDefaultParameters, so
        /// writing a slot of one never changes another.
        /// </summary>
        private List<double[]> GetEmptyParametersList(int n)
        {
            var result = new List<double[]>();
            for (var i = 0; i < n; i++)
            {
                result.Add(GetDefaultParameters());
            }
            
            return result;
        }

        /// <summary>
        /// Slot layout shared by all delta types. Metric types overwrite the leading two or three
        /// slots with weights, Lab and LCh fill the first six with range bounds, and any slot not
        /// written stays 1.
        /// </summary>
        private static double[] GetDefaultParameters()
        {
            return [1, 1, 1, 1, 1, 1, 1, 1];
        }

        /// <summary>
        /// Builds one array per hull from the DeltaL, DeltaA and DeltaB ranges at the same list
        /// position. Lower bounds are negated and upper bounds kept, in L, a, b order, with the
        /// last two slots at 1. For example, a DeltaL range with Lower -0.5 and Upper 0.8 fills
        /// slots 0.5 and 0.8.
        /// </summary>
        public List<double[]> GetParametersForLabLimit(IList<IJobLimit> jobLimits, int numHulls)
        {
            var result = new List<double[]>();
            var deltaLList = GetOrderedListOfRanges(jobLimits, LimitIdentifier.DeltaL);
            var deltaAList = GetOrderedListOfRanges(jobLimits, LimitIdentifier.DeltaA);
            var deltaBList = GetOrderedListOfRanges(jobLimits, LimitIdentifier.DeltaB);
            // Positions 1 to numHulls are read, so each list needs at least numHulls + 1 entries;
            // three hulls need four merged ranges. On failure an empty list is returned, which the
            // caller's count check turns into an empty hull result.
            if ((numHulls >= deltaLList.Count) || (numHulls >= deltaAList.Count) || (numHulls >= deltaBList.Count))
            {
                logger.Warn("Missing limits for L*/a*/b*.");
                return new List<double[]>();
            }

            // deltaL has 0 index to skip the embedded segment (which describes the conditional distribution for L given c, h -> not helpful computing DeltaL)
            for (var i = 1; i <= numHulls; i++)
            {
                var deltaLRange = deltaLList[i].Value;
                var deltaARange = deltaAList[i].Value;
                var deltaBRange = deltaBList[i].Value;
                result.Add([-deltaLRange.Lower, deltaLRange.Upper, -deltaARange.Lower, deltaARange.Upper, -deltaBRange.Lower, deltaBRange.Upper, 1, 1]);
            }

            return result;
        }

        /// <summary>
        /// Same layout as GetParametersForLabLimit, with the C and h ranges in the a and b slots.
        /// The locals deltaARange and deltaBRange hold the C and h ranges.
        /// </summary>
        public List<double[]> GetParametersForLChLimit(IList<IJobLimit> jobLimits, int numHulls)
        {
            var result = new List<double[]>();
            var deltaLList = GetOrderedListOfRanges(jobLimits, LimitIdentifier.DeltaL);
            var deltaCList = GetOrderedListOfRanges(jobLimits, LimitIdentifier.DeltaC);
            var deltaHList = GetOrderedListOfRanges(jobLimits, LimitIdentifier.DeltaH);
            
            // Unlike the Lab variant, too few ranges yield numHulls default arrays. The caller's
            // count check therefore passes, and hulls are still requested from the wrapper with
            // all-1 parameters and deltaE 1.
            if ((numHulls >= deltaLList.Count) || (numHulls >= deltaCList.Count) || (numHulls >= deltaHList.Count))
            {
                logger.Warn("Missing limits for L*/C*/h°.");
                return GetEmptyParametersList(numHulls);
            }
            
            // deltaL has 0 index to skip the embedded segment (which describes the conditional distribution for L given c, h -> not helpful computing DeltaL)
            for (var i = 1; i <= numHulls; i++)
            {
                var deltaLRange = deltaLList[i].Value;
                var deltaARange = deltaCList[i].Value;
                var deltaBRange = deltaHList[i].Value;
                result.Add([-deltaLRange.Lower, deltaLRange.Upper, -deltaARange.Lower, deltaARange.Upper, -deltaBRange.Lower, deltaBRange.Upper, 1, 1]);
            }

            return result;
        }
        
        /// <summary>
        /// Copies the job's DeltaE2000 kl, kc and kh weights into slots 0 to 2 of each hull's
        /// array, so every hull gets the same values. The configuration is looked up by the parent
        /// parameter attribute's oid, whereas the CMC and 94 variants use the limit's own
        /// AttributeTypeOid.
        /// </summary>
        private List<double[]> GetParametersForDeltaE2000(JobAttributeSettings jobAttributeSettings, int numHulls)
        {
            var result = new List<double[]>();
            
            var limitIdentifier = LimitIdentifier.DeltaE2000;
            var configuration = jobAttributeSettings.GetConfiguration(limitIdentifier.AttributeType.ParameterParentAttributeType.AttributeOid);
            // A missing configuration, or one whose Parameters is another type, falls back to
            // default arrays. The hull count stays intact, so the hulls are computed with weights
            // of 1.
            if (configuration == null)
            {
                logger.WarnFormat("Missing parameters for limit '{0}' ({1}).", limitIdentifier.DisplayName, limitIdentifier.AttributeTypeOid);
                return GetEmptyParametersList(numHulls);
            }

            if (configuration.Parameters is not ParametersDeltaE2000 parameters)
            {
                logger.ErrorFormat("Configuration with AttributeTypeOid ({0}) was not DeltaE2000...", Array.Empty<object>());
                return GetEmptyParametersList(numHulls);
            }

            
            // The loop counter only sets the repeat count: the loop yields numHulls arrays with
            // identical contents.
            for (var i = 1; i <= numHulls; i++)
            {
                var parameterItem = GetDefaultParameters();

                parameterItem[0] = parameters.DeltaE2000Kl;
                parameterItem[1] = parameters.DeltaE2000Kc;
                parameterItem[2] = parameters.DeltaE2000Kh;
                
                result.Add(parameterItem);
            }

            return result;
        }

        /// <summary>
        /// Copies the CMC L and C values into slots 0 and 1, leaving slot 2 and the rest at 1. Its
        /// fallbacks match those of GetParametersForDeltaE2000.
        /// </summary>
        private List<double[]> GetParametersForDeltaECmc(JobAttributeSettings jobAttributeSettings, int numHulls)
        {
            var result = new List<double[]>();
            
            var limitIdentifier = LimitIdentifier.DeltaECmc;
            var configuration = jobAttributeSettings.GetConfiguration(limitIdentifier.AttributeTypeOid);
            if (configuration == null)
            {
                logger.WarnFormat("Missing parameters for limit '{0}' ({1}).", limitIdentifier.DisplayName, limitIdentifier.AttributeTypeOid);
                return GetEmptyParametersList(numHulls);
            }

            if (configuration.Parameters is not ParametersCmc parameters)
            {
                logger.ErrorFormat("Configuration with AttributeTypeOid ({0}) was not parametersCmc...", Array.Empty<object>());
                return GetEmptyParametersList(numHulls);
            }

            
            for (var i = 1; i <= numHulls; i++)
            {
                var parameterItem = GetDefaultParameters(); 
                parameterItem[0] = parameters.L;
                parameterItem[1] = parameters.C;
                result.Add(parameterItem);
            }

            return result;
        }
        
        /// <summary>
        /// Same as GetParametersForDeltaE2000 but with the 94 weights Kl, Kc and Kh, looked up by
        /// the limit's AttributeTypeOid.
        /// </summary>
        private List<double[]> GetParametersForDeltaE94(JobAttributeSettings jobAttributeSettings, int numHulls)
        {
            var result = new List<double[]>();
            
            var limitIdentifier = LimitIdentifier.DeltaE94;
            var configuration = jobAttributeSettings.GetConfiguration(limitIdentifier.AttributeTypeOid);
            if (configuration == null)
            {
                logger.WarnFormat("Missing parameters for limit '{0}' ({1}).", limitIdentifier.DisplayName, limitIdentifier.AttributeTypeOid);
                return GetEmptyParametersList(numHulls);
            }

            if (configuration.Parameters is not ParametersDeltaE94 parameters)
            {
                logger.ErrorFormat("Configuration with AttributeTypeOid ({0}) was not DeltaE2000...", Array.Empty<object>());
                return GetEmptyParametersList(numHulls);
            }

            
            for (var i = 1; i <= numHulls; i++)
            {
                var parameterItem = GetDefaultParameters();

                parameterItem[0] = parameters.Kl;
                parameterItem[1] = parameters.Kc;
                parameterItem[2] = parameters.Kh;
                
                result.Add(parameterItem);
            }

            return result;
        }

        /// <summary>
        /// This and the five GetDeltaEList wrappers below only bind a limit identifier to
        /// GetDeltaEListForLimit.
        /// </summary>
        private List<double> GetDeltaEListForDeltaELimit(IList<IJobLimit> jobLimits, int numHulls)
        {
            return GetDeltaEListForLimit(jobLimits, numHulls, LimitIdentifier.DeltaE);
        }
        
        private List<double> GetDeltaEListForDeltaE2000Limit(IList<IJobLimit> jobLimits, int numHulls)
        {
            return GetDeltaEListForLimit(jobLimits, numHulls, LimitIdentifier.DeltaE2000);
        }
        
        private List<double> GetDeltaEListForDeltaECmcLimit(IList<IJobLimit> jobLimits, int numHulls)
        {
            return GetDeltaEListForLimit(jobLimits, numHulls, LimitIdentifier.DeltaECmc);
        }

        private List<double> GetDeltaEListForDeltaE94Limit(IList<IJobLimit> jobLimits, int numHulls)
        {
            return GetDeltaEListForLimit(jobLimits, numHulls, LimitIdentifier.DeltaE94);
        }
        
        private List<double> GetDeltaEListForDeltaEHunterLimit(IList<IJobLimit> jobLimits, int numHulls)
        {
            return GetDeltaEListForLimit(jobLimits, numHulls, LimitIdentifier.DeltaEHunter);
        }
        
        private List<double> GetDeltaEListForDeltaEFmc2Limit(IList<IJobLimit> jobLimits, int numHulls)
        {
            return GetDeltaEListForLimit(jobLimits, numHulls, LimitIdentifier.Fmc2);
        }

        /// <summary>
        /// Takes the upper bound of each merged range at positions 1 to numHulls as that hull's
        /// deltaE threshold and ignores the lower bounds. Unlike the Lab and LCh parameter
        /// builders, it requires exactly numHulls + 1 ranges, so surplus ranges also produce an
        /// empty list and therefore no hulls.
        /// </summary>
        private List<double> GetDeltaEListForLimit(IList<IJobLimit> jobLimits, int numHulls, LimitIdentifier limitIdentifier)
        {
            var deltaEList = new List<double>();
            var deltaEOrderedList = GetOrderedListOfRanges(jobLimits, limitIdentifier);

            // With numHulls 3, four ranges pass; three or five fail.
            if (deltaEOrderedList.Count-1 != numHulls)
            {
                logger.WarnFormat("No limits defined for '{0}'.", limitIdentifier.DisplayName);
                return deltaEList;
            }

            // deltaE has 0 index to skip the embedded segment (which describes the conditional distribution for L given c, h -> not helpful computing DeltaE)
            for (var i = 1; i <= numHulls; i++)
            {
                var resultItem = deltaEOrderedList[i].Value;
                var deltaE = resultItem.Upper;
                deltaEList.Add(deltaE);
            }

            return deltaEList;
        }

        /// <summary>
        /// Translates the chart enum to the wrapper's DELTA_TYPE. DeltaLab and DeltaLch have no arm
        /// and fall to UNKNOWN, which is the value the wrapper receives for those hulls.
        /// </summary>
        private DELTA_TYPE MapToDeltaType(CieLabChartDeltaTypeEnum cieEnum)
        {
            return cieEnum switch
            {
                CieLabChartDeltaTypeEnum.NONE => DELTA_TYPE.NONE,
                CieLabChartDeltaTypeEnum.CMetric => DELTA_TYPE.CMETRIC,
                CieLabChartDeltaTypeEnum.DeltaE => DELTA_TYPE.CIELab,
                CieLabChartDeltaTypeEnum.DeltaECmc => DELTA_TYPE.CMC,
                CieLabChartDeltaTypeEnum.Hunter => DELTA_TYPE.Hunter,
                CieLabChartDeltaTypeEnum.FMC2 => DELTA_TYPE.FMC2,
                CieLabChartDeltaTypeEnum.DeltaE94 => DELTA_TYPE.E94,
                CieLabChartDeltaTypeEnum.DeltaE2000 => DELTA_TYPE.E2000,
                _ => DELTA_TYPE.UNKNOWN
            };
        }

        /// <summary>
        /// Uses the first limit whose AttributeTypeOid matches the identifier and ignores any later
        /// match. Its sections are merged per LimitEvaluationIndex and sorted by that index
        /// descending. With indices 0 to 3 the list reads 3, 2, 1, 0, so callers skipping position
        /// 0 use indices 2, 1 and 0.
        /// </summary>
        public List<KeyValuePair<int, LimitRange>> GetOrderedListOfRanges(IList<IJobLimit> jobLimits, LimitIdentifier identifier)
        {
            var jobLimit = jobLimits.FirstOrDefault(l => l.AttributeTypeOid == identifier.AttributeTypeOid);
            if (jobLimit == null)
            {
                // An absent limit gives an empty list, which fails each caller's count check.
                logger.WarnFormat("Missing limits for '{0}'.", identifier.DisplayName);
                return new List<KeyValuePair<int, LimitRange>>();
            }
            // The trend service supplies the sections for this one limit; their bounds are merged
            // below.
            var sections = trendService.GetSections(jobLimit);

            var mergedSections = MergeSections(sections).OrderByDescending(i => i.Key).ToList();
            return mergedSections.ToList();
        }

        /// <summary>
        /// Collapses all sections sharing a LimitEvaluationIndex into one LimitRange holding the
        /// largest upper and smallest lower bound. For example, index-1 sections (-1, 2) and (-0.5,
        /// 3) give Lower -1 and Upper 3.
        /// </summary>
        public Dictionary<int, LimitRange> MergeSections(IList<LimitInnerSection> sections)
        {
            var resultDictionary = new Dictionary<int, LimitRange>();

            foreach (var section in sections)
            {
                if (!resultDictionary.ContainsKey(section.LimitEvaluationIndex))
                {
                    resultDictionary.Add(section.LimitEvaluationIndex, new LimitRange());
                }

                // The entry is reached through the limitRange field rather than a local, so the
                // field keeps the last range after the loop.
                limitRange = resultDictionary[section.LimitEvaluationIndex];

                // A new LimitRange starts at NaN, and every comparison with NaN is false, so the
                // IsNaN test is what lets the first section set the bound.
                if ((section.LimitUpper > limitRange.Upper) || double.IsNaN(limitRange.Upper))
                {
                    limitRange.Upper = section.LimitUpper;
                }

                if ((section.LimitLower < limitRange.Lower) || double.IsNaN(limitRange.Lower))
                {
                    limitRange.Lower = section.LimitLower;
                }
            }

            return resultDictionary;
        }

        /// <summary>
        /// Mutable pair of bounds that start as NaN, meaning unset until MergeSections writes them.
        /// It is a class, so updating the instance fetched from the dictionary changes the stored
        /// entry in place.
        /// </summary>
        public class LimitRange
        {
            public LimitRange()
            {
                Upper = double.NaN;
                Lower = double.NaN;
            }

            public double Upper { get; set; }

            public double Lower { get; set; }
        }
    }
}
