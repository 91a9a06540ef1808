using Selratia.Auth.Infrastructure;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Framework.Interfaces;
using Selratia.Permissions;
using ExternalRecipe.Talmevia.UI;
using Microsoft.ApplicationBlocks.UIProcess;
using Microsoft.ApplicationBlocks.UIProcess.WinForms;
using System.ComponentModel;


namespace Selratia.Client.MenuCommands
{
  /// <summary>
  /// Configuration command for the Talmevia external recipe link; visible only under one specific
  /// command key.
  /// </summary>
  public class ExternalRecipeTalmeviaConfigurationCommand : Selratia.Framework.AbstractCommand
  {
    private static readonly IColibriLogger Log = ServiceLocator.ObjectFactory?.Create<IColibriLogger>();

    public ExternalRecipeTalmeviaConfigurationCommand(State state, string key)
      : base(state, key)
    {
    }

    public override void Init()
    {
      IsVisible = false;
      // Needs both the exact key string and the recipe configuration permission.
      if (Key == "{05592AF3-A062-40E1-ADD6-3E8C10165046}" &&
          ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission
            .ExternalRecipeConfigurationTalmeviaAllowed))
      {
        IsVisible = true;
        Log?.Debug("ExternalRecipeTalmeviaConfigurationCommand.IsVisible = " + IsVisible);
      }
    }

    public override void Execute(ControllerBase controller, BackgroundWorker worker)
    {
    }

    /// <summary>
    /// Permission is checked again here because visibility set in Init does not stop a direct call.
    /// </summary>
    public void Execute()
    {
      if (!ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.ExternalRecipeConfigurationTalmeviaAllowed))
      {
        return;
      }
      var extRecipeTalmeviaConfigurationForm = new ExternalRecipeTalmeviaConfigurationForm();
      extRecipeTalmeviaConfigurationForm.Show();
    }
  }
}
