using System;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Selratia.Admin;
using Selratia.Biz.Datasets;
using Selratia.Domain.Constants;
using Selratia.Specify.Domain.Models.ColorantSetAggregate;
using Xunit;

namespace Enterprise.Tests;

/// <summary>The colorant set administration screens, run under Xvfb on a colorant set held in memory.</summary>
[Collection("ServiceLocator")]
public class ColorantSetAdministrationTests
{
    private static T Field<T>(object owner, string name) =>
        (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);

    /// <summary>
    /// The ingredient type dialog, opened modally on an ingredient of the colorant set as the ingredient
    /// editor's "change type" button opens it: the user turns the colorant into an effect pigment that
    /// lightens and presses OK; the ingredient row then holds the new type and the lightening effect with
    /// Special set.
    /// </summary>
    [Fact]
    public void IngredientTypeDialogTurnsAColorantIntoALighteningEffectPigment()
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

        Exception failure = null;
        var dlg = new EditIngredientTypeForm() { IngredientRow = ingredient };
        var timer = new System.Windows.Forms.Timer { Interval = 100 };
        timer.Tick += (s, e) =>
        {
            if (!dlg.Visible) return;
            timer.Stop();
            try
            {
                // Colorant and Effectpigment are offered outside paste mode; the user picks the second.
                Field<ComboBoxEdit>(dlg, "comboBoxEditIngredientType").SelectedIndex = 1;
                Field<RadioGroup>(dlg, "radioGroupEffect").EditValue = (int)ColorEffect.Lightens;
                Field<SimpleButton>(dlg, "buttonOK").PerformClick();
            }
            catch (Exception ex) { failure = ex; dlg.DialogResult = DialogResult.Abort; }
        };
        timer.Start();
        var result = dlg.ShowDialog();
        timer.Dispose();
        dlg.Dispose();

        Assert.Null(failure);
        Assert.Equal(DialogResult.OK, result);
        Assert.Equal((int)IngredientType.Effectpigment, ingredient.IngredientType);
        Assert.Equal((int)ColorEffect.Lightens, ingredient.Effect);
        Assert.True(ingredient.Special);
    }
}
