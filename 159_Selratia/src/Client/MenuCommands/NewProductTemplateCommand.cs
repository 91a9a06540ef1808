using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateV2;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.WinForms.Windows.Interfaces.Ui;
using Selratia.Images;
using Selratia.Localization.Abstractions;
using Selratia.Permissions;
using Selratia.Ui.Message.Windows;
using Microsoft.ApplicationBlocks.UIProcess;

namespace Selratia.Client.MenuCommands
{
  /// <summary>
  /// Class NewProductTemplateCommand.
  /// </summary>
  /// <seealso cref="Colibri.Framework.AbstractCommand" />
  public class NewProductTemplateCommand : Selratia.Framework.AbstractCommand
  {
    /// <summary>
    /// A command of MainController's own list (not kept in UIP State): no state, no key, so it raises
    /// no state change events.
    /// </summary>
    public NewProductTemplateCommand() : this(null, null)
    {
    }

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="state">State.</param>
    /// <param name="key">Key.</param>
    public NewProductTemplateCommand(State state, string key)
        : base(state, key)
    {
    }

    /// <summary>
    /// Handles the initialisation of the command.
    /// — runs BEFORE Execute(Controller, Worker)
    /// </summary>
    public override void Init()
    {
      // ProductTemplateEdit alone controls visibility, evaluated once in Init.
      IsVisible = ServiceLocator.ObjectFactory.Create<IUserState>().Principal
        .HasColibriPermission(Permission.ProductTemplateEdit);
    }

    /// <summary>
    /// Executes the specified controller.
    /// — runs AFTER Init()
    /// </summary>
    /// <param name="controller">Controller.</param>
    /// <param name="worker">The background worker used by the controller class to execute tasks asynchronously.</param>
    public override void Execute(Microsoft.ApplicationBlocks.UIProcess.WinForms.ControllerBase controller,
      BackgroundWorker worker)
    {
      // A null product template is passed, which opens the editor for a new template rather than
      // an existing one.
      Execute(null);
    }

    /// <summary>
    /// Executes this instance.
    /// </summary>
    /// <param name="productTemplate">The product template to be opened in product template editor</param>
    public void Execute(ProductTemplate productTemplate)
    {
      // Unlike the other commands, a missing permission here tells the user with a message instead
      // of returning silently.
      if (!ServiceLocator.ObjectFactory.Create<IUserState>().Principal
        .HasColibriPermission(Permission.ProductTemplateEdit))
      {
        MessageBoxHelper.Instance.Information(LiteralsResx.USER_HAS_NO_PERMISSIONS);
        return;
      }

      // This is always true after the guard above, so the editor is always opened in edit mode.
      bool hasEditPermission = ServiceLocator.ObjectFactory.Create<IUserState>().Principal
        .HasColibriPermission(Permission.ProductTemplateEdit);
      // Remote and local calculation are separate permissions, and the editor receives each one on
      // its own.
      bool remoteCalculationAllowed = ServiceLocator.ObjectFactory.Create<IUserState>().Principal
        .HasColibriPermission(Permission.ProductTemplateRemoteCalculationAllowed);
      bool localCalculationAllowed = ServiceLocator.ObjectFactory.Create<IUserState>().Principal
        .HasColibriPermission(Permission.ProductTemplateLocalCalculationAllowed);

      try
      {
        // isProductionMode is always false from this command.
        CreateProductTemplateEditorWithFilledProductTemplate(productTemplate, false, hasEditPermission,
          remoteCalculationAllowed, localCalculationAllowed);
      }
      catch (Exception ex)
      {
        MessageBoxHelper.Instance.FatalError(ex);
      }
    }

    private static void CreateProductTemplateEditorWithFilledProductTemplate(ProductTemplate productTemplate,
      bool isProductionMode, bool hasEditPermission, bool remoteCalculationAllowed, bool localCalculationAllowed)
    {
      // The window comes from the main-form factory, so its concrete type is decided there.
      Form productTemplateEditorWindow = ServiceLocator.ObjectFactory.Create<IClassicMainFormFactory>()
        .CreateProductTemplateEditorWindow(productTemplate, isProductionMode, hasEditPermission,
          remoteCalculationAllowed, localCalculationAllowed);
      ArrangeForm(productTemplateEditorWindow);
    }

    private static void ArrangeForm(Form form)
    {
      // Size and icon are set before Show, so the window opens already sized rather than resizing
      // after it appears.
      SizeAdjuster.SetSizeAccordingToFormKeeper(form);
      form.Icon = ImageLoader.Instance.GetProductTemplateIcon();
      form.Show();
    }
  }
}
