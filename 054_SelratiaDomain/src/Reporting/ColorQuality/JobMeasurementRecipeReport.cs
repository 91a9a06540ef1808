/*
 * Assembles recipe report data for one target of a color-quality record. The constructor walks the
 * job sequences in Sequence order and builds one sequence report per job from that target's
 * predicted and measured entries. It then loads the job, target and sample custom-property types
 * and lets the property service add missing properties to the record. Finally it turns the
 * record's custom properties into label/value pairs. All of this work happens inside the
 * constructor, including blocking waits on the asynchronous property service.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Selratia.CustomProperties.Abstractions.PublishedLanguage;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Interfaces.Biz.Reporting;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Tracking;
using Selratia.Framework.Collections;
using static Selratia.Framework.Collections.KeyValuePairs;

namespace Selratia.Domain.Reporting.ColorQuality;

public class JobMeasurementRecipeReport : IRecipeData
{
    public JobMeasurementRecipeReport(
        int targetId,
        Selratia.Domain.DbEntities.ColorQualityAggregate.ColorQuality colorQuality,
        string recipeNameOverwrite = null,
        string disclaimerText = null)
    {
        // A record with no job sequences is rejected with ArgumentException before anything is
        // built. As a result, at least one sequence report exists afterwards.
        if (colorQuality.JobSequences.Count <= 0)
        {
            throw new ArgumentException("List JobSequences can be empty");
        }

        // The record's default condition is passed to every sequence; no per-job condition is
        // chosen.
        var conditionMatchedToJob = colorQuality.DefaultCondition;
        
        var target = colorQuality.Target.GetById(targetId);
        var jobSequence = new List<IRecipeSequenceData>();
        // OrderBy is stable, so jobs with equal Sequence values stay in their stored order.
        foreach (var job in colorQuality.JobSequences.OrderBy(i=>i.Sequence))
        {
            var jobMeasurementPred = job.GetPredictedById(targetId);
            var jobMeasurementDispensed = job.GetById(targetId);
            var jobRecipeSequenceReport = new JobMeasurementSequenceReport(job.Sequence, conditionMatchedToJob, target,
                jobMeasurementPred,
                jobMeasurementDispensed, recipeNameOverwrite);

            jobSequence.Add(jobRecipeSequenceReport);
        }
        RecipeSequenceData = jobSequence;

        if (0 < jobSequence.Count)
        {
            // Last and active both point at the report for the job with the highest Sequence
            // value.
            LastRecipeSequenceData = jobSequence.Last();
            ActiveRecipeSequenceData = jobSequence.Last();
        }

        var propertyTypeService = Abstractions.Factory.ServiceLocator.ObjectFactory.Create<IPropertyTypeService>();

        // Each query runs on the thread pool and is waited for with .Result, so the constructor
        // blocks until all three finish. A failure surfaces as an AggregateException.
        var jobPropertyTypes = Task.Run(() =>
            propertyTypeService.GetCustomPropertiesAsync(Constants.CustomPropertiesType.ColorQualityJob, CancellationToken.None)).Result;
        var targetPropertyTypes = Task.Run(() =>
            propertyTypeService.GetCustomPropertiesAsync(Constants.CustomPropertiesType.ColorQualityTarget, CancellationToken.None)).Result;
        var samplePropertyTypes = Task.Run(() =>
            propertyTypeService.GetCustomPropertiesAsync(Constants.CustomPropertiesType.ColorQualitySample, CancellationToken.None)).Result;
        // Runs before the loop below reads DomainCustomProperties, so whatever it changes on
        // colorQuality appears in the resulting list.
        propertyTypeService.AddMissingCustomProperties(colorQuality, jobPropertyTypes, targetPropertyTypes, samplePropertyTypes);
       
        
        var customPropertyData = new List<ILabelValueData>();
        // A property without a type sorts as 0 and is labelled with its PropertyTypeId instead of
        // a display label.
        foreach (var i in colorQuality.DomainCustomProperties.OrderBy(kv => kv.Type?.SortOrder ?? 0))
        {
            var pt = i.Type;
            var typename = pt?.DisplayLabel() ?? i.PropertyTypeId;
            var property = new LabelValueItem(
                typename,
                i.PropertyValue
            );
            customPropertyData.Add(property);
        }

        CustomPropertyData = customPropertyData;
        DisclaimerHtml = disclaimerText;
        // Always an empty list. CanData, MachineData and SiteData stay null unless a caller sets
        // them.
        CustomPropertyProductionData = new List<ILabelValueData>();
    }

    public List<ILabelValueData> CustomPropertyData { get; }
    public List<ILabelValueData> CustomPropertyProductionData { get; }

    public List<IRecipeSequenceData> RecipeSequenceData { get; }
    public IRecipeSequenceData LastRecipeSequenceData { get; }
    public IRecipeSequenceData ActiveRecipeSequenceData { get; }
    public List<ICanData> CanData { get; set; }
    public List<IColorantSetData> ColorantSetData { get;}

    public List<IMachineData> MachineData { get; set; }

    public List<ISiteData> SiteData { get; set; }

    public string DisclaimerHtml { get; set;  }
}
