/*
 * Fills a ColorQuality entity with default job settings. SetSettings attaches a new JobSettings,
 * turns on job limits, then fills template data, job attribute settings and a four-value limit
 * template, all written through colorQuality.Settings. Only after that does it build layout tabs,
 * and only when the job type is defined. CreateJobLayoutSettings dispatches on the job type to one
 * builder per type. Each builder makes sure the layout settings tree exists, then replaces its
 * Tabs list with two or three tabs whose pages come from the injected layout factory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selratia.Domain.Constants;
using Selratia.Domain.Constants.Attributes;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.ColorQualityAggregate.JobVisibility;
using Selratia.Domain.Exceptions;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Collections;

namespace Selratia.Biz.Factories.ColorQualityAggregate;

public class JobSettingsFactory : IJobSettingsFactory
{
  #region Private Members

    /// <summary>
    /// Used only to write a debug message just before CreateJobLayoutSettings throws for an
    /// undefined job type.
    /// </summary>
    private readonly IColibriLoggerSingleton logger;
    /// <summary>
    /// Supplies the default page items for each tab type when layout tabs are built.
    /// </summary>
    private readonly IJobLayoutSettingsFactory jobLayoutSettingsFactory;
    /// <summary>
    /// Supplies the twelve default attribute configurations added in SetJobAttributeSettings.
    /// </summary>
    private readonly IJobAttributeConfigurationFactory jobAttributeConfigurationFactory;
  #endregion Private Members

    #region Constructor

    public JobSettingsFactory(IColibriLoggerSingleton logger,IJobAttributeConfigurationFactory jobAttributeConfigurationFactory, IJobLayoutSettingsFactory jobLayoutSettingsFactory)
    {
        this.logger = logger;
        this.jobAttributeConfigurationFactory = jobAttributeConfigurationFactory;
        this.jobLayoutSettingsFactory = jobLayoutSettingsFactory;
    }
    #endregion Constructor
 
    /// <summary>
    /// A new JobSettings is attached on every call, so calling this again starts over instead of
    /// merging with earlier settings. The helpers below write through colorQuality.Settings and
    /// rely on SetSettings having been called first.
    /// </summary>
    public void SetSettings(ColorQuality colorQuality)
    {

    var jobSettings = new JobSettings();
   
        colorQuality.SetSettings(jobSettings);
        colorQuality.Settings.UseJobLimits = true;

        SetTemplateData(colorQuality);
        
        SetJobAttributeSettings(colorQuality);
        SetLimitTemplateSettings(colorQuality);
        
        // Skips layout creation for an undefined type, so that CreateJobLayoutSettings does not
        // throw UndefinedJobTypeException here. AirFuelMixture still throws
        // NotImplementedException, and an unlisted value throws ArgumentOutOfRangeException. In
        // both cases the template, attribute and limit settings above are already in place when
        // the exception leaves.
        if(colorQuality.JobTypeEnum != JobTypeEnum.Undefined) 
            CreateJobLayoutSettings(colorQuality);
    
    }


    /// <summary>
    /// Always replaces TemplateData with a new object. It holds a save path schema made of date and
    /// time tokens, an empty destination folder, no template name or folder, and fresh visibility
    /// settings.
    /// </summary>
    private static void SetTemplateData(ColorQuality colorQuality)
    {
        colorQuality.Settings.TemplateData = new JobTemplateData();
        colorQuality.Settings.TemplateData.SavePathSchema = "<Date,yyyy-MM-dd>/<Date,HH:mm:ss>";
        colorQuality.Settings.TemplateData.DestinationFolderPath = "";
        colorQuality.Settings.TemplateData.TemplateName = null;
        colorQuality.Settings.TemplateData.TemplateFolderOid = null;
        // Passing null gives GetCopyOrCreate nothing to copy from.
        colorQuality.Settings.TemplateData.JobVisibilitySettings= JobVisibilitySettings.GetCopyOrCreate(null);
    }

    /// <summary>
    /// Reads colorQuality.Settings without a null check, so Settings must already be set. When
    /// TemplateData is missing, the full template defaults are built first. In every case the
    /// visibility settings are then reset, even when they were just created by SetTemplateData.
    /// </summary>
    public void SetJobVisibilitySettings(ColorQuality colorQuality)
    {
        if (colorQuality.Settings.TemplateData == null)
        {
            SetTemplateData(colorQuality);
        }
        if (colorQuality.Settings.TemplateData != null)
            colorQuality.Settings.TemplateData.JobVisibilitySettings =
                JobVisibilitySettings.GetCopyOrCreate(null);
    }
    
    /// <summary>
    /// Installs the limit template with its four values, together with a PassedIndex of 2. Both are
    /// overwritten on every call.
    /// </summary>
    private static void SetLimitTemplateSettings(ColorQuality colorQuality)
    {
        colorQuality.Settings.LimitTemplate = CreateSettingsAbcdLimitTemplate();
        colorQuality.Settings.PassedIndex = 2;
    }

    /// <summary>
    /// Always starts from a new JobAttributeSettings, so configurations from an earlier call are
    /// not kept. The attribute type OIDs come in two groups of four: pass results and scoring, each
    /// for the measurement or sequence, evaluation and job levels. After that, the twelve default
    /// configurations are added one by one from the configuration factory.
    /// </summary>
    private void SetJobAttributeSettings(ColorQuality colorQuality)
    {
        colorQuality.Settings.JobAttributeSettings = new JobAttributeSettings();
        colorQuality.Settings.JobAttributeSettings.JobSequenceEvaluationPassedAttributeTypeOid = AttributeType.AllMeasurementsPassed.AttributeOid;
        colorQuality.Settings.JobAttributeSettings.JobEvaluationPassedAttributeTypeOid =  AttributeType.AllSequencesAndActiveStatisticalLimitsPassed.AttributeOid;
        colorQuality.Settings.JobAttributeSettings.JobPassedAttributeTypeOid =  AttributeType.AllJobEvalPassed.AttributeOid;

        colorQuality.Settings.JobAttributeSettings.JobMeasurementEvaluationScoringAttributeTypeOid = AttributeType.MeasEvalPenalityScoring.AttributeOid;
        colorQuality.Settings.JobAttributeSettings.JobSequenceEvaluationScoringAttributeTypeOid = AttributeType.JobSeqEvalAverageScoring.AttributeOid;
        colorQuality.Settings.JobAttributeSettings.JobEvaluationScoringAttributeTypeOid = AttributeType.JobEvalAverageScoring.AttributeOid;
        colorQuality.Settings.JobAttributeSettings.JobScoringAttributeTypeOid = AttributeType.JobAverageScoring.AttributeOid;

        colorQuality.Settings.JobAttributeSettings.AddConfiguration(jobAttributeConfigurationFactory.DeltaE2000Default());
        colorQuality.Settings.JobAttributeSettings.AddConfiguration(jobAttributeConfigurationFactory.DeltaECmcDefault());
        colorQuality.Settings.JobAttributeSettings.AddConfiguration(jobAttributeConfigurationFactory.Din99Default());
        colorQuality.Settings.JobAttributeSettings.AddConfiguration(jobAttributeConfigurationFactory.DeltaE94Default());
        colorQuality.Settings.JobAttributeSettings.AddConfiguration(jobAttributeConfigurationFactory.ColorDepthLevelDefault());
        colorQuality.Settings.JobAttributeSettings.AddConfiguration(jobAttributeConfigurationFactory.MetamerismIndexDefault());
        colorQuality.Settings.JobAttributeSettings.AddConfiguration(jobAttributeConfigurationFactory.ColorInconstancyDefault());
        colorQuality.Settings.JobAttributeSettings.AddConfiguration(jobAttributeConfigurationFactory.StrengthDefault());
        colorQuality.Settings.JobAttributeSettings.AddConfiguration(jobAttributeConfigurationFactory.DesiredUserWavelengthsDefault());
        colorQuality.Settings.JobAttributeSettings.AddConfiguration(jobAttributeConfigurationFactory.CostOfJobSetupDowntimeDefault());
        colorQuality.Settings.JobAttributeSettings.AddConfiguration(jobAttributeConfigurationFactory.AdjustedSpectrumDefault());
        colorQuality.Settings.JobAttributeSettings.AddConfiguration(jobAttributeConfigurationFactory.MelaninIndexDefault());
    }


    /// <summary>
    /// Builds the four limit values for strategies A, B, C and D, in that order, from the matching
    /// DefaultLimitTemplate entries.
    /// </summary>
    private static JobLimitTemplate CreateSettingsAbcdLimitTemplate()
    {
        #region Helper function

        JobLimitValueTemplate Create(DefaultLimitTemplate defaultLimitTemplate)
        {
#pragma warning disable CS0618 // Type or member is obsolete
            return new JobLimitValueTemplate(defaultLimitTemplate.DisplayNameDelegate(),
#pragma warning restore CS0618 // Type or member is obsolete
                defaultLimitTemplate.HtmlColor,
                defaultLimitTemplate.Index);
        }
        #endregion Helper function

        return new JobLimitTemplate
               {
                   TemplateValues =
                   [
                       Create(DefaultLimitTemplate.DynamicStrategyA),
                       Create(DefaultLimitTemplate.DynamicStrategyB),
                       Create(DefaultLimitTemplate.DynamicStrategyC),
                       Create(DefaultLimitTemplate.DynamicStrategyD)
                   ]
               };
    }
  
    /// <summary>
    /// Public, so it can be called on its own; the caller must make sure colorQuality.Settings is
    /// not null. For Undefined it logs a debug message and throws UndefinedJobTypeException. Every
    /// other listed type goes to its own builder, except AirFuelMixture, which throws.
    /// </summary>
    public void CreateJobLayoutSettings(ColorQuality aColorQuality)
    {
        var jobTypeEnum = aColorQuality.JobTypeEnum;
        switch (jobTypeEnum)
        {
            case JobTypeEnum.Undefined:
                logger.Debug("You cannot create the JobSettings if the JobType is not defined. Please define the JobType first!");
                throw new UndefinedJobTypeException();
            case JobTypeEnum.SingleMultiColor:
                CreateSingleMultiColorJobSettingsTemplates(aColorQuality);
                break;
            case JobTypeEnum.SingleMultiColorWithCorrection:
                CreateSingleMultiColorCorrectionJobSettingsTemplates(aColorQuality);
                break;
            case JobTypeEnum.CmykAndSpot:
                CreateCmykAndSpotJobSettingsTemplates(aColorQuality);
                break;
            case JobTypeEnum.CmykAndSpotWithCorrection:
                CreateCmykAndSpotCorrectionJobSettingsTemplates(aColorQuality);
                break;
            
            case JobTypeEnum.AirFuelMixture:
                throw new NotImplementedException($"'{aColorQuality.JobTypeEnum}' not implemented yet. See COL-5803");
            
            case JobTypeEnum.Industrial:
                CreateIndustrialJobSettingsTemplates(aColorQuality);
                break;
            case JobTypeEnum.IndustrialWithCorrection:
                CreateIndustrialWithCorrectionJobSettingsTemplates(aColorQuality);
                break;
            default:
                throw new ArgumentOutOfRangeException(nameof(JobTypeEnum), aColorQuality.JobTypeEnum, "Unknown JobType.");
        }              
    }

   
    /// <summary>
    /// Creates only the layout objects that are missing, so existing layout and tab settings are
    /// kept. The tab settings' JobTypeEnum is always set to the entity's current job type. Fails
    /// with a NullReferenceException if Settings is null.
    /// </summary>
    private static void PrepareColorQualitySettingsTree(ColorQuality aColorQuality)
    {
        if (aColorQuality.Settings.LayoutSettings == null)
        {
            aColorQuality.Settings.LayoutSettings = new JobLayoutSettings();
        }
        if (aColorQuality.Settings.LayoutSettings.JobLayoutTabSettings == null)
        {
            aColorQuality.Settings.LayoutSettings.JobLayoutTabSettings = new JobLayoutTabSettings();
        }
        aColorQuality.Settings.LayoutSettings.JobLayoutTabSettings.JobTypeEnum = aColorQuality.JobTypeEnum;
    }
    
        
    /// <summary>
    /// The tab type's Title is used for both the title and the tooltip. The tab also gets an empty
    /// color preview and the tab type's Oid. ToList copies the factory's observable collection into
    /// a plain list, so the tab holds its own list of pages.
    /// </summary>
    private JobLayoutTabItem CreateJobLayoutTabItem(JobLayoutTabType jobLayoutTabType)
    {
        ImprovedObservableCollection<JobLayoutPageItem> itemsInPage = jobLayoutSettingsFactory.InitDefaultLayoutPageItems(jobLayoutTabType);

        return new JobLayoutTabItem
        {
            Title = jobLayoutTabType.Title,
            Tooltip = jobLayoutTabType.Title,
            ColorPreview = "",
            LayoutPages = itemsInPage.ToList(),
            JobLayoutTabTypeOid = jobLayoutTabType.Oid
        };
    }
    
    /// <summary>
    /// Assigns a new Tabs list, so any tabs from an earlier call are replaced rather than added to.
    /// This holds for every builder below; here the two tabs are overview and target view.
    /// </summary>
    private void CreateSingleMultiColorJobSettingsTemplates(ColorQuality aColorQuality)
    {
        PrepareColorQualitySettingsTree(aColorQuality);
        var tabs = new List<JobLayoutTabItem>();
        var tab1 = CreateJobLayoutTabItem(JobLayoutTabType.SingleMultiColorJobOverview);
        tabs.Add(tab1);
        var tab2 = CreateJobLayoutTabItem(JobLayoutTabType.SingleMultiColorJobTargetView);
        tabs.Add(tab2);
        aColorQuality.Settings.LayoutSettings.JobLayoutTabSettings.Tabs = tabs;
    }
    
    private void CreateSingleMultiColorCorrectionJobSettingsTemplates(ColorQuality aColorQuality)
    {
        PrepareColorQualitySettingsTree(aColorQuality);
        var tabs = new List<JobLayoutTabItem>();
        var tab1 = CreateJobLayoutTabItem(JobLayoutTabType.SingleMultiColorWithCorrectionJobOverview);
        tabs.Add(tab1);
        var tab2 = CreateJobLayoutTabItem(JobLayoutTabType.SingleMultiColorWithCorrectionJobTargetView);
        tabs.Add(tab2);
        aColorQuality.Settings.LayoutSettings.JobLayoutTabSettings.Tabs = tabs;
    }
    
    /// <summary>
    /// The CMYK and spot layout is the only family with three tabs: overview, measurement and spot
    /// color view, in that order.
    /// </summary>
    private void CreateCmykAndSpotJobSettingsTemplates(ColorQuality aColorQuality)
    {
        PrepareColorQualitySettingsTree(aColorQuality);
        var tabs = new List<JobLayoutTabItem>();
        var tab1 = CreateJobLayoutTabItem(JobLayoutTabType.CmykAndSpotJobOverview);
        tabs.Add(tab1);
        var tab2 = CreateJobLayoutTabItem(JobLayoutTabType.CmykAndSpotJobMeasurement);
        tabs.Add(tab2);
        var tab3 = CreateJobLayoutTabItem(JobLayoutTabType.CmykAndSpotJobSpotColorView);
        tabs.Add(tab3);
        aColorQuality.Settings.LayoutSettings.JobLayoutTabSettings.Tabs = tabs;
    }
    
    /// <summary>
    /// Same three-tab structure as the plain CMYK and spot layout, but using the with-correction
    /// tab types.
    /// </summary>
    private void CreateCmykAndSpotCorrectionJobSettingsTemplates(ColorQuality aColorQuality)
    {
        PrepareColorQualitySettingsTree(aColorQuality);
        var tabs = new List<JobLayoutTabItem>();
        var tab1 = CreateJobLayoutTabItem(JobLayoutTabType.CmykAndSpotWithCorrectionJobOverview);
        tabs.Add(tab1);
        var tab2 = CreateJobLayoutTabItem(JobLayoutTabType.CmykAndSpotWithCorrectionJobMeasurement);
        tabs.Add(tab2);
        var tab3 = CreateJobLayoutTabItem(JobLayoutTabType.CmykAndSpotWithCorrectionJobSpotColorView);
        tabs.Add(tab3);
        aColorQuality.Settings.LayoutSettings.JobLayoutTabSettings.Tabs = tabs;
    }
    
    /// <summary>
    /// The industrial layout has two tabs, overview and target view, like the single/multi color
    /// layout but with its own tab types.
    /// </summary>
    private void CreateIndustrialJobSettingsTemplates(ColorQuality aColorQuality)
    {
        PrepareColorQualitySettingsTree(aColorQuality);
        var tabs = new List<JobLayoutTabItem>();
        var tab1 = CreateJobLayoutTabItem(JobLayoutTabType.IndustrialJobOverview);
        tabs.Add(tab1);
        var tab2 = CreateJobLayoutTabItem(JobLayoutTabType.IndustrialJobTargetView);
        tabs.Add(tab2);
        aColorQuality.Settings.LayoutSettings.JobLayoutTabSettings.Tabs = tabs;
    }
    
    /// <summary>
    /// Uses the with-correction variants of the two industrial tab types, again replacing any
    /// existing Tabs list.
    /// </summary>
    private void CreateIndustrialWithCorrectionJobSettingsTemplates(ColorQuality aColorQuality)
    {
        PrepareColorQualitySettingsTree(aColorQuality);
        var tabs = new List<JobLayoutTabItem>();
        var tab1 = CreateJobLayoutTabItem(JobLayoutTabType.IndustrialWithCorrectionJobOverview);
        tabs.Add(tab1);
        var tab2 = CreateJobLayoutTabItem(JobLayoutTabType.IndustrialWithCorrectionJobTargetView);
        tabs.Add(tab2);
        aColorQuality.Settings.LayoutSettings.JobLayoutTabSettings.Tabs = tabs;
    }
}
