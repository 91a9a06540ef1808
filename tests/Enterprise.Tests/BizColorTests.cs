namespace Enterprise.Tests
{
    using System;
    using System.Linq;
    using Microsoft.Extensions.DependencyInjection;
    using Selratia.Biz.Datasets;
    using Selratia.Colorimetry;
    using Selratia.Compute.Infrastructure;
    using Selratia.Computation;
    using Selratia.Domain;
    using Selratia.Framework.DependencyInjection;
    using Selratia.Framework.Interfaces;
    using Selratia.Framework.Logging;
    using Selratia.Framework.MicrosoftDependencyInjection.BindingExtensions;
    using Selratia.Spectrometer.Abstractions.Constants;
    using Xunit;

    /// <summary>
    /// The desktop's colour difference (ColorimetricCalculator over the computation's colorimetry),
    /// resolved from the program's bindings.
    /// </summary>
    [Collection("ServiceLocator")]
    public class BizColorTests
    {
        private static IColorimetricCalculator CreateCalculator()
        {
            var services = new ServiceCollection();
            var collection = services.UseSelratiaBindings(new DummyLogger(), LifeStyle.Scoped, useAsServiceLocator: true)
                .Add<DomainBindings>()
                .Add<ColorimetryBindings>()
                .Add<ComputationBindings>()
                .Add<C5.C5Bindings>();
            services.AddSingleton<IColibriLogger>(new DummyLogger());
            // The user-defined lights' status, bound by a higher part, which D65 never asks for.
            services.AddSingleton(typeof(Selratia.Domain.Interfaces.Biz.IColibriStatusPoco), _ => null!);
            return collection.ObjectFactory.Create<IColorimetricCalculator>();
        }

        /// <summary>
        /// Two neutral flat reflectances, 0.5 and 0.6 (the classic side holds fractions), under
        /// D65/10°: a* = b* = 0 and
        /// L* = 116 R^(1/3) − 16, so L* = 76.069 and 81.838, and ΔE*ab = ΔL* = 5.769.
        /// </summary>
        [Fact]
        public void ColorDifferenceOfTwoNeutralSpectraIsTheirLightnessDifference()
        {
            var calculator = CreateCalculator();
            var standard = Enumerable.Repeat(0.5, 31).ToArray();
            var sample = Enumerable.Repeat(0.6, 31).ToArray();

            var difference = calculator.GetColorDifference(standard, new SpectrumDescriptorImpl(), sample, new SpectrumDescriptorImpl(),
                new IlluminantDS(), new CoordCalcConditionImpl(10, "D65"), null, null,
                BandpassCorrectedState.NotCorrected, BandpassCorrectedState.NotCorrected);

            var row = difference.ColorDifference.Single();
            var expected = 116 * (Math.Pow(0.6, 1.0 / 3) - Math.Pow(0.5, 1.0 / 3));
            Assert.Equal("D65", row.Light);
            Assert.Equal(10, row.Observer);
            Assert.Equal(expected, row.dL, 2);
            Assert.Equal(expected, row.dE, 2);
            Assert.Equal(0.0, row.da, 2);
            Assert.Equal(0.0, row.db, 2);
        }
    }
}
