using Microsoft.Extensions.DependencyInjection;
using Selratia.Spectrometer.Abstractions.Interfaces;
using Selratia.Spectrometer.Services;

namespace Selratia.Spectrometer.Infrastructure
{
    public static class SpectrometerBindingsExtension
    {
        /// <summary>
        /// Register the <c>Selratia.Spectrometer</c> instrument type service
        /// with the dependency-injection container.
        /// </summary>
        public static IServiceCollection AddSpectrometer(this IServiceCollection services)
        {
            // A singleton, so every consumer shares one alias cache. The service locks that cache
            // itself to allow concurrent calls.
            services.AddSingleton<IInstrumentTypeService, InstrumentTypeService>();

            return services;
        }
    }
}
