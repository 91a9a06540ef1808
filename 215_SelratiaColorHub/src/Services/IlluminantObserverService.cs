/*
 * Supplies the list of illuminant observers, loading it from the repository once and falling back
 * to the POS default when the repository has none.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Selratia.ColorHub.Domain.ColorAggregate;
using Selratia.ColorHub.Infrastructure.Repositories.Interfaces;
using Selratia.ColorHub.Services.Interfaces;

namespace Selratia.ColorHub.Services
{
    public class IlluminantObserverService
    {
        private readonly IPosSettingsService posSettingsService;
        private readonly IIlluminantObserverRepository repository;
        private IList<IlluminantObserver> illuminantObservers;

        public IlluminantObserverService(IIlluminantObserverRepository repository, IPosSettingsService posSettingsService)
        {
            this.repository = repository;
            this.posSettingsService = posSettingsService;
        }

        public async Task<IList<IlluminantObserver>> GetIlluminantObservers()
        {
            // The list is cached in the field after the first load, so later calls neither query
            // the repository nor see its changes.
            illuminantObservers ??= await repository.GetAll();
            if (illuminantObservers.Count > 0)
            {
                return illuminantObservers;
            }

            var posIlluminantObserver = await posSettingsService.GetDefaultIlluminantObserver();
            // The default is added to the cached list itself, so every later call returns it with
            // a count of one.
            illuminantObservers.Add(new IlluminantObserver(posIlluminantObserver));

            return illuminantObservers;
        }
    }
}
