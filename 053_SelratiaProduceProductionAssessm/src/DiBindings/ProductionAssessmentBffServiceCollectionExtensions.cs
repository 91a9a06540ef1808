/*
 * Adds the production assessment BFF to a Microsoft service collection by enabling the Selratia
 * binding bridge with a Transient lifestyle argument, then adding a
 * ProductionAssessmentBffAllDiBindings built from the caller's startup bindings.
 */
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.MicrosoftDependencyInjection.BindingExtensions;

namespace Selratia.Produce.ProductionAssessment.Bff.Infrastructure.DiBindings
{
    public static class ProductionAssessmentBffServiceCollectionExtensions
    {
        public static Microsoft.Extensions.DependencyInjection.IServiceCollection AddProductionAssessmentBff(
            this Microsoft.Extensions.DependencyInjection.IServiceCollection services,
            ColibriDiBindings[] startupBindings)
        {
            services
                .UseSelratiaBindings(LifeStyle.Transient, true)
                .Add(new ProductionAssessmentBffAllDiBindings(startupBindings));

            return services;
        }
    }
}
