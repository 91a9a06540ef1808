/*
 * Builds a new color quality job from a template and the selected preview elements, then opens it.
 * OnExecuteAsync keeps only elements accepted by IsAllowedElement, loads their models through the
 * data browser service, puts any template targets in front, and lets the color quality factory
 * build the job. Each Sample's spectrum condition is then checked against the template's default
 * condition, with a warning toast per mismatch. Custom properties are then added, a name is set
 * from the save path schema or a UTC timestamp, and OpenColorQualityCommand shows the result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Selratia.CustomProperties.Abstractions.PublishedLanguage;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Exceptions;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Services.Job;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;
using Selratia.Domain.Tracking;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Time;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Interfaces;
using Selratia.Ui.SingleReports.ViewModels;
using Selratia.Ui.Toastr;

namespace Selratia.Ui.Commands;

public class QuickColorQualityJobFromTemplateCommand : BaseCommandAsyncWithBaseResult<QuickColorQualityJobCommandParameters>
{
    private readonly IColorQualityFactory colorQualityFactory;
    private readonly IWhiteLabelService whiteLabelService;
    private readonly OpenColorQualityCommand openColorQualityCommand;
    private readonly IJobPathBuilder jobPathBuilder;
    private readonly IDataBrowserBizService dataBrowserBizService;
    private readonly IPropertyTypeService propertyTypeService;
    private readonly ISpectrumConditionFactory spectrumConditionFactory;

    public QuickColorQualityJobFromTemplateCommand
    (
        IColibriLoggerSingleton logger,
        IColorQualityFactory colorQualityFactory,
        OpenColorQualityCommand openColorQualityCommand,
        IWhiteLabelService whiteLabelService,
        IJobPathBuilder jobPathBuilder,
        IDataBrowserBizService dataBrowserBizService,
        IObjectFactory objectFactory,
        IPropertyTypeService propertyTypeService,
        ISpectrumConditionFactory spectrumConditionFactory
    ) : base(logger, objectFactory)
    {
        this.colorQualityFactory = colorQualityFactory;
        this.openColorQualityCommand = openColorQualityCommand;
        this.whiteLabelService = whiteLabelService;
        this.jobPathBuilder = jobPathBuilder;
        this.dataBrowserBizService = dataBrowserBizService;
        this.propertyTypeService = propertyTypeService;
        this.spectrumConditionFactory = spectrumConditionFactory;
    }

    /// <summary>
    /// Results, recipes, samples and measurement history models pass directly. A search result
    /// passes only if its underlying implementation type is Result or AbstractSample or derives
    /// from one of them. Every other element, including any other search result, yields false.
    /// </summary>
    internal static bool IsAllowedElement(IPreviewElement previewElement)
    {
        if (
            previewElement is IPreviewResult
            || previewElement is IPreviewRecipe
            || previewElement is IPreviewSample
            || previewElement is IPreviewMeasurementHistoryModel
            )
        {
            return true;
        }
        if (previewElement is IPreviewSearchResult ipsr)
        {
            // search result is based on these types
            var type = ipsr.SearchDataTypeSafe.ImplementationType;
            if (typeof(Domain.DbEntities.JobAggregate.Result).IsAssignableFrom(type)
                || typeof(AbstractSample).IsAssignableFrom(type)
                )
            {
                return true;
            }
        }

        return false;
    }

    public override ColibriCommandType ColibriCommandType => ColibriCommandType.QuickColorQualityJobFromTemplateColibriCommand;

    protected override async Task<ICommandResultBase> OnExecuteAsync
    (
        QuickColorQualityJobCommandParameters parameters,
        CancellationToken cancellationToken
        )
    {
        // This is only a precheck that at least one usable element exists; only the allowed
        // elements are passed to the loader below.
        if (parameters.Elements.FirstOrDefault(IsAllowedElement) is null)
        {
            Logger.Debug("No valid elements selected.");
            return new CommandResult(false, LiteralsResx.NoElementSelected);
        }

        var template = parameters.Template;
        if (template is null)
        {
            Logger.Error("No template defined.");
            return new CommandResult(false, LiteralsResx.MissingTemplate);
        }

        // Waits 200 ms before loading, and the wait receives the command's cancellation token.
        await SleepService.WaitAsync(TimeSpan.FromMilliseconds(200), cancellationToken).ConfigureAwait(false);

        // clean up and evaluate selected elements.
        var allowedElements = new List<ModelBase>();
        var selectedElements = parameters.Elements.Where(IsAllowedElement).ToList();
        // Only allowed elements are requested. The loader may return fewer models than requested,
        // which is logged as a warning below but is not treated as an error.
        var loaded = await dataBrowserBizService.LoadElementsAsync(selectedElements, cancellationToken).ConfigureAwait(false);
        allowedElements.AddRange(loaded);

        Logger.DebugFormat(
            "Loaded {0} elements from given {1} elements to start a quick {2} job.",
            allowedElements.Count,
            parameters.Elements.Count,
            whiteLabelService.JobName()
        );

        if (selectedElements.Count != allowedElements.Count)
        {
            Logger.WarnFormat("Could not load all desired elements for the quick {0} job!", whiteLabelService.JobName());
        }

        // The precheck returns a failed result, but an empty load throws
        // NoElementSelectedException instead.
        if (allowedElements.Count == 0)
        {
            Logger.Warn("No (valid) elements selected for quick job!");
            throw new NoElementSelectedException();
        }

        // Template targets are inserted at index 0, so the factory receives them ahead of the
        // loaded elements. A null target, null measurements or an empty list adds nothing.
        if (template.Target?.Measurements?.Count > 0)
        {
            Logger.DebugFormat("Adding '{0}' targets from template.", template.Target.Measurements.Count);
            allowedElements.InsertRange(0, template.Target.Measurements);
        }

        var result = colorQualityFactory.CreateFromAllowedElements(template, allowedElements);

        var countSelectedItems = parameters.Elements.Count;
        var countSamplesOutsideOfFilter = 0;
        var messages = new HashSet<string>();
        // Only Sample instances are checked, including any template target that is a Sample.
        // Results and other models are skipped.
        foreach (var abstractModel in allowedElements)
        {
            if (abstractModel is not Sample sample)
            {
                continue;
            }

            var condition = template.DefaultCondition;
            // Derives the sample's condition from the first spectrum over white of its first
            // measurement. Each checked sample therefore needs at least one measurement with at
            // least one such spectrum.
            var recipeCondition = spectrumConditionFactory.CreateFactsCondition(
                sample.Measurements.First().SpectraOverWhite[0].SpectrumCondition
            );
            var detailedFilter = recipeCondition.FitsFactsFilterDetailed(condition);
            if (!detailedFilter.IsAtLeastOneNotMatching)
            {
                // expected filter, only interested in failed filter
                continue;
            }

            countSamplesOutsideOfFilter++;
            // Joins the formatted expected-versus-actual conditions with the detailed filter text.
            // The HashSet keeps one copy of each distinct message, while a toast is still shown
            // for every mismatching sample.
            var message = string.Format(
                LiteralsResx.ConditionFilterMismatchFilter0Actual1,
                condition.FactsDisplayString(),
                recipeCondition.FactsDisplayString()
            ) + detailedFilter.Message;
            messages.Add(message);

            parameters.MainViewModel.CreateToastr(
                message,
                whiteLabelService.ModuleName(ColibriModule.ColorQuality),
                ToastModel.ToastrTypeEnum.Warning,
                ToastModel.ToastrMessageTypeEnum.Application
                );
        }

        // Compared with all passed elements, not the loaded ones. With 3 elements passed and 3
        // mismatching samples the command throws, listing each distinct message on its own line;
        // with 3 passed and 2 mismatching it carries on.
        if (countSamplesOutsideOfFilter == countSelectedItems)
        {
            // all samples do not fit filter
            throw new Exception(string.Concat(messages.Select(i => i + Environment.NewLine)));
        }

        var properties = await propertyTypeService.GetCustomPropertiesAsync(
            CustomPropertiesType.ColorQualityJob, cancellationToken
        ).ConfigureAwait(false);
        var target = await propertyTypeService.GetCustomPropertiesAsync(
            CustomPropertiesType.ColorQualityTarget, cancellationToken
        ).ConfigureAwait(false);
        var sampleProperties = await propertyTypeService.GetCustomPropertiesAsync(
            CustomPropertiesType.ColorQualitySample, cancellationToken
        ).ConfigureAwait(false);
        // Adds the job, target and sample property definitions the job lacks. Each loaded element
        // or target that has custom properties is then handed, together with the job, to
        // TakeOverCustomProperties.
        propertyTypeService.AddMissingCustomProperties(
            result,
            properties,
            target,
            sampleProperties
                );
        foreach (var i in allowedElements)
        {
            if (i is IHasCustomProperties ihcp)
            {
                propertyTypeService.TakeOverCustomProperties(ihcp, result);
            }
        }

        // Item2 of the returned tuple holds the name built from the save path schema. A null or
        // empty name falls back to the current UTC time, formatted as
        // year-month-day_hour:minute:second.
        var nameResult = await jobPathBuilder.TrySetNameFromSavePathSchemaAsync(result, FolderType.ColorQuality, cancellationToken).ConfigureAwait(false);
        var name = nameResult.Item2;
        if (!string.IsNullOrEmpty(name))
        {
            Logger.DebugFormat("Set name '{0}' for quick job.", name);
            result.Name = name;
        }
        else
        {
            var defaultQuickJobName = DateTime.UtcNow.ToString("yyyy-MM-dd_HH:mm:ss");
            Logger.DebugFormat("Could not generate a name from the schema. Setting '{0}' for quick job.", defaultQuickJobName);
            result.Name = defaultQuickJobName;
        }

        Logger.Debug("Job created.");
        // Sets newFromTemplate to true. Opening runs as a separate command, and its result becomes
        // this command's result.
        var commandResult = await openColorQualityCommand.ExecuteAsync(
            new ColorQualityOpenCommandParameters(result, parameters.MainViewModel, FolderType.ColorQuality, newFromTemplate: true),
            cancellationToken
        ).ConfigureAwait(false);

        return commandResult;
    }
}
