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
    using Selratia.Domain.Interfaces.Biz;
    using Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob;
    using Selratia.Domain.Interfaces.Services;
    using Selratia.Framework.DependencyInjection;
    using Selratia.Framework.Interfaces;
    using Selratia.Framework.EncryptionDecryption;
    using Selratia.Framework.Logging;
    using Selratia.Framework.MicrosoftDependencyInjection.BindingExtensions;
    using Selratia.Specify.Domain.Models.ColorantSetAggregate;
    using Xunit;

    /// <summary>
    /// The desktop's classic business layer (197) through its own objects, over typed DataSets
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
        /// library, built by 197 and mapped for Mono by its .dll.config, answers AddOne(1) = 2.
        /// </summary>
        [Fact]
        public void VcRedistCheckFindsTheNativeLibraryBesideTheProgram()
        {
            Assert.True(VcRedistChecker.IsInstalled());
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

        /// <summary>
        /// A sample with its over-white spectrum (d/8, 400-700 nm in 10 nm steps), held in its
        /// sample data set as a measurement would store it.
        /// </summary>
        private static SampleImpl NewMeasuredSample(string name, SAMPLE_TYPE type, Func<int, double> reflectance)
        {
            var bo = new SampleBO();
            var sample = bo.Sample.NewSampleRow();
            sample.Sample_OID = Guid.NewGuid();
            sample.Name = name;
            sample.SampleType = (int)type;
            bo.Sample.AddSampleRow(sample);

            var conditions = bo.SpectrumConditions.NewSpectrumConditionsRow();
            conditions.SpectrumConditions_OID = Guid.NewGuid();
            conditions.Mode = "Reflectance";
            conditions.Geometry = "d/8";
            conditions.Specular = "SPIN";
            conditions.FirstValue = 400;
            conditions.Step = 10;
            conditions.ValuesCount = 31;
            bo.SpectrumConditions.AddSpectrumConditionsRow(conditions);

            var measurement = bo.Sample_Spectrum.NewSample_SpectrumRow();
            measurement.Sample_Spectrum_OID = Guid.NewGuid();
            measurement.Sample_OID = sample.Sample_OID;
            measurement.Sequence = 1;
            measurement.CreationDate = new DateTime(2024, 5, 2, 9, 0, 0, DateTimeKind.Utc);
            bo.Sample_Spectrum.AddSample_SpectrumRow(measurement);

            var values = new double[31];
            for (var i = 0; i < values.Length; i++)
            {
                values[i] = reflectance(400 + 10 * i);
            }

            var spectrum = bo.Spectrum.NewSpectrumRow();
            spectrum.Spectrum_OID = Guid.NewGuid();
            spectrum.SpectrumConditions_OID = conditions.SpectrumConditions_OID;
            spectrum.Sample_Spectrum_OID = measurement.Sample_Spectrum_OID;
            spectrum.Sequence = 1;
            spectrum.YData = SpectrumEncryptDecrypt.SpectrumArrayToString(values, false);
            bo.Spectrum.AddSpectrumRow(spectrum);

            return new SampleImpl(bo, sample);
        }

        /// <summary>
        /// The QC screen's verdict for one limit (ΔE*ab ≤ 1 under D65/10°) on the standard: the
        /// sample's Lab is computed from its spectrum, then the limit judges the colour difference
        /// to the standard in the d/8 slot. A sample 0.5 % brighter passes, one 8 % brighter fails.
        /// </summary>
        [Fact]
        public void SampleAgainstStandardPassesWithinDeltaELimitAndFailsBeyondIt()
        {
            UseProgramBindings();
            Func<int, double> standardCurve = nm => 0.20 + 0.40 * (nm - 400) / 300.0;
            var standard = NewMeasuredSample("Standard", SAMPLE_TYPE.Standard, standardCurve);
            var near = NewMeasuredSample("Batch 1", SAMPLE_TYPE.Real, nm => standardCurve(nm) * 1.005);
            var far = NewMeasuredSample("Batch 2", SAMPLE_TYPE.Real, nm => standardCurve(nm) * 1.08);

            var limitRow = standard.SampleBO.Sample_Limits.NewSample_LimitsRow();
            limitRow.Sample_Limits_OID = Guid.NewGuid();
            limitRow.Sample_OID = standard.OID;
            limitRow.Name = "D65/10";
            limitRow.Light = "D65";
            limitRow.Observer = 10;
            limitRow.dE_CIELab = 1.0;
            standard.SampleBO.Sample_Limits.AddSample_LimitsRow(limitRow);
            var limit = new LimitImpl(standard, limitRow);
            var slot = SlotImpl.CreateSlotForGeometry("d/8");

            near.CalculateLabAndColorPreview(true);
            standard.CalculateLabAndColorPreview(true);
            var nearRow = near.SampleBO.Sample[0];
            var standardRow = standard.SampleBO.Sample[0];
            Assert.InRange(standardRow.L, 60.0, 90.0);
            Assert.True(standardRow.b < 0 == false && nearRow.L > standardRow.L);

            IPassed Verdict(SampleImpl sample) => limit.GetPassed(
                new ColorDifferenceImpl(limit, limit.CoordCalcCondition, standard, sample, null, null, null, null), slot);

            Assert.Same(Passed.PASSED, Verdict(near));
            Assert.Same(Passed.FAILED, Verdict(far));
        }
    }
}
