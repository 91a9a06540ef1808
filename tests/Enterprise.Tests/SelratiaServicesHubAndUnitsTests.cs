using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Auth.Abstractions.ExternalApiV1.Interfaces;
using Selratia.Biz.AppState.SpectroServer;
using Selratia.Biz.Factories.SampleAggregate;
using Selratia.Biz.StatusBizServices;
using Selratia.ColorHub.Abstractions.Enums;
using Selratia.Computation.Matching.Calculation;
using Selratia.Computation.SpectrumCalc;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.Collection;
using Selratia.Domain.DbEntities.FolderAggregate;
using Selratia.Domain.DbEntities.JobAggregate.CalculationParametersBlob;
using Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateV2;
using Selratia.Domain.DbEntities.JobAggregate.JobRecipeCalculation;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.ImportExport.Ifsx;
using Selratia.Domain.Interfaces;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Search;
using Selratia.Domain.Tuples.ColorManager;
using Microsoft.Extensions.DependencyInjection;
using Selratia.Framework.AspNetCore.Interfaces;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.MicrosoftDependencyInjection.BindingExtensions;
using Selratia.Framework.Logging;
using Selratia.Services.ColibriTask;
using Selratia.Services.Concerns.DaltelixHub;
using Selratia.Services.Concerns.SpectroServer;
using Selratia.Services.Http;
using Selratia.Services.ImportExport.IfCommon;
using Selratia.Services.ImportExport.Ifsx;
using Selratia.Services.UnitUtils;
using Xunit;

namespace Enterprise.Tests
{
    /// <summary>
    /// Tests in one xUnit collection never run in parallel, which matters because this class and
    /// others in the collection replace the process-wide service locator through
    /// UseSelratiaBindings with useAsServiceLocator set.
    /// </summary>
    [Collection("ServiceLocator")]
    public class SelratiaServicesHubAndUnitsTests
    {
        /// <summary>
        /// A DummyLogger that also carries IColibriLoggerSingleton, for constructors that ask for
        /// that interface.
        /// </summary>
        private sealed class SingletonLogger : DummyLogger, IColibriLoggerSingleton { }

        /// <summary>The program's status with D65/10° as its default light and no favoured lights, as a new database has.</summary>
        private sealed class D65Status : ColibriStatusPoco
        {
            /// <summary>
            /// All seven base arguments are null; the overrides below supply the only values the
            /// tests read, and their setters drop any write so the values stay fixed.
            /// </summary>
            public D65Status() : base(null, null, null, null, null, null, null) { }
            public override StdObserver DefaultStdObserver { get => StdObserver.TenDegree; set { } }
            public override StdIlluminant DefaultStdIlluminant { get => StdIlluminant.D65; set { } }
            /// <summary>
            /// An empty array rather than null, so code that loops over the favoured lights sees
            /// none and does not fail.
            /// </summary>
            public override StdIlluminantObserver[] DbFavouredStdIllObs { get => new StdIlluminantObserver[0]; set { } }
        }

        // ---- Search-and-correct weighting ----

        /// <summary>The program's helper, with the weighting the search-and-correct group asks for kept.</summary>
        private sealed class RecordingCalcHelper : RecipeCalcHelper, IRecipeCalcHelper
        {
            /// <summary>
            /// The last factors returned through IRecipeCalcHelper; null until the service under
            /// test asks for a weighting.
            /// </summary>
            public WeightingFactorsPoco Factors;

            /// <summary>
            /// Only the weighting-factors service is real; the test expects preprocessing to settle
            /// the weighting before it reaches any of the null dependencies.
            /// </summary>
            public RecordingCalcHelper() : base(null, null, null, new WeightingFactorsPocoService(new SingletonLogger()),
                null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null) { }

