using System;
using System.Linq;
using System.Threading.Tasks;
using Selratia.Biz.AppState.Application;
using Selratia.Biz.Factories.ColorQualityAggregate;
using Selratia.Biz.SampleBizServices;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.FileEntities.Settings;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Biz.Controller;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Interfaces;
using Selratia.Specify.Infrastructure.Persistence.Entities.Enums;
using Xunit;

namespace Enterprise.Tests
{
    public class BizFactoryTests
    {
        [Fact]
        public void LimitTemplateSortsItsGradesByIndexAndRejectsSharedIndices()
        {
            // The grades of a limit template are kept from best to worst whatever order they come
            // in, and two grades with the same index are refused.
            var grades = new JobLimitValueTemplateFactory().CreatePassedBorderlineFailed();
            var template = new JobLimitTemplateFactory().Create(Enumerable.Reverse(grades).ToArray());
            Assert.Equal(new[] { "passed", "borderline", "failed" }, template.TemplateValues.Select(v => v.Name));
            Assert.Throws<ArgumentException>(() => new JobLimitTemplateFactory().Create(
                new JobLimitValueTemplate("A", "red", 0), new JobLimitValueTemplate("passed", "green", 0)));
        }
    }

    public class BizSampleServiceTests
    {
        [Fact]
        public void StoredDeltaTypeCountsOnlyWhenTheLimitHoldsItsValues()
        {
            // GetDeltaType uses none of the services it is built with.
            var service = new SampleService(null, null, null, null, null, null, null, null, null, null, null);
            // The stored type wins over the guessing order (CIE Lab first) when its value is set...
            var limit = new Limit { DefaultLimit = "E2000", dE_CIELab = 1.0, dE_2000 = 1.0 };
            Assert.Equal(DELTA_TYPE.E2000, service.GetDeltaType(limit));
            // ...and is dropped for the type guessed from the filled values when it is not.
            limit.dE_2000 = null;
            Assert.Equal(DELTA_TYPE.CIELab, service.GetDeltaType(limit));
        }

        [Fact]
        public void RecipeWithAFixedIngredientIsScaledToAHundredAroundIt()
        {
            var service = new SampleService(null, null, null, null, null, null, null, null, null, null, null);
            var sample = new Sample();
            // A line without a fixed flag counts as free; the fixed line keeps its 20.
            sample.AddSolidRecipe(new SolidRecipe { IngredientName = "Red", Concentration = 30.0, IsFixed = null });
            sample.AddSolidRecipe(new SolidRecipe { IngredientName = "Base", Concentration = 20.0, IsFixed = true });

            service.ScaleSolidRecipe(sample);

            Assert.Equal(new[] { 80.0, 20.0 }, sample.SolidRecipes.Select(r => Math.Round(r.Concentration!.Value, 9)));
        }
    }

    public class BizApplicationStateTests
    {
        [Fact]
        public async Task LocalServiceStartsOnlyWithTheOneConnectionItsPreLoginAdds()
        {
            var application = new ApplicationLocalService(new PreLoginOnlyFactory(), null, new ApplicationBaseKeeper());

            // The pre-login sequence added no connection, so start-up refuses to go on.
            await Assert.ThrowsAsync<InvalidOperationException>(() => application.StartUpAsync());

            // The first connection is taken; a second one is refused and the first one kept.
            var first = new ColibriDatabaseConnection(null, null) { Server = "first" };
            Assert.True(application.TryAddDbConnection(first));
            Assert.False(application.TryAddDbConnection(new ColibriDatabaseConnection(null, null) { Server = "second" }));
            Assert.Same(first, application.Connections.Single());
            Assert.False(application.ExtensibleConnection);
        }

        private sealed class PreLoginOnlyFactory : IObjectFactory
        {
            public T Create<T>() where T : class => (T)(object)new NoConnectionPreLogin();
            public T Create<T>(Type targetType) where T : class => throw new NotSupportedException();
            public object Create(Type targetType) => throw new NotSupportedException();
            public Type GetBinding(Type serviceType) => throw new NotSupportedException();
            public IColibriLogger CreateLogger(Type type) => throw new NotSupportedException();
            public IColibriLogger CreateLogger<T>() where T : class => throw new NotSupportedException();
            public void SetLoggerFactory(Func<Type, IColibriLogger> loggerCreator) => throw new NotSupportedException();
        }

        private sealed class NoConnectionPreLogin : IPreLoginHandler
        {
            public IApplication Process(IApplication appStateController) => appStateController;
            public IPreLoginHandler? Successor { get; set; }
        }
    }
}
