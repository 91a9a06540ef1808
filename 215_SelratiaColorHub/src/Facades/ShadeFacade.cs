/*
 * Replaces shades in a collection with shades built from incoming color DTOs, and can then forward
 * the new shades and store the SKUs that come back. PushShades and PushShadesToNewCollection both
 * lead into PushShadesInternal. That method maps each DTO to a Color, recalculates it for the
 * default illuminant/observer setting and bulk-saves the colors. It then deletes matching existing
 * shades, and their colors if unassigned, before saving the new shades. PushAndForwardShades runs
 * PushShades, the dispatch service and UpdateForwardedShades in that order, so only persisted
 * shades are dispatched. The incoming DTOs are changed: each one receives the id of its mapped
 * Color.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Selratia.ColorHub.Abstractions.Dtos;
using Selratia.ColorHub.Abstractions.Dtos.FromColibriDtos;
using Selratia.ColorHub.Adapters;
using Selratia.ColorHub.Domain.CollectionAggregate;
using Selratia.ColorHub.Domain.ColorAggregate;
using Selratia.ColorHub.Domain.Search;
using Selratia.ColorHub.Domain.ShadeAggregate;
using Selratia.ColorHub.Exceptions;
using Selratia.ColorHub.Infrastructure.Repositories.Interfaces;
using Selratia.ColorHub.Services.Interfaces;
using Microsoft.Extensions.Logging;

namespace Selratia.ColorHub.Facades;

public class ShadeFacade
{
	#region Constructors

	public ShadeFacade(IColorRepository colorRepository, IColorService colorService, ICollectionService collectionService,
		IShadeRepository shadeRepository, IShadeService shadeService, IDispatchShadeService dispatchShadeService,
		IPosSettingsService posSettingsService, ILogger<ShadeFacade> logger)
	{
		this.colorRepository = colorRepository;
		this.colorService = colorService;
		this.collectionService = collectionService;
		this.shadeRepository = shadeRepository;
		this.shadeService = shadeService;
		this.dispatchShadeService = dispatchShadeService;
		this.posSettingsService = posSettingsService;
		this.logger = logger;
	}

	#endregion

	#region Methods

	/// <summary>
	/// Skips the existence lookup that PushShades does, and collection.Id is read later without a
	/// null check, so the caller must supply a stored collection.
	/// </summary>
	public async Task<PosShadeCreationResponseDto> PushShadesToNewCollection(Collection collection, IList<FromColibriColorDto> colors, CancellationToken ct = default)
	{
		 return await PushShadesInternal(colors, collection, ct);
	}
	
	/// <summary>
	/// Pushes a list of shades to the Color Hub for a specific collection. Replaces any existing shades in the collection with the new shades along with any new colors if needed.
	/// </summary>
	/// <param name="selratiaColors"> The colors to push. Id's are optional. Recommend pushing  GroupOid and OwnerOid.</param>
	/// <param name="collectionId">The collection to push the shades into.</param>
	public async Task<PosShadeCreationResponseDto> PushShades(IList<FromColibriColorDto> selratiaColors, Guid collectionId,
		CancellationToken ct = default)
	{
		var collection = await collectionService.GetCollectionById(collectionId);

		// A missing collection stops the push before any color or shade is read or written.
		if (collection == null)
		{
			throw new CollectionDoesNotExistException(collectionId);
		}

		return await PushShadesInternal(selratiaColors, collection, ct);
	}
	
	private async Task<PosShadeCreationResponseDto> PushShadesInternal(IList<FromColibriColorDto> selratiaColors, Collection collection, CancellationToken ct = default)
	{
		// SourceOid values serve both as color ids and as source ids in the two lookups below.
		var colorIds = selratiaColors.Select(c => c.SourceOid).ToList();

		var existingColorsByColorId = await colorRepository.FindByIds(colorIds);
		var existingColorsBySourceOid = await colorRepository.GetEntitiesBySourceId(colorIds);
		// Incoming colors sharing a non-blank Sku are keyed once, by the first of them.
		var existingColorsBySku = selratiaColors
			.Where(c => !string.IsNullOrWhiteSpace(c.Sku))
			.GroupBy(c => c.Sku)
			.ToDictionary(g => g.Key, g => g.First());

		// The filter's only non-empty list holds the distinct non-blank SKUs of the incoming DTOs.
		var existingColorsBySkuFromDifferentOwner = await colorRepository.SearchByFilter(new ColorSearchFilter(
			[], [], existingColorsBySku.Keys.ToList(), []));

		// The set merges ids from all three lookups, so a color matched both by id and by SKU is
		// counted once.
		var colorsToDetach = new HashSet<Guid>();
		colorsToDetach.UnionWith(existingColorsByColorId.Select(i => i.Id));
		colorsToDetach.UnionWith(existingColorsBySourceOid.Select(i => i.Id));
		colorsToDetach.UnionWith(existingColorsBySkuFromDifferentOwner.Select(i => i.Id));

		var dynamicColorCalculationMode = await posSettingsService.GetDefaultIlluminantObserver();
		
		var newColors = new List<Color>();
		foreach (var selratiaColor in selratiaColors)
		{
			var color = ColorMapper.Map(selratiaColor);
			try
			{
				// Any failure is logged here, and the thrown exception carries only the message.
				// No writes have happened yet, because colors are saved after the loop.
				color.RecalculateForIlluminantObserver(dynamicColorCalculationMode);
			}
			catch (Exception e)
			{
				var errorMessage = $"Error recalculating color coordinates for color '{color.Id}'.";
				logger.LogError(e, errorMessage);
				throw new Exception(errorMessage);
			}

			// Shade construction below reads ColorId from the DTO, so this write-back has to come
			// first.
			selratiaColor.ColorId = color.Id;
			newColors.Add(color);
		}

		// Colors are saved before the shades that reference them.
		await colorRepository.BulkSave(newColors);

		var newShades = selratiaColors.Select(color => new Shade(
				color.SourceName, color.ColorId,
				collection.Id, null, color.Description,
				color.Properties.Select(p => new ShadeCustomProperty(p.PropertyTypeId, p.Value)).ToList(),
				color.Sku, color.Tolerances.Select(ShadeToleranceMapper.Map).ToList(),
				color.OffsetL, color.OffsetA, color.OffsetB, color.OffsetGloss))
			.ToList();

		// A shade is replaced if its color was matched above or its name equals any incoming
		// SourceName. For example, a shade "Red" with an unrelated color is still removed when a
		// DTO has SourceName "Red".
		var existingShades = (await shadeRepository.GetAllShadesByCollection(collection.Id))
			.Where(shade => colorsToDetach.Contains(shade.ColorId) ||
			                selratiaColors.Any(c => c.SourceName == shade.Name))
			.ToList();

		var colorsToDelete = existingShades.Select(s => s.ColorId).ToList();

		// Shades are deleted before the color service is asked to remove their colors if
		// unassigned.
		await shadeRepository.BulkDelete(existingShades);
		await colorService.DeleteColorsIfNotAssigned(colorsToDelete);

		// New shades are saved only after the old ones are gone, so a same-named replacement never
		// sits next to its predecessor.
		await shadeRepository.BulkSave(newShades);

		var shadesDtos = await shadeService.ShadesToShadeRgbDto(newShades, null);
		var colorDtos = newColors.Select(ColorMapper.Map).ToArray();

		// This path always returns an empty error list.
		return new PosShadeCreationResponseDto(
			shadeService.ShadesToPosShadeRgbDto(shadesDtos, colorDtos),
			new List<string>());
	}

	public async Task<PosShadeCreationAndForwardResponseDto> PushAndForwardShades(Guid collectionId,
		List<FromColibriColorDto> fromSelratiaColorDtos, CancellationToken ct = default)
	{
		var pushed = await PushShades(fromSelratiaColorDtos, collectionId, ct);
		var addedShades = pushed.AddedShades;
		var forwarded = await dispatchShadeService.DispatchShades(addedShades.ToArray(), ct);
		// SKUs set during dispatch are written back to the stored shades.
		await UpdateForwardedShades(forwarded, ct);

		return new PosShadeCreationAndForwardResponseDto(addedShades, pushed.ErrorMessages, forwarded);
	}

	/// <summary>
	/// Copies each forwarded shade's SKU onto the stored shade with the same id. Ids not found in
	/// the database are ignored, and failures are logged and rethrown with their stack intact.
	/// </summary>
	public async Task UpdateForwardedShades(IReadOnlyCollection<PosShadeDto> forwardedShades,
		CancellationToken ct = default)
	{
		try
		{
			// An empty input returns without calling the repository.
			if (forwardedShades.Count == 0)
			{
				return;
			}

			var ids = forwardedShades.Select(i => i.Id).ToList();
			var shadesInDb = (await shadeRepository.FindByIds(ids)).ToDictionary(i => i.Id, j => j);

			var shadesToUpdate = new List<Shade>();
			foreach (var posShadeDto in forwardedShades)
			{
				// If the database holds "X1" and the forwarded SKU is "X2", the shade is updated.
				// An equal SKU is skipped. BulkUpdate may therefore receive an empty list.
				if (shadesInDb.TryGetValue(posShadeDto.Id, out var shadeDb)
				    && shadeDb.Sku != posShadeDto.Sku)
				{
					shadeDb.Sku = posShadeDto.Sku;
					shadesToUpdate.Add(shadeDb);
				}
			}

			await shadeRepository.BulkUpdate(shadesToUpdate);
		}
		catch (Exception e)
		{
			logger.LogError(e, "Updating forward shades failed");
			throw;
		}
	}

	#endregion

	#region Private Properties / Fields

	private readonly ICollectionService collectionService;
	private readonly IColorRepository colorRepository;
	private readonly IColorService colorService;
	private readonly IDispatchShadeService dispatchShadeService;
	private readonly ILogger<ShadeFacade> logger;
	private readonly IShadeRepository shadeRepository;
	private readonly IShadeService shadeService;
	private readonly IPosSettingsService posSettingsService;

	#endregion
}
