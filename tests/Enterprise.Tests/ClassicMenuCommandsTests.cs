using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;
using System.Windows.Forms;
using Microsoft.ApplicationBlocks.UIProcess;
using Selratia.Client;
using Selratia.Client.MenuCommands;
using Selratia.Client.UI;
using Selratia.DataBrowser.SelectionForms;
using Selratia.DataImport.QTXConverter;
using Selratia.Framework;
using Selratia.DataImport.FileConversionUI;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Permissions;
using Selratia.RecipeCalculation.VisibilityPopups;
using Selratia.Services.Legacy.Auth;
using Xunit;

namespace Enterprise.Tests;

/// <summary>The classic client's menu commands, run under Xvfb with the signed-in user's state.</summary>
[Collection("ServiceLocator")]
public class ClassicMenuCommandsTests
{
    /// <summary>
    /// The desktop (MainApplication) handles exceptions from window procedures itself. Without a
    /// handler, Mono prints such an exception and calls Application.Exit, which closes every open form
    /// of whatever test runs then. Such exceptions come here: a screen shown without a parent, whose
    /// RootForm2 Load turns ShowInTaskbar on, gets its handle recreated, and Mono leaves the first
    /// window behind. Once the screen is disposed, a mouse move into that window reaches the disposed
    /// form (ObjectDisposedException). Like the desktop, the handler reports the exception and goes on.
    /// </summary>
    static ClassicMenuCommandsTests()
    {
        Application.ThreadException += (s, e) => Console.WriteLine(e.Exception);
    }

    /// <summary>
    /// The file conversion command opens the data import's conversion screen as a click does, and only for a user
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

    /// <summary>Signs in a user who holds exactly the given permissions.</summary>
    private static void SignIn(params Permission[] permissions)
    {
        DataImportTests.UseDesktopBindings();
        var principals = (ColibriRichClientClaimsPrincipalProvider)ServiceLocator.ObjectFactory.Create<Selratia.Domain.Interfaces.Biz.AppState.IColibriClaimsPrincipalProvider>();
        principals.ClaimsPrincipal = new ClaimsPrincipal(new ClaimsIdentity(permissions.Select(p => new Claim(ClaimTypes.Role, p.Id)), "Test"));
    }

    /// <summary>The task arguments the main controller hands its commands (no parent controller here).</summary>
    private static TaskArgumentsHolder Args() => new TaskArgumentsHolder(Guid.Empty, null, new TaskArgumentContainer());

    /// <summary>
    /// Runs a menu command as a click does and returns the screens of type T it opened, modal or not.
    /// A modal screen is cancelled once seen; a message box (e.g. the command's fatal error report) is
    /// closed and its text kept in <paramref name="boxes"/>.
    /// </summary>
    private static int Opened<T>(Action click, List<string> boxes) where T : Form
    {
        var seen = new HashSet<Form>();
        var timer = new System.Windows.Forms.Timer { Interval = 100 };
        timer.Tick += (s, e) =>
        {
            foreach (var form in Application.OpenForms.Cast<Form>().ToList())
            {
                if (form.GetType().Name.Contains("MessageBox"))
                {
                    var text = form.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
                    boxes.Add(text?.GetValue(form) as string ?? form.Text);
                    form.Close();
                }
                else if (form is T && form.Modal && seen.Add(form))
                {
                    form.DialogResult = DialogResult.Cancel;
                }
            }
        };
        timer.Start();
        try
        {
            click();
        }
        finally
        {
            timer.Stop();
            timer.Dispose();
        }
        foreach (var form in Application.OpenForms.OfType<T>().ToList())
        {
            seen.Add(form);
            // A screen that loads in the background finishes that before it closes, so nothing of it
            // runs on into the next test.
            var workers = form.Controls.Cast<Control>().SelectMany(AllControls)
                .SelectMany(c => c.GetType().GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                    .Where(f => f.FieldType == typeof(System.ComponentModel.BackgroundWorker)).Select(f => (System.ComponentModel.BackgroundWorker)f.GetValue(c)))
                .Where(w => w != null).ToList();
            var until = DateTime.Now.AddSeconds(20);
            while (workers.Any(w => w.IsBusy) && DateTime.Now < until)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
            Application.DoEvents();
            form.Close();
        }
        return seen.Count;
    }

    private static IEnumerable<Control> AllControls(Control control) =>
        new[] { control }.Concat(control.Controls.Cast<Control>().SelectMany(AllControls));

