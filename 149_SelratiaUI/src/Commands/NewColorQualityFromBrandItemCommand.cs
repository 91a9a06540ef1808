/*
 * Starts a new color quality job from a brand item and a chosen color quality template, then saves
 * and opens it. The command fetches the brand item's details and loads the samples listed in its
 * StandardOids. It loads the template and checks that its job type may be started. It maps the
 * brand item images to job target images and builds the job from the template, samples and images.
 * It then adjusts the measurement settings, links the job to the brand item, and hands it to the
 * UI service, which saves it and opens it through OpenColorQualityCommand.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Selratia.BrandAndDesign.Abstractions.Dtos.Response.Interfaces;
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.ExecutionContexts;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Architecture;
using Selratia.Framework.DependencyInjection;
using Selratia.Localization.Abstractions;
using Selratia.Produce.Cq.Entities.Sample;
using Selratia.Produce.Cq.Integration.Mappers;
using Selratia.Services.Interfaces;
using Selratia.Ui.Interfaces;
using Selratia.Ui.Utilities;

namespace Selratia.Ui.Commands
{
    /// <summary>
    /// Command whose parameter type is the nested NewColorQualityFromBrandItemCommandParameters.
    /// Callers must supply the main view model, the brand item oid and the template oid.
    /// </summary>
    public class
        NewColorQualityFromBrandItemCommand : BaseCommandAsyncWithBaseResult<
            NewColorQualityFromBrandItemCommand.NewColorQualityFromBrandItemCommandParameters>
    {
        private readonly IBrandAndDesignService brandAndDesignService;
        private readonly IColorQualityFactory colorQualityFactory;
        private readonly IColorQualityRepository colorQualityRepository;
        private readonly IColorQualityUiService colorQualityUiService;
        private readonly OpenColorQualityCommand openColorQualityCommand;
        /// <summary>
        /// Turns the brand item's image DTOs into the target images the factory attaches to the new
        /// job.
        /// </summary>
        private readonly IBrandItemImageMapper skuImageMapper;
        private readonly ISampleRepository sampleRepository;

        /// <summary>
        /// All collaborators are injected. The logger and object factory go to the base class,
        /// which exposes them as Logger and ObjectFactory.
        /// </summary>
        public NewColorQualityFromBrandItemCommand(IColibriLoggerSingleton logger,
            ISampleRepository sampleRepository, IColorQualityFactory colorQualityFactory,
            IColorQualityRepository colorQualityRepository, OpenColorQualityCommand openColorQualityCommand,
            IBrandAndDesignService brandAndDesignService, IColorQualityUiService colorQualityUiService,
            IObjectFactory objectFactory, IBrandItemImageMapper skuImageMapper)
            : base(logger, objectFactory)
        {
            this.sampleRepository = sampleRepository;
            this.colorQualityFactory = colorQualityFactory;
            this.colorQualityRepository = colorQualityRepository;
            this.openColorQualityCommand = openColorQualityCommand;
            this.brandAndDesignService = brandAndDesignService;
            this.colorQualityUiService = colorQualityUiService;
            this.skuImageMapper = skuImageMapper;
        }

        public override ColibriCommandType ColibriCommandType =>
            ColibriCommandType.NewColorQualityColibriFromBrandItemCommand;

        /// <summary>
        /// The steps run in order: fetch, load samples, load template, check permission, build,
        /// adjust, save and open. A failed permission check returns early, so nothing is built or
        /// saved.
        /// </summary>
        protected override async Task<ICommandResultBase> OnExecuteAsync(
            NewColorQualityFromBrandItemCommandParameters parameters,
            CancellationToken cancellationToken)
        {
            var brandItem = await brandAndDesignService.GetSkuDetailsForCqAsync(parameters.BrandItemOid, cancellationToken);
            // Guards the result before StandardOids and Images are read below.
            Check.NullCheck(brandItem, nameof(brandItem), nameof(OnExecuteAsync));

            // The filter is built from the brand item's standard oids, so only those samples are
            // fetched.
            var sampleFilterSet = new SampleFilterSet(brandItem.StandardOids);
            var samples = await sampleRepository.GetByFilterAsync(sampleFilterSet, cancellationToken);
            // A count mismatch is only logged, and the job is still built from whatever loaded.
            // For example, with 3 standard oids and 2 samples found, the log reads "Loaded 2 but
            // expected 3" and the job gets 2 samples.
            if (samples.Count != brandItem.StandardOids.Count)
            {
                Logger.InfoFormat(
                    "Could not load all standards associated with Brand Item. Loaded {0} but expected {1}. This is normal if  tone-levels are included.",
                    samples.Count, brandItem.StandardOids.Count);
            }

            var colorQualityTemplate = await colorQualityRepository.GetSingleAsync(parameters.ColorQualityTemplateOid, cancellationToken);
            // On denial the result is a failed command result with the localized message and the
            // job type's display name, and no job is created.
            if (!ObjectFactory.Create<PermissionCheck>().JobTypeCanBeStarted(colorQualityTemplate))
            {
                return CommandResult.CreateFailedCommandResult(string.Format(LiteralsResx.YouCannotStartAJobType,
                    colorQualityTemplate.JobType.DisplayName));
            }

            var targetImages = this.skuImageMapper.CreateJobTargetImagesFromDto(brandItem.Images);

            // Each repository sample is mapped to a CQSample before the factory combines it with
            // the template and the target images.
            var colorQualityFromSamples = colorQualityFactory.CreateFromSamples(colorQualityTemplate,
                new List<CQSample>(samples.Select(s => SampleMapper.ToCQSample<CQSample>(s))), targetImages,
                true);
            // The settings overrides apply only when both Settings and TemplateData exist.
            // Otherwise the factory's values stay unchanged.
            if (colorQualityFromSamples.Settings?.TemplateData != null)
            {
                // When creating a new color quality from a brand item, we want to use the measurement averaging
                // if the brand item has it enabled, and we also want to average measurements to 1
                colorQualityFromSamples.Settings.TemplateData.OverBlackMeasurementMandatory = false;
                // This is true if any standard point on any brand item image has MeasureAverage
                // set. With no images or no points it is false.
                colorQualityFromSamples.Settings.TemplateData.MeasurementAveragingEnabled = brandItem.Images
                    .SelectMany(i => i.StandardPoints).Any(sp => sp.MeasureAverage);
                // Maximum and minimum are both 1, so the averaging window holds exactly one
                // measurement.
                colorQualityFromSamples.Settings.TemplateData.MaximumNumberOfMeasurementsToAverage = 1;
                colorQualityFromSamples.Settings.TemplateData.MinimumNumberOfMeasurementsToAverage = 1;
                // Along with the over-black relaxation above, this keeps the new job from
                // requiring a job name.
                colorQualityFromSamples.Settings.TemplateData.JobNameMandatory = false;
            }

            // Records the brand item's oid on the job so the job stays tied to the brand item it
            // came from.
            colorQualityFromSamples.ClassicDesignOid = brandItem.Oid;

            // The first callback does nothing. The second receives an oid but opens the in-memory
            // colorQualityFromSamples object in the color quality folder, rather than reloading it
            // by that oid.
            await colorQualityUiService.TryToSaveAsNewUsingPathAndNameSchemasIfPossible(
                parameters.MainViewModel.CurrentViewModel, colorQualityFromSamples, FolderType.ColorQuality,
                () => Task.CompletedTask, async oid => await openColorQualityCommand
                                                           .ExecuteAsync(
                                                               new ColorQualityOpenCommandParameters(
                                                                   colorQualityFromSamples,
                                                                   parameters.MainViewModel, FolderType.ColorQuality,
                                                                   true),
                                                               cancellationToken)
                                                           .ConfigureAwait(false),
                cancellationToken).ConfigureAwait(false);

            // The save call returns no value here that is checked, so success is reported whenever
            // the method gets this far.
            return CommandResult.CreateSuccessCommandResult();
        }

        /// <summary>
        /// Immutable input for the command: the main view model, whose current view model hosts the
        /// save dialog, plus the brand item and template oids.
        /// </summary>
        public class NewColorQualityFromBrandItemCommandParameters
        {
            public NewColorQualityFromBrandItemCommandParameters(IMainViewModel mainViewModel, Guid brandItemOid,
                Guid colorQualityTemplateOid)
            {
                MainViewModel = mainViewModel;
                BrandItemOid = brandItemOid;
                ColorQualityTemplateOid = colorQualityTemplateOid;
            }

            public IMainViewModel MainViewModel { get; }

            public Guid BrandItemOid { get; }

            public Guid ColorQualityTemplateOid { get; }
        }
    }
}