            /// <summary>
            /// Explicit interface implementation: the service sees this member, which calls the
            /// public base method of the same name (a simple-name call cannot reach an explicit
            /// implementation, so there is no recursion) and keeps the result.
            /// </summary>
            WeightingFactorsPoco IRecipeCalcHelper.GetWeightingFactors(IWeighting weighting, IWeightingInfluence weightingInfluence)
                => Factors = GetWeightingFactors(weighting, weightingInfluence);
        }

        /// <summary>
        /// A search that finds exactly one recipe, with a new random id, so preprocessing goes on
        /// past the search.
        /// </summary>
        private sealed class OneFoundRecipe : IExtendedSearchRepository
        {
            public Task<IList<SearchResult>> GetByFilterAsync(ExtendedSearchFilterSet filterSet, CancellationToken cancellationToken)
                => Task.FromResult<IList<SearchResult>>(new List<SearchResult> { new SearchResult { ItemOid = Guid.NewGuid() } });
            /// <summary>
            /// The synchronous search and both counts are not expected here and throw.
            /// </summary>
            public IList<SearchResult> GetByFilter(ExtendedSearchFilterSet filterSet, CancellationToken cancellationToken) => throw new NotSupportedException();
            public Task<int> CountAsync(ExtendedSearchFilterSet filterSet, CancellationToken cancellationToken) => throw new NotSupportedException();
            public int Count(ExtendedSearchFilterSet filterSet, CancellationToken cancellationToken) => throw new NotSupportedException();
        }

        [Fact]
        public async Task SearchAndCorrectGroupWithContrastEnabledKeepsTheContrastWeight()
        {
            // Contrast is enabled and BALANCED mode is set, with every weight at 5, so the
            // contrast factor comes from the mode scaling of the default weight.
            var group = new SequentialGroup
            {
                SequentialGroupType = SequentialGroupType.SearchAndCorrect, IsContrastEnabled = true, FolderCollection = new ColibriCollection(),
                SortWeightMode = SORT_WEIGHT_MODE.BALANCED, DeltaEWeighting = 5, ContrastWeighting = 5, MetamerismWeighting = 5, CostWeighting = 5,
            };
            var template = new ProductTemplate { ProductTemplateData = new ProductTemplateData() };
            template.AddSequentialGroup(group);
            var request = new RecipeCalcRequest { ProductTemplate = template };
            // One standard, so the request has a target colour to search and correct against.
            request.Standards.Add(new Standard { L = 50, a = 10, b = 10 });
            var helper = new RecordingCalcHelper();

            // The stored recipe cannot be loaded here; the weighting is settled before that.
            await new SearchAndCorrectTaskService(new OneFoundRecipe(), null, null, null, null, null, new SingletonLogger(), helper, null)
                .SearchAndCorrectPreprocessingAsync(request, CancellationToken.None);

            // BALANCED scales the default contrast weight 200 by 1.25; optimization switched off
            // would divide it by 100.
            Assert.Equal(250, helper.Factors.ContrastWeightingFactor, 6);
        }

        // ---- Push and forward recipes and shades ----

        private sealed class NoProducts : IHubProductService
        {
            /// <summary>
            /// No products for any template, which is what makes the push report a warning.
            /// </summary>
            public Task<IReadOnlyCollection<ProductPreview>> GetProductsByProductTemplateOidAsync(Guid sourceProductTemplateOid, CancellationToken ct = default)
                => Task.FromResult<IReadOnlyCollection<ProductPreview>>(new List<ProductPreview>());
            public Task<bool> PushProductToHubAsync(Guid productTemplateOid, string name, CancellationToken ct = default) => throw new NotSupportedException();
            public Task<bool> ProductNameExistsInHubAsync(string name, CancellationToken ct = default) => throw new NotSupportedException();
            public Task<bool> ProductTemplateExistsInHubAsync(Guid name, CancellationToken ct = default) => throw new NotSupportedException();
            public Task<IReadOnlyCollection<ProductPreview>> GetAllProducts(CancellationToken ct = default) => throw new NotSupportedException();
        }

