/*
 * Creates shades for a collection by handing the color list to the batching service. Each batch is
 * pushed through the shade facade. Every batch's added shades and error messages are then merged,
 * in result order, into one response.
 */
using Selratia.ColorHub.Abstractions.Dtos;
using Selratia.ColorHub.Abstractions.Dtos.FromColibriDtos;
using Selratia.ColorHub.Facades;
using Selratia.ColorHub.Services.Interfaces;

namespace Selratia.ColorHub.Services;

public class ShadeCreateService : IShadeCreateService
{
    private readonly IBatchingService batchingService;
    private readonly ShadeFacade shadeFacade;

    public ShadeCreateService(ShadeFacade shadeFacade, IBatchingService batchingService)
    {
        this.shadeFacade = shadeFacade;
        this.batchingService = batchingService;
    }

    public async Task<PosShadeCreationResponseDto> CreateShades(
        Guid collectionId,
        IList<FromColibriColorDto> colorDtos)
    {
        // Batch size and scheduling are left to IBatchingService; each batch is copied to a list
        // because PushShades takes a List.
        var results = await batchingService.ProcessInBatches(
            colorDtos,
            async batch => await shadeFacade.PushShades(batch.ToList(), collectionId));

        var shades = new List<PosShadeDto>();
        var errorMessages = new List<string>();
        // Errors are merged alongside shades, so one response can report partial success across
        // batches.
        foreach (var result in results)
        {
            shades.AddRange(result.AddedShades);
            errorMessages.AddRange(result.ErrorMessages);
        }

        return new PosShadeCreationResponseDto(shades, errorMessages);
    }
}
