/*
 * Creates a new color quality from a template and opens it. The template is either given directly
 * in NewColorQualityFromTemplateCommandParameters or loaded by oid from the repository. After a
 * permission check on the template's job type, the template is repaired and upgraded, and the
 * factory builds a new job from it. The job is then opened through OpenColorQualityCommand, and
 * this command returns that command's result.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Framework.DependencyInjection;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Interfaces;
using Selratia.Ui.Utilities;

namespace Selratia.Ui.Commands;

/// <summary>
/// Implements IOpenEntityCommand, so it can be reached by any open-entity parameters that carry an
/// oid.
/// </summary>
public class NewColorQualityFromTemplateCommand : BaseCommandAsyncWithBaseResult<IOpenEntityCommandParameters>, IOpenEntityCommand
{
    private readonly IWhiteLabelService whiteLabelService;

    private readonly IColorQualityFactory colorQualityFactory;
                
    private readonly OpenColorQualityCommand openColorQualityCommand;
    private readonly IColorQualityRepository colorQualityRepository;

    public NewColorQualityFromTemplateCommand(IColibriLoggerSingleton logger, IColorQualityFactory colorQualityFactory, OpenColorQualityCommand openColorQualityCommand, IWhiteLabelService whiteLabelService, IObjectFactory objectFactory, IColorQualityRepository colorQualityRepository) : base(logger, objectFactory)
    {
        this.colorQualityFactory = colorQualityFactory;
        this.openColorQualityCommand = openColorQualityCommand;
        this.whiteLabelService = whiteLabelService;
        this.colorQualityRepository = colorQualityRepository;
    }

    public override ColibriCommandType ColibriCommandType => ColibriCommandType.NewColorQualityFromTemplateColibriCommand;

    public override string DisplayName => whiteLabelService.NewColorQualityFromTemplate();

    protected override async Task<ICommandResultBase> OnExecuteAsync(IOpenEntityCommandParameters parameters, CancellationToken cancellationToken)
    {
        // Nullable because the repository path may find nothing.
        ColorQuality? colorQualityTemplate;
        // An already-loaded template skips the database query entirely.
        if (parameters is NewColorQualityFromTemplateCommandParameters colorQualityArgs)
        {
            colorQualityTemplate = colorQualityArgs.Element;
        }
        else
        {
            // ForNavigation is turned off for this load.
            var filterSet = new ColorQualityFilterSet(parameters.Oid) {ForNavigation = false};
            var elements = await colorQualityRepository.GetByFilterAsync(filterSet, cancellationToken).ConfigureAwait(false);
            // Only the first match is used. No match leaves the template null.
            colorQualityTemplate = elements.FirstOrDefault();
        }

        if (colorQualityTemplate is null)
        {
            // A missing template is an exception rather than a failed result, and the message
            // names the oid.
            throw new InvalidOperationException($"Could not load colorquality template '{parameters.Oid}'.");
        }

        // Denial returns a failed result carrying the localized message with the job type's
        // display name, before the template is changed.
        if (!ObjectFactory.Create<PermissionCheck>().JobTypeCanBeStarted(colorQualityTemplate))
        {
            var message = string.Format(LiteralsResx.YouCannotStartAJobType, colorQualityTemplate!.JobType.DisplayName);
            return new CommandResult(false, message);
        }

        // The template is fixed and upgraded in place before the factory copies it, so the new job
        // is built from the upgraded data.
        colorQualityTemplate.FixAndUpgrade();
        // This method does not save the new job. It is only handed to the open command.
        var newColorQuality = colorQualityFactory.CreateFromTemplate(colorQualityTemplate);

        // The final true flag and the color quality folder type are passed as given to the open
        // parameters.
        return await openColorQualityCommand.ExecuteAsync(new ColorQualityOpenCommandParameters(newColorQuality, parameters.MainViewModel, FolderType.ColorQuality, true), cancellationToken).ConfigureAwait(false);
    }
}
