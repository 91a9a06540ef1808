namespace Enterprise.Tests
{
    using System;
    using Microsoft.Extensions.DependencyInjection;
    using Selratia.Biz.Datasets;
    using Selratia.BusinessLayer;
    using Selratia.BusinessObject;
    using Selratia.Compute.Infrastructure;
    using Selratia.Computation;
    using Selratia.Computation.Matching;
    using Selratia.Domain;
    using Selratia.Domain.Constants;
    using Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob;
    using Selratia.Domain.Interfaces.Services;
    using Selratia.Framework.DependencyInjection;
    using Selratia.Framework.Interfaces;
    using Selratia.Framework.Logging;
    using Selratia.Framework.MicrosoftDependencyInjection.BindingExtensions;
    using Selratia.Specify.Domain.Models.ColorantSetAggregate;
    using Xunit;

    /// <summary>
    /// The desktop's classic business layer through its own objects, over typed DataSets
    /// filled here; its static services come from the program's bindings.
    /// </summary>
    [Collection("ServiceLocator")]
    public class BusinessLayerTests
    {
        private sealed class SingletonLogger : DummyLogger, IColibriLoggerSingleton { }

        private static void UseProgramBindings()
        {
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
            // The scientific engine's wrapper logs through Microsoft.Extensions.Logging.
            services.AddSingleton(typeof(Microsoft.Extensions.Logging.ILogger<>), typeof(Microsoft.Extensions.Logging.Abstractions.NullLogger<>));
            // The user-defined lights' status, bound by a higher part, which these jobs never ask for.
            services.AddSingleton(typeof(Selratia.Domain.Interfaces.Biz.IColibriStatusPoco), _ => null!);
        }

        /// <summary>
        /// The desktop's start runs this check before the licence: the project's own native
        /// library, built by the business layer and mapped for Mono by its .dll.config, answers
        /// AddOne(1) = 2.
        /// </summary>
        [Fact]
        public void VcRedistCheckFindsTheNativeLibraryBesideTheProgram()
        {
            Assert.True(VcRedistChecker.IsInstalled());
        }

        [Fact]
        public void RemovingAPermissionFromOneRoleKeepsItForTheOtherRole()
        {
            static System.Collections.Generic.List<Guid> Oids(System.Collections.Generic.IEnumerator<Selratia.Permissions.Permission> permissions)
            {
                var oids = new System.Collections.Generic.List<Guid>();
                while (permissions.MoveNext()) oids.Add(permissions.Current.Oid);
                return oids;
            }
            var roles = new RoleCollectionImpl(new RoleDS());
            var painter = roles.AddRole();
            var inspector = roles.AddRole();
            painter.AddPermission(Selratia.Permissions.Permission.AdminDbAllowed);
            inspector.AddPermission(Selratia.Permissions.Permission.AdminDbAllowed);
            // As the roles come from the database.
            roles.GetRoleDS().AcceptChanges();

            painter.RemovePermission(Selratia.Permissions.Permission.AdminDbAllowed);

            Assert.Empty(Oids(painter.GetPermissionEnum()));
            Assert.Equal(new[] { Selratia.Permissions.Permission.AdminDbAllowed.Oid }, Oids(inspector.GetPermissionEnum()));
        }

        [Fact]
        public void TextureSectionOfAStandardReportTemplateIsKeptByApply()
        {
            var template = new StandardReportSettingsImpl();
            template.StandardTexture.KeyValuePairsSettings.AddKeyValuePairsSettingsRow("Coarseness", true, 20);

            template.Apply();

            var reopened = new StandardReportSettingsImpl(template.ReportSettingsDs, template.ReportSettingsRow);
            Assert.Equal(new[] { "Coarseness" }, System.Linq.Enumerable.Select(reopened.StandardTexture.KeyValuePairsSettings, r => r.Key));
        }

        private static ColorantSetDS.IngredientRow AddIngredient(ColorantSetBO set, IngredientType type, ColorGroup group, decimal price, bool recommended)
        {
            var row = set.Ingredient.NewIngredientRow();
            row.Ingredient_OID = Guid.NewGuid();
            row.Name = type + " " + set.Ingredient.Count;
            row.IngredientType = (int)type;
            row.ColorGroup = (int)group;
            row.Recommended = recommended;
            row.Price = price;
            row.Density = 1.0;
            set.Ingredient.AddIngredientRow(row);
            return row;
        }

        private static ColorantSetBO NewColorantSet()
        {
            var set = new ColorantSetBO();
            var row = set.ColorantSet.NewColorantSetRow();
            row.ColorantSet_OID = Guid.NewGuid();
            row.Name = "Deco";
            row.Industry_OID = INDUSTRY_GUID.PAINTS_COATINGS;
            set.ColorantSet.AddColorantSetRow(row);
            return set;
        }

        /// <summary>
        /// The colorant set editor refuses to edit calibration samples while the set has no default
        /// binder: with two binders and none marked, CheckDefaultBinder says no and marks none; with
        /// a single binder it makes that one the default.
        /// </summary>
        [Fact]
        public void ColorantSetWithTwoBindersAndNoDefaultIsRefused()
        {
            UseProgramBindings();
            var set = NewColorantSet();
            var first = AddIngredient(set, IngredientType.Binder, 0, 2m, false);
            var second = AddIngredient(set, IngredientType.Binder, 0, 3m, false);
            AddIngredient(set, IngredientType.Colorant, ColorGroup.White, 10m, false);

            Assert.False(set.CheckDefaultBinder());
            Assert.Null(set.DefaultBinder);
            Assert.False(first.Recommended || second.Recommended);

            second.Delete();
            Assert.True(set.CheckDefaultBinder());
            Assert.Same(first, set.DefaultBinder);
        }

        /// <summary>
        /// The production cost of what goes into a tinted can, as the tinting screen prices it
        /// (Formulation.CalculateCost over the can's recipe, colour-paste formulation): 3.6 of binder
        /// at 2 and 0.4 of a colorant at 10 whose paste holds 40 % colorant, the rest charged at the
        /// binder price: 3.6·2 + 0.4·(0.4·10 + 0.6·2) = 9.28.
        /// </summary>
        [Fact]
        public void CostOfATintedCanChargesTheColorantPasteShareAtTheBinderPrice()
        {
            UseProgramBindings();
            var set = NewColorantSet();
            var binder = AddIngredient(set, IngredientType.Binder, 0, 2m, true);
            var colorant = AddIngredient(set, IngredientType.Colorant, ColorGroup.Red, 10m, false);

            var can = new SampleBO();
            var sample = can.Sample.NewSampleRow();
            sample.Sample_OID = Guid.NewGuid();
            sample.Name = "Can 4 L";
            can.Sample.AddSampleRow(sample);
            var sequence = 0;
            foreach (var (ingredient, solids, amount, conc) in new[] { (binder, 90.0, 3.6, 100.0), (colorant, 10.0, 0.4, 40.0) })
            {
                var recipe = can.SolidRecipe.NewSolidRecipeRow();
                recipe.SolidRecipe_OID = Guid.NewGuid();
                recipe.Sample_OID = sample.Sample_OID;
                recipe.Sequence = sequence++;
                recipe.Ingredient_OID = ingredient.Ingredient_OID;
                recipe.Ingredient_Type = ingredient.IngredientType;
                recipe.IngredientName = ingredient.Name;
                recipe.Concentration = solids;
                recipe.FormulationConcentration = amount;
                recipe.IngredientConc = conc;
                recipe.IngredientDensity = 1.0;
                can.SolidRecipe.AddSolidRecipeRow(recipe);
            }

            var parameters = new FormulationParametersDS();
            parameters.AddEmptyFormulationParametersRow().FormulationType = (int)FORMULATION_TYPE.COLOR_PASTE;

            var cost = Formulation.CalculateCost(set, parameters, can, true, false);

            Assert.Equal(9.28, cost, 6);
            Assert.Equal(9.28m, Math.Round(can.Sample[0].Price, 6));
        }
    }
}
