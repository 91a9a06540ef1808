using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Permissions;
using Selratia.Ui.Message.Windows;

namespace Selratia.Client.MenuCommands
{
  public partial class NewColorQualityCommand
  {
    /// <summary>
    /// Needs the color quality edit permission, like EditColorQualityCommand, and like it so far
    /// only shows a notice (the desktop has no color quality editor of its own).
    /// </summary>
    public void Execute()
    {
      if (!ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.ColorQualityEdit))
      {
        return;
      }
      MessageBoxHelper.Instance.Information(@"New Color Quality coming soon!");
    }
  }
}