    /// <summary>Import: the QTX import command opens the data import's QTX import screen.</summary>
    [Fact]
    public void QtxImportCommandOpensTheQtxImportScreen()
    {
        SignIn(Permission.QtxImportAllowed);
        var boxes = new List<string>();
        var opened = Opened<QTXImportForm>(() => new QTXImportCommand(new State(), "QTXImport").Execute(Args()), boxes);
        Assert.Empty(boxes);
        Assert.Equal(1, opened);
    }

    /// <summary>User administration: the user administration command opens its screen.</summary>
    [Fact]
    public void UserAdminCommandOpensTheUserAdministrationScreen()
    {
        SignIn(Permission.AdminUserAllowed);
        var boxes = new List<string>();
        var opened = Opened<UserAdministrationForm>(() => new UserAdminCommand(new State(), "UserAdmin").Execute(Args()), boxes);
        Assert.Empty(boxes);
        Assert.Equal(1, opened);
    }

    /// <summary>Group administration: the group administration command opens its screen.</summary>
    [Fact]
    public void GroupAdminCommandOpensTheGroupAdministrationScreen()
    {
        SignIn(Permission.AdminGroupAllowed);
        var boxes = new List<string>();
        var opened = Opened<GroupAdministrationForm>(() => new GroupAdminCommand(new State(), "GroupAdmin").Execute(Args()), boxes);
        Assert.Empty(boxes);
        Assert.Equal(1, opened);
    }

    /// <summary>Tinting: with no recipe chosen yet, the tinting command opens the production data selection.</summary>
    [Fact]
    public void TintingCommandWithoutARecipeOpensTheProductionDataSelection()
    {
        SignIn(Permission.TintingAllowed);
        var boxes = new List<string>();
        var opened = Opened<ProductionDataSelectionForm>(() => new TintingCommand(new State(), "Tinting").Execute((MainController)null, Args()), boxes);
        Assert.Empty(boxes);
        Assert.Equal(1, opened);
    }

    /// <summary>Report templates: the recipe report template command opens the report settings selection.</summary>
    [Fact]
    public void RecipeReportTemplateCommandOpensTheReportSettingsSelection()
    {
        SignIn(Permission.ReportTemplateEdit, Permission.RecipeReport);
        var boxes = new List<string>();
        var opened = Opened<ReportSettingsSelectionForm>(() => new EditRecipeReportTemplateCommand(new State(), "EditRecipeReportTemplate").Execute(Args()), boxes);
        Assert.Empty(boxes);
        Assert.Equal(1, opened);
    }
    /// <summary>
    /// A user who may create new standards but not from a template gets no shade selection from the
    /// "new standard from template" command.
    /// </summary>
    [Fact]
    public void NewStandardFromTemplateCommandNeedsTheFromTemplatePermission()
    {
        SignIn(Permission.NewMasterstandardAllowed);
        var boxes = new List<string>();
        var opened = Opened<CatalogShadeSelectionForm>(() => new NewStandardFromTemplateCommand(new State(), "NewStandardFromTemplate").Execute(Args()), boxes);
        Assert.Empty(boxes);
        Assert.Equal(0, opened);
    }

    /// <summary>
    /// A recipe template saved without a step's state row: loading that step's visibility popup and
    /// pressing OK (which accepts every tab) stores nothing for it instead of throwing.
    /// </summary>
    [Theory]
    [InlineData(typeof(VisibilityExpertsystemStepPopup))]
    [InlineData(typeof(VisibilityFormulationStepPopup))]
    [InlineData(typeof(VisibilityColorantStepPopup))]
    [InlineData(typeof(VisibilityColorantSetStepPopup))]
    [InlineData(typeof(VisibilityStandardStepPopup))]
    public void StepPopupAcceptsATemplateWithoutItsStateRow(Type popupType)
    {
        DataImportTests.UseDesktopBindings();
        var template = new Selratia.Biz.Temporary.ColormatchTemplateBO();
        using var popup = (BaseVisibilityStepPopup)Activator.CreateInstance(popupType)!;
        const System.Reflection.BindingFlags hidden = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
        typeof(BaseVisibilityStepPopup).GetProperty("ColormatchTemplate", hidden)!.SetValue(popup, template);
        // Raises Load as showing the popup does.
        typeof(UserControl).GetMethod("OnLoad", hidden)!.Invoke(popup, new object[] { EventArgs.Empty });

        popupType.GetMethod("AcceptChanges", hidden)!.Invoke(popup, null);

        Assert.Equal(0, template.ExpertSystemControlState.Count + template.FormulationControlState.Count
            + template.ColorantsControlState.Count + template.ColorantSetSelectionControlState.Count
            + template.StandardSelectionControlState.Count);
    }
}