        private sealed class NoHubSettings : IHubSettingService
        {
            /// <summary>
            /// No recipe SKU property is set and the default mode is used; the other settings are
            /// not expected to be read and throw.
            /// </summary>
            public Task<string> GetRecipeSkuPropertyTypeIdIfSetAsync(CancellationToken ct = default) => Task.FromResult<string>(null);
            public Task<HubPhysicalOrPredictedMode> GetHubPhysicalOrPredictedModeAsync(CancellationToken ct = default) => Task.FromResult(default(HubPhysicalOrPredictedMode));
            public Task<MeasurementGeometryDtoEnum?> GetDefaultSpectrumConditionSettingsValueAsync(CancellationToken ct = default) => throw new NotSupportedException();
            public Task<Guid> GetClosedAssignmentCollectionOidAsync(CancellationToken ct = default) => throw new NotSupportedException();
            public Task<string> GetShadeSkuPropertyTypeIdIfSetAsync(CancellationToken ct = default) => throw new NotSupportedException();
            public Task<IList<IlluminantObserverDtoEnum>> GetIlluminantObserversForColorCoordinates(CancellationToken ct = default) => throw new NotSupportedException();
            public Task<IlluminantObserverDtoEnum> GetRgbIlluminantObserverAsync(CancellationToken ct = default) => throw new NotSupportedException();
            public Task<string> GetRecipeProductPropertyTypeIdIfSetAsync(CancellationToken ct = default) => throw new NotSupportedException();
        }

        private sealed class Platform : IColibriPlatformProvider
        {
            /// <summary>
            /// A fixed platform id; setting one is ignored.
            /// </summary>
            public string GetPlatformId() => "p1";
            public void SetPlatformId(string platformId) { }
        }

        [Fact]
        public async Task PushAndForwardForATemplateWithoutHubProductReportsAWarning()
        {
            var service = new SendRecipeToColorHubDestinationService(null, new SingletonLogger(), null, new NoProducts(), new NoHubSettings(),
                null, null, new D65Status(), null, null, null, new Platform());

            // One new recipe id plus two more new ids; none of them exists anywhere, since the
            // product service returns nothing for any template.
            var warnings = await service.PushAndForwardRecipeAndShadeToColorHubAsync(new[] { Guid.NewGuid() }, Guid.NewGuid(), Guid.NewGuid(), false, null);

            // Exactly one warning: the single template without a hub product, and no exception.
            Assert.Single(warnings);
        }

        // ---- Re-login inside a token refresh ----

        private sealed class ProductInfo : IProductInfoHelper
        {
            public string SimpleApplicationName => "Tests";
            public string ApplicationVersion => "1.0";
        }

        /// <summary>A spectro server that turns every request away as unauthorized.</summary>
        private sealed class Unauthorized : HttpMessageHandler, IHttpClientFactory
        {
            /// <summary>
            /// The handler is passed with disposeHandler false, so disposing one client leaves this
            /// handler usable for the next client asked for.
            /// </summary>
            public HttpClient CreateClient(string name) => new HttpClient(this, false);
            /// <summary>
            /// Every request, the login included, is answered 401 with an empty body.
            /// </summary>
            protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
                => Task.FromResult(new HttpResponseMessage(HttpStatusCode.Unauthorized) { Content = new StringContent("") });
        }

        [Fact]
        public async Task SpectroTokenRefreshWhoseReLoginIsUnauthorizedEnds()
        {
            // The handler answers before anything goes out, so the address is never contacted.
            var state = new WebPlatformSpectroClientState(null, new WebPlatformSpectroClientStateKeeper()) { SpectroServerUrl = "http://127.0.0.1:9/" };
            var productInfo = new ProductInfo();
            var client = new WebPlatformSpectroHttpClient(new SingletonLogger(), null, null, null, null, productInfo, null, null, null,
                new Platform(), state, new HttpClientService(productInfo, new Unauthorized()));

            // Started without awaiting, so the test can bound how long it runs.
            var refresh = client.TryRefreshTokenAsync();

            // WhenAny returns whichever task ends first; if the refresh keeps re-logging past 20
            // seconds the delay task wins and Assert.Same fails.
            Assert.Same(refresh, await Task.WhenAny(refresh, Task.Delay(TimeSpan.FromSeconds(20))));
        }

