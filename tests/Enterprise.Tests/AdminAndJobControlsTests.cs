using System;
using System.Linq;
using System.Reflection;
using System.Security.Claims;
using System.Windows.Forms;
using Microsoft.Extensions.DependencyInjection;
using DevExpress.XtraEditors;
using Selratia.Admin;
using Selratia.Biz.Datasets;
using Selratia.BusinessLayer;
using Selratia.BusinessObject;
using Selratia.BusinessObject.Export;
using Selratia.Controls.UI;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Services;
using Selratia.Computation;
using Selratia.Computation.Matching;
using Selratia.Compute.Infrastructure;
using Selratia.Domain;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Interfaces;
using Selratia.Framework.Logging;
using Selratia.Framework.MicrosoftDependencyInjection.BindingExtensions;
using Selratia.Permissions;
using Selratia.Services.Legacy.Auth;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Specify.Domain.Models.ColorantSetAggregate;
using Xunit;

namespace Enterprise.Tests;

/// <summary>
/// Colorant set administration dialogs and the measurement details panel, run under Xvfb on data
/// held in memory.
/// </summary>
[Collection("ServiceLocator")]
public class AdminAndJobControlsTests
{
    private static T Field<T>(object owner, string name) =>
        (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);

    /// <summary>Shows the dialog modally; once it is visible, runs the user's steps.</summary>
    private static DialogResult ShowAndRun(Form dlg, Action steps, out Exception failure)
    {
        Exception caught = null;
        var timer = new System.Windows.Forms.Timer { Interval = 100 };
        timer.Tick += (s, e) =>
        {
            if (!dlg.Visible) return;
            timer.Stop();
            try
            {
                steps();
                if (dlg.Visible) throw new InvalidOperationException("The dialog stayed open.");
            }
            catch (Exception ex) { caught = ex; dlg.DialogResult = DialogResult.Abort; }
        };
        timer.Start();
        var result = dlg.ShowDialog();
        timer.Dispose();
        failure = caught;
        return result;
    }

    /// <summary>
    /// A red colorant is turned into an effect pigment in the ingredient type dialog; the group list
    /// then offers only NotAssigned, and that is what OK writes into the row.
    /// </summary>
    [Fact]
    public void TurningAColorantIntoAnotherTypeWritesNotAssignedAsItsColourGroup()
    {
        DataImportTests.UseDesktopBindings();
        var colorantSet = new ColorantSetDS();
        var ingredient = colorantSet.Ingredient.NewIngredientRow();
        ingredient.Ingredient_OID = Guid.NewGuid();
        ingredient.Name = "Red oxide";
        ingredient.IngredientType = (int)IngredientType.Colorant;
        ingredient.ColorGroup = (int)ColorGroup.Red;
        ingredient.Special = false;
        colorantSet.Ingredient.AddIngredientRow(ingredient);

        using var dlg = new EditIngredientTypeForm() { IngredientRow = ingredient };
        var result = ShowAndRun(dlg, () =>
        {
            Field<ComboBoxEdit>(dlg, "comboBoxEditIngredientType").SelectedIndex = 1;
            Field<SimpleButton>(dlg, "buttonOK").PerformClick();
        }, out var failure);

        Assert.Null(failure);
        Assert.Equal(DialogResult.OK, result);
        Assert.Equal((int)IngredientType.Effectpigment, ingredient.IngredientType);
        Assert.Equal((int)ColorGroup.None, ingredient.ColorGroup);
    }

    /// <summary>
    /// A user with the imperial thickness permission creates a colorant set in the properties
    /// dialog as the colorant set editor opens it; the set is saved with the sub-industry's US
    /// thickness unit, not with no selection (-1).
    /// </summary>
    [Fact]
    public void NewColorantSetOfAnImperialUserIsSavedWithAUsThicknessUnit()
    {
        DataImportTests.UseDesktopBindings();
        var principals = (ColibriRichClientClaimsPrincipalProvider)ServiceLocator.ObjectFactory.Create<IColibriClaimsPrincipalProvider>();
        principals.ClaimsPrincipal = new ClaimsPrincipal(new ClaimsIdentity(
            new[] { new Claim(ClaimTypes.Role, Permission.ImperialThicknessUnitEdit.Oid.ToString()) }, "Test"));
        try
        {
            using var dlg = new ColorantSetPropertiesForm { Mode = COLORANTSET_EDITOR_MODE.NEW_COLORANTSET, ShowLoadButton = true };
            var result = ShowAndRun(dlg, () =>
            {
                ((TextEdit)dlg.Controls.Find("textEditName", true).Single()).Text = "Plastics set";
                ((SimpleButton)dlg.Controls.Find("buttonOK", true).Single()).PerformClick();
            }, out var failure);

            Assert.Null(failure);
            Assert.Equal(DialogResult.OK, result);
            Assert.Equal(2, dlg.ColorantSetRow.UsDefaultThicknessUnit);
        }
        finally
        {
            principals.ClaimsPrincipal = null!;
        }
    }
}
