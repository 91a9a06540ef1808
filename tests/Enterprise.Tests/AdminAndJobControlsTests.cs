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
    private sealed class SingletonLogger : DummyLogger, IColibriLoggerSingleton { }

    /// <summary>The container as DataImportTests.UseDesktopBindings builds it, with the desktop's image services (C5).</summary>
    private static void UseDesktopBindingsWithImages()
    {
        var services = new ServiceCollection();
        services.UseSelratiaBindings(new DummyLogger(), LifeStyle.Scoped, useAsServiceLocator: true)
            .Add<DomainBindings>().Add<ColorimetryBindings>().Add<ComputationBindings>().Add<ComputationMatchingBindings>()
            .Add<Selratia.Biz.BizBindings>().Add<C15.C15Bindings>().Add<C5.C5Bindings>()
            .Add<Selratia.Biz.LocalSettings.Windows.BizLocalSettingsWindowsBindings>();
        services.AddSingleton<IColibriLogger>(new DummyLogger());
        services.AddSingleton<IColibriLoggerSingleton>(new SingletonLogger());
        services.AddSingleton(typeof(Microsoft.Extensions.Logging.ILogger<>), typeof(Microsoft.Extensions.Logging.Abstractions.NullLogger<>));
        services.AddSingleton(typeof(Selratia.Domain.Interfaces.Biz.IColibriStatusPoco), _ => null!);
    }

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

    /// <summary>
    /// A measurement with a gloss of 12.3456 is shown in the details panel; showing it leaves the
    /// stored gloss as it was and reports no change.
    /// </summary>
    [Fact]
    public void ShowingAMeasurementKeepsItsGlossAndReportsNoChange()
    {
        // The panel reads the user's temperature unit only where a container is set up.
        ColibriDependencyInjection.ClearServiceLocator();
        using var panel = new MeasurementDetailsControl();
        UseDesktopBindingsWithImages();

        // Offline, as on an exported QC job (no database): the sample has no dilution levels.
        SelratiaPersistenceManager.Init(new ExportQCJobPersistenceManager(new ExportQCJob()));
        try
        {
            var bo = new SampleBO();
            var row = bo.Sample.NewSampleRow();
            row.Sample_OID = Guid.NewGuid();
            row.Name = "Glossy red";
            row.SampleType = (int)SAMPLE_TYPE.Standard;
            row.BreakdownLevel = 100;
            bo.Sample.AddSampleRow(row);
            var spectrum = new SpectrumBO();
            var conditions = spectrum.SpectrumConditions.AddSpectrumConditionsRow(
                Guid.NewGuid(), "Reflectance", GeometryType.GEOMETRY_D8.Code, "SPIN", 400, 10, 31, "nm", "absolute",
                (string)SpectrumOriginType.Measured, "Test", "Test", "1", string.Empty, string.Empty, 0, (int)BandpassCorrectedState.Corrected);
            spectrum.AddSpectrum(Enumerable.Repeat(0.4, 31).ToArray(), 1, false, conditions);
            bo.SetOverWhiteSpectrum(spectrum);
            var meas = new SampleImpl(bo).SpectrumMeasCollection.Measurement;
            meas.Gloss = 12.3456;
            // A picture taken with the measurement, still held in memory.
            bo.CreateImageBoIfNotAlreadyExisting();
            bo.ImageBo.AddImage(new System.Drawing.Bitmap(8, 8), meas.SampleSpectrumOid, "Sample_Spectrum", 1, "Camera", null);

            int changes = 0;
            panel.OnChanged += (s, e) => changes++;
            panel.Meas = meas;

            Assert.Equal(12.3456, meas.Gloss);
            Assert.Equal(0, changes);
        }
        finally
        {
            SelratiaPersistenceManager.Init((Selratia.BusinessLayer.I_BL_DALTELIX_API.ISelratiaPersistenceManager)null!);
        }
    }
}
