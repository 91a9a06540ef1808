/*
 * Drives the Talmevia batch split dialog end to end. A container with the desktop program's
 * bindings is built first, and a one-step recipe is set up in memory. Its red rows are handed to
 * the dialog, and clicks on its buttons are queued to run once the modal loop is going. Results
 * are read from the form after it has closed and been disposed.
 */
using ExternalRecipe.Talmevia.Adapter;
using ExternalRecipe.Talmevia.UI;
using Microsoft.Extensions.DependencyInjection;
using Selratia.Biz.AppState;
using Selratia.Colorimetry;
using Selratia.Computation;
using Selratia.Computation.Matching;
using Selratia.Compute.Infrastructure;
using Selratia.Domain;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Interfaces;
using Selratia.Framework.Logging;
using Selratia.Framework.MicrosoftDependencyInjection.BindingExtensions;
using Selratia.Services.Configuration;
using Selratia.Services.Legacy.Auth;
using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Enterprise.Tests;

/// <summary>The Talmevia batch split editor, run under Xvfb.</summary>
[Collection("ServiceLocator")]
public class ExternalRecipeTests
{
    /// <summary>
    /// Implements both logger interfaces so one dummy type can be registered as
    /// IColibriLoggerSingleton.
    /// </summary>
    private sealed class SingletonLogger : DummyLogger, IColibriLoggerSingleton { }

    /// <summary>The container as DataImportTests builds it (program bindings and the signed-in user's state).</summary>
    private static void UseDesktopBindings()
    {
        // Nothing is returned from this method, so the registrations matter only through the
        // service locator that useAsServiceLocator sets up.
        var services = new ServiceCollection();
        services.UseSelratiaBindings(new DummyLogger(), LifeStyle.Scoped, useAsServiceLocator: true)
            .Add<DomainBindings>()
            .Add<ColorimetryBindings>()
            .Add<ComputationBindings>()
            .Add<ComputationMatchingBindings>()
            .Add<Selratia.Biz.BizBindings>()
            .Add<C15.C15Bindings>();
        services.AddSingleton<IColibriLogger>(new DummyLogger());
        services.AddSingleton<IColibriLoggerSingleton>(new SingletonLogger());
        services.AddSingleton(typeof(Microsoft.Extensions.Logging.ILogger<>), typeof(Microsoft.Extensions.Logging.Abstractions.NullLogger<>));
        // Registered so that resolving the status service succeeds, yielding null.
        services.AddSingleton(typeof(Selratia.Domain.Interfaces.Biz.IColibriStatusPoco), _ => null!);
        services.AddSingleton<Selratia.Startup.Common.Abstractions.IAppType>(Selratia.Startup.Common.AppType.Colibri);
        services.AddTransient<ISettingsFileAccessor, Selratia.Services.Legacy.Windows.Filesystem.SettingsFileAccessor>();
        // The claims principal provider and user state get null for every dependency the test does
        // not supply.
        services.AddSingleton<IColibriClaimsPrincipalProvider>(_ => new ColibriRichClientClaimsPrincipalProvider(null!));
        services.AddSingleton<IUserState>(sp => new UserStateBase(sp.GetRequiredService<IColibriLoggerSingleton>(), null!, null!,
            sp.GetService<IObjectFactory>()!, new LocalConfigurationManager(), null!,
            sp.GetRequiredService<IColibriClaimsPrincipalProvider>(), null!, null!));
    }

    /// <summary>
    /// The last step of a Talmevia recipe holds red paste in two batches (600 g and 400 g) and a
    /// white one. As ExternalRecipeTalmeviaForm18's "edit batch split" opens it, the editor gets the
    /// red rows; "insert split" adds a third red row copied from the first (no batch, 0 g), and OK
    /// is accepted because no delta is negative.
    /// </summary>
    [Fact]
    public void Inserting_a_batch_split_adds_an_empty_row_of_the_same_ingredient()
    {
        UseDesktopBindings();
        var recipe = new TalmeviaRecipe { FaNumber = "4711", RecipeName = "4711_Red" };
        var step = new TalmeviaRecipeStep { MatchingSequence = 1 };
        step.Ingredients.Add(new TalmeviaRecipeIngredient { IngredientProductCode = "P-RED", IngredientName = "Red paste", BatchDesc = "B1", Quantity = 600m });
        step.Ingredients.Add(new TalmeviaRecipeIngredient { IngredientProductCode = "P-RED", IngredientName = "Red paste", BatchDesc = "B2", Quantity = 400m });
        // The white row shares the step but has another product code, so it stays out of the
        // editor.
        step.Ingredients.Add(new TalmeviaRecipeIngredient { IngredientProductCode = "P-WHITE", IngredientName = "White paste", BatchDesc = "W1", Quantity = 1000m });
        recipe.RecipeSteps.Add(step);
        // Percentages and delta quantities are computed on the recipe before its rows go to the
        // editor.
        recipe.RefreshAllPercentsAndDeltaQuantities();

        // Picks the rows of the last step with the same ingredient as the first row: the B1 and B2
        // red rows.
        var rows = TalmeviaChargenSplitHelper2.GetListOfSameIngredientRows(step.Ingredients[0], recipe.GetLastStep().Ingredients);
        var form = new ExternalRecipeTalmeviaBatchSplitForm(rows);
        Exception failure = null;
        // BeginInvoke posts the clicks to the form's message loop, so they run after Shown returns
        // and while ShowDialog is blocking.
        form.Shown += (s, e) => form.BeginInvoke(new Action(() =>
        {
            try
            {
                // Find searches all child controls, and Single throws if the button is missing or
                // duplicated, which lands in the catch below.
                var insert = (Button)form.Controls.Find("InsertSplitButton", true).Single();
                insert.PerformClick();
                ((Button)form.Controls.Find("okButton", true).Single()).PerformClick();
            }
            catch (Exception ex)
            {
                // The failure is stored and the form closed, so ShowDialog returns instead of
                // waiting and Assert.Null reports the failure.
                failure = ex;
                form.Close();
            }
        }));
        // Blocks until OK closes the dialog or the catch closes it.
        var result = form.ShowDialog();
        // Ingredients and DeletedIngredients are still read after Dispose.
        form.Dispose();

        Assert.Null(failure);
        Assert.Equal(DialogResult.OK, result);
        Assert.Equal(3, form.Ingredients.Count);
        Assert.Equal(new[] { "B1", "B2", "" }, form.Ingredients.Select(i => i.BatchDesc).ToArray());
        Assert.Equal(new[] { 600m, 400m, 0m }, form.Ingredients.Select(i => i.Amount).ToArray());
        // Percents are taken over the red rows only: 600 of 1000 g is 60, 400 is 40 and the new
        // row 0, each rounded to 4 places before comparing.
        Assert.Equal(new[] { 60m, 40m, 0m }, form.Ingredients.Select(i => decimal.Round(i.AmountPercent, 4)).ToArray());
        var added = form.Ingredients[2];
        Assert.Equal("P-RED", added.ProductCode);
        Assert.Equal("Red paste", added.Name);
        // CreatedInEditor marks the inserted row, and nothing is recorded as deleted.
        Assert.True(added.CreatedInEditor);
        Assert.Empty(form.DeletedIngredients);
    }
}
