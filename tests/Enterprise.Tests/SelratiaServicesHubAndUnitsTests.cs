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
    [Collection("ServiceLocator")]
    public class SelratiaServicesHubAndUnitsTests
    {
        private sealed class SingletonLogger : DummyLogger, IColibriLoggerSingleton { }

        // ---- Search-and-correct weighting ----

        /// <summary>The program's helper, with the weighting the search-and-correct group asks for kept.</summary>
        private sealed class RecordingCalcHelper : RecipeCalcHelper, IRecipeCalcHelper
        {
            public WeightingFactorsPoco Factors;

            public RecordingCalcHelper() : base(null, null, null, new WeightingFactorsPocoService(new SingletonLogger()),
                null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null) { }

            WeightingFactorsPoco IRecipeCalcHelper.GetWeightingFactors(IWeighting weighting, IWeightingInfluence weightingInfluence)
                => Factors = GetWeightingFactors(weighting, weightingInfluence);
        }

        private sealed class OneFoundRecipe : IExtendedSearchRepository
        {
            public Task<IList<SearchResult>> GetByFilterAsync(ExtendedSearchFilterSet filterSet, CancellationToken cancellationToken)
                => Task.FromResult<IList<SearchResult>>(new List<SearchResult> { new SearchResult { ItemOid = Guid.NewGuid() } });
            public IList<SearchResult> GetByFilter(ExtendedSearchFilterSet filterSet, CancellationToken cancellationToken) => throw new NotSupportedException();
            public Task<int> CountAsync(ExtendedSearchFilterSet filterSet, CancellationToken cancellationToken) => throw new NotSupportedException();
            public int Count(ExtendedSearchFilterSet filterSet, CancellationToken cancellationToken) => throw new NotSupportedException();
        }

        [Fact]
        public async Task SearchAndCorrectGroupWithContrastEnabledKeepsTheContrastWeight()
        {
            var group = new SequentialGroup
            {
                SequentialGroupType = SequentialGroupType.SearchAndCorrect, IsContrastEnabled = true, FolderCollection = new ColibriCollection(),
                SortWeightMode = SORT_WEIGHT_MODE.BALANCED, DeltaEWeighting = 5, ContrastWeighting = 5, MetamerismWeighting = 5, CostWeighting = 5,
            };
            var template = new ProductTemplate { ProductTemplateData = new ProductTemplateData() };
            template.AddSequentialGroup(group);
            var request = new RecipeCalcRequest { ProductTemplate = template };
            request.Standards.Add(new Standard { L = 50, a = 10, b = 10 });
            var helper = new RecordingCalcHelper();

            // The stored recipe cannot be loaded here; the weighting is settled before that.
            await new SearchAndCorrectTaskService(new OneFoundRecipe(), null, null, null, null, null, new SingletonLogger(), helper, null)
                .SearchAndCorrectPreprocessingAsync(request, CancellationToken.None);

            // BALANCED scales the default contrast weight 200 by 1.25; optimization switched off
            // would divide it by 100.
            Assert.Equal(250, helper.Factors.ContrastWeightingFactor, 6);
        }
    }
}
