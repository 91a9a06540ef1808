using System.Linq;
using System.Security.Claims;
using System.Windows.Forms;
using Microsoft.ApplicationBlocks.UIProcess;
using Selratia.Client.MenuCommands;
using Selratia.DataImport.FileConversionUI;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Permissions;
using Selratia.Services.Legacy.Auth;
using Xunit;

namespace Enterprise.Tests;

/// <summary>159's menu commands, run under Xvfb with the signed-in user's state.</summary>
[Collection("ServiceLocator")]
public class ClassicMenuCommandsTests
{
    /// <summary>
    /// The file conversion command opens 051's conversion screen as a click does, and only for a user
    /// who holds the file conversion permission.
    /// </summary>
    [Fact]
    public void FileConversionCommandOpensTheConversionScreenOnlyForAUserAllowedToConvert()
    {
        DataImportTests.UseDesktopBindings();
        var principals = (ColibriRichClientClaimsPrincipalProvider)ServiceLocator.ObjectFactory.Create<Selratia.Domain.Interfaces.Biz.AppState.IColibriClaimsPrincipalProvider>();
        var command = new FileConversionCommand(new State(), "FileConversion");

        principals.ClaimsPrincipal = new ClaimsPrincipal(new ClaimsIdentity("Test"));
        command.Execute((TaskArgumentsHolder)null);
        Assert.Empty(Application.OpenForms.OfType<FileConversionForm>());

        principals.ClaimsPrincipal = new ClaimsPrincipal(new ClaimsIdentity(new[] { new Claim(ClaimTypes.Role, Permission.FileconversionAllowed.Id) }, "Test"));
        command.Execute((TaskArgumentsHolder)null);
        var opened = Application.OpenForms.OfType<FileConversionForm>().ToList();
        opened.ForEach(f => f.Close());
        Assert.Single(opened);
    }
}
