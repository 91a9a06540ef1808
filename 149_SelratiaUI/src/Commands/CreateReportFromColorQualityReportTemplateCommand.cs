/*
 * Opens a single color-quality report as the current view of the main view model. It first
 * resolves which report template to use. Then it initializes a ColorQualitySingleReportViewModel
 * with the color quality and that template, and hands the view model to the main view model. A
 * missing color quality fails at once without logging. Any later exception is logged and returned
 * as a failed result with the exception's message.
 */
using System.Threading;
using System.Threading.Tasks;
using JetBrains.Annotations;
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorQualityReportTemplateAggregate;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Interfaces;
using Selratia.Ui.SingleReports.ViewModels;
using Selratia.Localization.Abstractions;

namespace Selratia.Ui.Commands
{
    public class CreateReportFromColorQualityReportTemplateCommand : BaseCommandAsyncWithBaseResult<CreateReportFromColorQualityReportTemplateCommandParameters>
    {
        private readonly IObjectFactory objectFactory;
        private readonly IColorQualityReportTemplateRepository colorQualityReportTemplateRepository;
        private readonly IColorQualityReportTemplateFactory colorQualityReportTemplateFactory;

        public CreateReportFromColorQualityReportTemplateCommand(
            IColibriLoggerSingleton logger,
            IObjectFactory objectFactory,
            IColorQualityReportTemplateRepository colorQualityReportTemplateRepository,
            IColorQualityReportTemplateFactory colorQualityReportTemplateFactory)
            : base(logger, objectFactory)
        {
            this.objectFactory = objectFactory;
            this.colorQualityReportTemplateRepository = colorQualityReportTemplateRepository;
            this.colorQualityReportTemplateFactory = colorQualityReportTemplateFactory;
        }

        protected override async Task<ICommandResultBase> OnExecuteAsync(CreateReportFromColorQualityReportTemplateCommandParameters parameters, CancellationToken cancellationToken)
        {
            // This covers both null parameters and a null ColorQuality. The failure message here
            // is a fixed string, not a localized one.
            if (parameters?.ColorQuality == null)
            {
                return new CommandResult(false, "ColorQuality was empty");
            }

            try
            {
                ColorQualityReportTemplate colorQualityReportTemplate = parameters.ColorQualityReportTemplate;

                if (parameters.ColorQualityReportTemplate == null)
                {
                    // The template comes from the stored template Oid, or from defaults. If the
                    // Oid is null or Guid.Empty, a default template is created. If the Oid is set
                    // but the repository returns null, the ?? falls back to a default template. So
                    // an unknown Oid still produces a report instead of an error.
                    colorQualityReportTemplate = parameters.ColorQuality.ColorQualityReportTemplateOid != null && parameters.ColorQuality.ColorQualityReportTemplateOid != System.Guid.Empty ?
                        await colorQualityReportTemplateRepository.GetSingleAsync(parameters.ColorQuality.ColorQualityReportTemplateOid!.Value, cancellationToken).ConfigureAwait(false)
                        ?? colorQualityReportTemplateFactory.CreateWithDefaultValues() :
                        colorQualityReportTemplateFactory.CreateWithDefaultValues() as ColorQualityReportTemplate;
                }

                ColorQualitySingleReportViewModel colorQualitySingleReportViewModel = objectFactory.Create<ColorQualitySingleReportViewModel>();
                // Initialization finishes before the view model is shown. MainViewModel is not
                // checked for null, so a null there throws and is handled by the catch.
                await colorQualitySingleReportViewModel.InitAsync(parameters.ColorQuality, colorQualityReportTemplate);
                await parameters.MainViewModel.SetCurrentViewModelAsync(colorQualitySingleReportViewModel, cancellationToken);
                return new CommandResult(true, string.Empty);
            }
            catch (System.Exception e)
            {
                // The log gets the localized report-creation failure text, while the caller gets
                // the raw exception message.
                Logger.Error(LiteralsResx.ReportCreationFailed, e);
                return new CommandResult(false, e.Message);
            }
        }

        public override ColibriCommandType ColibriCommandType => ColibriCommandType.CreateReportFromColorQualityReportTemplateColibriCommand;
    }
}
