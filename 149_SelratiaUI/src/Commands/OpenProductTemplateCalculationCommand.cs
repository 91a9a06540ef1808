/*
 * Opens a product template in production mode. The base loads the template and shows the editor,
 * and returning true here starts the editor with edit mode off and production mode on.
 */
namespace Selratia.Ui.Commands
{
    using Selratia.Domain.Interfaces.Biz;
    using Selratia.Domain.Interfaces.Services;
    using Selratia.Framework.DependencyInjection;

    public class OpenProductTemplateCalculationCommand : OpenProductTemplateBaseCommand
    {
        public OpenProductTemplateCalculationCommand(
            IColibriLoggerSingleton logger,
            IProductTemplateBizService productTemplateBizService,
            IObjectFactory objectFactory)
            : base(logger, productTemplateBizService, objectFactory)
        {
        }

        /// <inheritdoc />
        protected override bool IsInProductionMode => true;
    }
}
