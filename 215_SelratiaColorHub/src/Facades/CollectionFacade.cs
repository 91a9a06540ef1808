/*
 * Reads every collection from the repository and maps each one to a hub DTO through
 * CollectionMapper, returning them as a list.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Linq;
using Selratia.ColorHub.Abstractions.Dtos;
using Selratia.ColorHub.Adapters;
using Selratia.ColorHub.Infrastructure.Repositories.Interfaces;

namespace Selratia.ColorHub.Facades;

public class CollectionFacade
{
    private readonly ICollectionRepository collectionRepository;

    public CollectionFacade(
        ICollectionRepository collectionRepository)
    {
        this.collectionRepository = collectionRepository;
    }

    public async Task<List<HubCollectionDto>> GetAllCollectionsSlim(CancellationToken ct = default)
    {
        var collections = await this.collectionRepository.GetAll();
        // The list has one DTO per stored collection, in the order the repository returns them; an
        // empty repository gives an empty list.
        var result = collections.Select(i => CollectionMapper.Map(i)).ToList();

        return result;
    }
}
