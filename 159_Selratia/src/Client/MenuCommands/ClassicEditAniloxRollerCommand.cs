/*
 * Opens the classic anilox roller form for users holding AniloxRollerEdit. Both Execute paths lead
 * into the internal Execute. Without the permission it shows an information message. Otherwise it
 * builds the form through IClassicMainFormFactory, sizes it with SizeAdjuster and shows it
 * non-modally, reporting exceptions during creation as fatal errors.
 */
using System.ComponentModel;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.WinForms.Windows.Interfaces.Ui;
using Selratia.Ui.Message.Windows;
using Microsoft.ApplicationBlocks.UIProcess;
using Microsoft.ApplicationBlocks.UIProcess.WinForms;
using Selratia.Localization.Abstractions;
using Selratia.Framework;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Permissions;

namespace Selratia.Client.MenuCommands;

public class ClassicEditAniloxRollerCommand : AbstractCommand
{
    /// <summary>
    /// A command of MainController's own list (not kept in UIP State): no state, no key, so it raises
    /// no state change events.
    /// </summary>
    public ClassicEditAniloxRollerCommand() : this(null, null)
    {
    }

    public ClassicEditAniloxRollerCommand(State state, string key) : base(state, key)
    {
    }

    public override void Init()
    {
      IsVisible = HasNecessaryPermissions();
    }

    /// <summary>
    /// Ignores controller and worker, so the UIP path and direct calls to the internal overload
    /// behave the same.
    /// </summary>
    public override void Execute(ControllerBase? controller, BackgroundWorker? worker)
    {
      Execute();
    }

    internal void Execute()
    {
      if (!HasNecessaryPermissions())
      {
        MessageBoxHelper.Instance.Information(LiteralsResx.USER_HAS_NO_PERMISSIONS);
        return;
      }

      try
      {
        CreateForm();
      }
      catch (Exception ex)
      {
        MessageBoxHelper.Instance.FatalError(ex);
      }
    }

    private static void CreateForm()
    {
      var form = ServiceLocator.ObjectFactory.Create<IClassicMainFormFactory>().CreateAniloxRollerForm();
      ArrangeForm(form);
    }

    private static void ArrangeForm(Form form)
    {
      // Sizing comes before Show, so the form appears at its adjusted size.
      SizeAdjuster.SetSizeAccordingToFormKeeper(form);
      form.Show();
    }

    /// <summary>
    /// Evaluated on every call, so Init and Execute each check the principal that IUserState
    /// returns at that moment.
    /// </summary>
    private static bool HasNecessaryPermissions()
    {
      return ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.AniloxRollerEdit);
    }
  }