        // ---- IFSX substrate without spectrum ----

        [Fact]
        public async Task IfsxStandardsImportCompletesWithASubstrateWhoseOverWhiteValueHasNoSpectrum()
        {
            var logger = new SingletonLogger();
            var status = new D65Status();
            // The substrate factory builds its samples through a sample factory that reads the
            // D65/10° status.
            var substrateFactory = new SubstrateFactory(new AbstractSampleFactory(null, null, null, null, null, null, status), null, null);
            var importer = new IfsxColorantSetImporter(null, null, null, new SpectrumHelper(), null, null, null, null, null, logger, substrateFactory,
                null, null, null, null, null, null, null, null, null, new IfDateTimeParser(logger), null, null, null, null, null, null);
            // One plain-paper measurement whose only content is a header named "paper"; it carries
            // no spectral values.
            var paper = new Selratia.Domain.ImportExport.Ifsx.Substrate
            {
                Header = new Header[0],
                PlainPaper = new[] { new SubstratePlainPaper { First = new[] { new First { MeasValuePaper = new[] { new MeasValuePaper {
                    MeasurementValue = new[] { new MeasurementValue { Header = new[] { new Header { Name = "paper" } } } } } } } } } },
            };
            // One assortment, "Set A", with a single calibration sample that has no header entries
            // and uses the paper above as its substrate.
            var ifsx = new InkFormulation
            {
                Assortment = new[] { new InkFormulationAssortment
                {
                    Header = new[] { new Header { Name = "Set A" } },
                    AssortmentData = new[] { new InkFormulationAssortmentAssortmentData { Samples = new[] { new InkFormulationAssortmentAssortmentDataSamples {
                        CalibSamples = new[] { new InkFormulationAssortmentAssortmentDataSamplesCalibSamplesCalibSample { Header = new Header[0], Substrate = new[] { paper } } } } } } },
                } },
            };

            // A folder's type takes its logger from the service locator.
            new ServiceCollection().UseSelratiaBindings(new DummyLogger(), LifeStyle.Scoped, useAsServiceLocator: true);

            // The sample has no name, so no standard comes of it; only its substrate is read.
            var standards = await importer.ImportStandardsFromIfsxFileAsync(ifsx, null, new Folder(), 0.01, false, null, persistDataInDb: false);

            // No named sample, so nothing is returned; reaching this line shows the spectrum-less
            // substrate did not throw.
            Assert.Empty(standards);
        }

        // ---- Dosage units ----

        [Fact]
        public void GramsAndMilligramsConvertByAThousand()
        {
            var unitHelper = new UnitHelper();

            // Grams to milligrams multiplies by 1000, and the reverse by 0.001, so the two factors
            // are reciprocals; compared to 9 decimal places.
            Assert.Equal(1000, unitHelper.UnitConversionFactor(DOSAGE_UNIT.GRAMM, DOSAGE_UNIT.MG), 9);
            Assert.Equal(0.001, unitHelper.UnitConversionFactor(DOSAGE_UNIT.MG, DOSAGE_UNIT.GRAMM), 9);
        }

        [Fact]
        public void KilogramsAndPoundsConvertToGramsByTheirOwnWeights()
        {
            var unitHelper = new UnitHelper();

            Assert.Equal(1000, unitHelper.UnitConversionFactor(DOSAGE_UNIT.KG, DOSAGE_UNIT.GRAMM), 9);
            // The international pound is defined as exactly 453.59237 g.
            Assert.Equal(453.59237, unitHelper.UnitConversionFactor(DOSAGE_UNIT.POUND, DOSAGE_UNIT.GRAMM), 9);
        }
    }
}
