/*
 * Opens an assessment job for editing and chooses the path by the job's runtime type. It first
 * resolves a job service for the identifier's container type and loads the job through it. A
 * Recipe is then opened as an element in the Result folder. A ColorQuality instead runs the
 * edit-as-recipe command. Both are dispatched through the view model's TryRunOnUiThreadAsync, and
 * any other job type ends in NotImplementedException.
 */
using Selratia.Framework.DependencyInjection;
using Selratia.Domain.Commands;
using Selratia.Produce.ProductionAssessment.Domain.Interfaces;
using Selratia.Produce.ProductionAssessment.Services.Interfaces;
using ObriLin.Core;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Ui.Commands;
using Selratia.Ui.Interfaces;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Constants;


namespace Selratia.Ui.ProductionAssessment.Services
{
	public class EditRecipeService : IEditRecipeService
	{
		private readonly IAssessmentProviderService assessmentProviderService;
		private readonly IOpeningService openingService;
		private readonly IEditColorQualityAsRecipeCommand editColorQualityAsRecipeCommand;

		/// <summary>
		/// The three dependencies are created from the object factory once, when the service is
		/// built, and are reused by every later Edit call.
		/// </summary>
		public EditRecipeService(IObjectFactory objectFactory)
		{
			assessmentProviderService = objectFactory.Create<IAssessmentProviderService>();
			openingService = objectFactory.Create<IOpeningService>();
            editColorQualityAsRecipeCommand = objectFactory.Create<IEditColorQualityAsRecipeCommand>();
        }

		public async Task Edit(IAssessmentIdentifier identifier, string targetId, RamphastosViewModel ramphastosViewModel, CancellationToken cancellationToken)
        {
            var jobService = assessmentProviderService.GetJobService(identifier.AssessmentContainerType);
            var assessmentJob = await jobService.GetEntityAsync(identifier, cancellationToken);

            // A Recipe is opened directly and the method returns, so the ColorQuality path below
            // is never reached for it.
            if (assessmentJob is Recipe recipe)
            {
                // Root is cast with as, so if it is not an IModalStackProviderAndMainViewModel,
                // null is what reaches OpenElementAsync.
                await ramphastosViewModel.TryRunOnUiThreadAsync(() => 
                    openingService.OpenElementAsync(ramphastosViewModel.Root as IModalStackProviderAndMainViewModel, recipe, FolderType.Result, cancellationToken), cancellationToken);

                return;
            }
            
            if (assessmentJob is not ColorQuality colorQuality)
            {
                throw new NotImplementedException("AssessmentJob is not of type ColorQuality");
            }

            // The command parameters take the sample id from the identifier and the target id from
            // the caller's targetId argument.
            await ramphastosViewModel.TryRunOnUiThreadAsync(() =>
                editColorQualityAsRecipeCommand.ExecuteAsync(new EditColorQualityAsRecipeCommandParameters(colorQuality, identifier.SampleId, targetId), cancellationToken), cancellationToken);
        }
    }
}
