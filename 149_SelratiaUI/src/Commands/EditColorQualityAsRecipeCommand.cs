/*
 * Declares a command that is fixed as disabled, plus its parameter type, which bundles a color
 * quality with a sample id and a target id. IsEnabled always returns false, and OnExecuteAsync
 * always throws InvalidOperationException, so execution never reaches the parameter values.
 */
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.DependencyInjection;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Ui.Commands
{
    public class EditColorQualityAsRecipeCommand : BaseCommandAsyncWithBaseResult<EditColorQualityAsRecipeCommandParameters>,
        IEditColorQualityAsRecipeCommand
    {
        public EditColorQualityAsRecipeCommand(IColibriLoggerSingleton logger, IObjectFactory objectFactory) : 
            base(logger, objectFactory)
        {
        }

        public override ColibriCommandType ColibriCommandType => ColibriCommandType.EditColorQualityAsRecipeCommand;

        /// <summary>
        /// Fixed at false, and nothing in this class changes it.
        /// </summary>
        public override bool IsEnabled => false;

        protected override Task<ICommandResultBase> OnExecuteAsync(EditColorQualityAsRecipeCommandParameters parameters, CancellationToken cancellationToken)
        {
          // The method is not async, so the exception is thrown directly at the call instead of
          // being returned inside a faulted task.
          throw new System.InvalidOperationException("Not allowed");
        }
    }

    /// <summary>
    /// Immutable carrier: the constructor sets all three values once, and the properties have
    /// getters only.
    /// </summary>
    public class EditColorQualityAsRecipeCommandParameters
    {
        public EditColorQualityAsRecipeCommandParameters(ColorQuality colorQuality, string sampleId, string targetId)
        {
            ColorQuality = colorQuality;
            SampleId = sampleId;
            TargetId = targetId;
        }

        public ColorQuality ColorQuality { get; }

        public string SampleId { get; }

        public string TargetId { get; }
    }
}
