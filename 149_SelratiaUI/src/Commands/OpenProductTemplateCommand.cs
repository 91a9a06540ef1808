/*
 * Opens a product template through the shared base command, passing its three services straight
 * through and returning false from IsInProductionMode.
 */
namespace Selratia.Ui.Commands
{
  public class OpenProductTemplateCommand : OpenProductTemplateBaseCommand
  {
    public OpenProductTemplateCommand(Domain.Interfaces.Services.IColibriLoggerSingleton logger,
      Domain.Interfaces.Biz.IProductTemplateBizService productTemplateBizService,
      Framework.DependencyInjection.IObjectFactory objectFactory)
    : base(logger, productTemplateBizService, objectFactory)
    {
    }

    protected override bool IsInProductionMode => false;
  }
}
