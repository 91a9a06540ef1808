/*
 * Opens the color-quality editor form for a given object id after checking the view permission.
 * Without that permission it returns silently. The permission check goes through the service
 * locator, while the form comes from the factory passed to the constructor. The form is shown
 * without blocking, with a minimum size of 1200 by 700.
 */
using System;
using System.Security.Claims;
using System.Windows.Forms;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Framework.DependencyInjection;
using Selratia.Domain.WinForms.Interfaces.Ui;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Permissions;
using System.Drawing;
using Selratia.Auth.Infrastructure.Extensions;

namespace Selratia.DataBrowser.Explorer.Commands;

public class OpenColorQualityCommand
{
    private readonly IObjectFactory objectFactory;
    public OpenColorQualityCommand(IObjectFactory objectFactory)
    {
        this.objectFactory = objectFactory;
    }

    public void Execute(Guid oid)
    {
        var userState = ServiceLocator.ObjectFactory.Create<IUserState>();
        if (!userState.Principal.HasColibriPermission(Permission.ColorQualityViewUse)) return;

        Form eform = objectFactory.Create<IQcJobEditorFactory>().CreateCefGlueForm(oid);
        eform.MinimumSize = new Size {Width = 1200, Height = 700};
        // Show rather than ShowDialog, so control returns at once while the form stays open.
        eform.Show();
    }
}
