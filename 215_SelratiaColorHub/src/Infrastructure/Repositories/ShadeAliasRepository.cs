/*
 * Reads shade aliases from the database and combines them with shades, colors, collection aliases,
 * property types and color assignments through LINQ joins that run as database queries. The two
 * collection-alias list methods share one private query. That query first loads the joined rows,
 * then fetches color coordinates in a second query and attaches them to each color in memory. The
 * other methods filter the shade alias set directly or join it against color assignments.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Selratia.ColorHub.Domain.ColorAggregate;
using Selratia.ColorHub.Domain.PackageAggregate;
using Selratia.ColorHub.Domain.ShadeAggregate;
using Selratia.ColorHub.Infrastructure.DbContext;
using Selratia.ColorHub.Infrastructure.Repositories.Interfaces;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;

namespace Selratia.ColorHub.Infrastructure.Repositories;

public class ShadeAliasRepository : BaseRepository<ShadeAlias>, IShadeAliasRepository
{
    #region Constructor

    /// <summary>
    /// The base gets a delegate rather than a set, so the ShadeAliases set is resolved from the
    /// provider when the delegate runs, not at construction.
    /// </summary>
    public ShadeAliasRepository(IDbContextProvider<PosDbContext> contextProvider, ILogger<ShadeAliasRepository> logger)
        : base(contextProvider, () => contextProvider.GetDbContext().ShadeAliases, logger)
    {
    }

    #endregion

    #region Methods

    /// <summary>
    /// Returns the same rows as ShadesAndAliasesPerCollectionAliasesIds, each turned into a
    /// ShadeColor from its shade and its color, which already carries its coordinates.
    /// </summary>
    public async Task<IList<ShadeColor>> ShadeColorsAndAliasesPerCollectionAliasesIds(IList<Guid> collectionAliasId)
    {
        var data = await ShadeAliasDataPerCollection(collectionAliasId);

        return data.Select(d => d.Shade.ToShadeWithFullColorInformation(d.Color)).ToList();
    }

    public async Task<IList<ShadeAliasData>> ShadesAndAliasesPerCollectionAliasesIds(IList<Guid> collectionAliasId)
    {
        return await ShadeAliasDataPerCollection(collectionAliasId);
    }

    public async Task<IList<ShadeAliasWithShade>> AssignedShadeAliasWithShades(IList<Guid> collectionAliasIds)
    {
        // Every join is an inner join, so an alias is dropped if it has no color assignment
        // targeting its color, no shade in its collection alias's collection with that color, or
        // no property type. An alias whose color is targeted by two assignments appears twice.
        // Shades with a null CollectionId cannot match through CollectionId.Value.
        return await ContextProvider.GetDbContext().ShadeAliases
            .Join(ContextProvider.GetDbContext().ColorAssignments, shadeAlias => shadeAlias.ColorId, colorAssignment => colorAssignment.TargetColorId, (shadeAlias, colorAssignment) => shadeAlias)
            .Join(ContextProvider.GetDbContext().CollectionAliases.Where(alias => collectionAliasIds.Contains(alias.Id)), shadeAlias => shadeAlias.CollectionAliasId, collectionAlias => collectionAlias.Id, (shadeAlias, collectionAlias) => new { ShadeAlias = shadeAlias, CollectionAlias = collectionAlias })
            .Join(ContextProvider.GetDbContext().Shades, firstJoin => new { CollectionId = firstJoin.CollectionAlias.CollectionId, ColorId = firstJoin.ShadeAlias.ColorId }, shade => new { CollectionId = shade.CollectionId.Value, ColorId = shade.ColorId }, (firstJoin, shade) => new { ShadeAlias = firstJoin.ShadeAlias, Shade = shade })
            .Join(ContextProvider.GetDbContext().ShadePropertyTypes, secondJoin => secondJoin.ShadeAlias.ShadePropertyTypeId, shadePropertyType => shadePropertyType.Id, (secondJoin, shadePropertyType) => new ShadeAliasWithShade(secondJoin.ShadeAlias, secondJoin.Shade, shadePropertyType))
            .ToListAsync();
    }

    public async Task<IList<ShadeAlias>> ByCollectionAliasId(Guid collectionAliasId)
    {
        // Returns an empty list when no alias belongs to the given collection alias.
        return await Dbset().Where(alias => alias.CollectionAliasId == collectionAliasId).ToListAsync();
    }

    public async Task<IList<ShadeAlias>> ByCollectionAliasIds(IList<Guid> collectionAliasId)
    {
        // An empty id list matches nothing and yields an empty list.
        return await Dbset().Where(alias => collectionAliasId.Contains(alias.CollectionAliasId)).ToListAsync();
    }

    #endregion

    #region Private Methods

    /// <summary>
    /// Returns the joined alias, shade, color and property type rows for the given collection
    /// aliases, with each color's Coordinates filled from a separate query.
    /// </summary>
    private async Task<List<ShadeAliasData>> ShadeAliasDataPerCollection(IList<Guid> collectionAliasId)
    {
        var dbContext = ContextProvider.GetDbContext();

        var alias = dbContext.ShadeAliases;
        var shade = dbContext.Shades;
        var color = dbContext.Colors;
        var collectionAlias = dbContext.CollectionAliases;
        var coordinate = dbContext.ColorCoordinates;
        var propertyType = dbContext.ShadePropertyTypes;

        // Aliases and shades are joined on color only; the Where then keeps a row only when the
        // shade's collection belongs to the alias's own collection alias. For example, alias A has
        // CollectionAliasId X, and X maps to collection C. A shade of A's color in C passes. A
        // shade of that color in collection D joins only to D's aliases, none of which has Id X,
        // so it is dropped.
        var data = await alias.Join(shade, alias => alias.ColorId, shade => shade.ColorId, (alias, shade) => new
                {
                    Alias = alias,
                    Shade = shade
                })
            .Join(color, firstJoin => firstJoin.Alias.ColorId, color => color.Id, (firstJoin, color) => new
            {
                firstJoin.Alias,
                firstJoin.Shade,
                Color = color
            })
            .Join(collectionAlias, secondJoin => secondJoin.Shade.CollectionId, alias => alias.CollectionId, (secondJoin, alias) =>
                new
                {
                    secondJoin.Alias,
                    secondJoin.Shade,
                    secondJoin.Color,
                    CollectionAlias = alias
                })
            .Join(propertyType, thirdJoin => thirdJoin.Alias.ShadePropertyTypeId, shadePropertyType => shadePropertyType.Id,
                (thirdJoin, shadePropertyType) => new
                {
                    thirdJoin.Alias,
                    thirdJoin.Shade,
                    thirdJoin.Color,
                    thirdJoin.CollectionAlias,
                    ShadePropertyType = shadePropertyType
                })
            .Where(join => collectionAliasId.Contains(join.Alias.CollectionAliasId) &&
                           join.Alias.CollectionAliasId == join.CollectionAlias.Id)
            .Select(joined => new ShadeAliasData(joined.Alias, joined.Shade, joined.Color, joined.ShadePropertyType))
            .ToListAsync();

        // This is evaluated over the already loaded list and may repeat an id when several rows
        // share a color.
        var colorIds = data.Select(d => d.Color.Id);

        // A second round trip loads every coordinate of the returned colors and groups them by
        // color id. Include keeps Color populated, so c.Color.Id can be read after loading.
        var components = (await coordinate.Where(colorCoordinate => colorCoordinate.Color != null && colorIds.Contains(colorCoordinate.Color.Id))
            .Include(colorCoordinate => colorCoordinate.Color)
            .ToListAsync())
            .GroupBy(c => c.Color.Id)
            .ToDictionary(c => c.Key, c => c.ToList());

        // The rows are updated in place and returned as a new list.
        return data.Select(d =>
        {
            // This lookup has no fallback, so each returned color must have at least one
            // coordinate row. Rows that share a color id all get that color's same coordinate
            // list.
            d.Color.Coordinates = components[d.Color.Id];

            return d;
        }).ToList();
    }

    #endregion
}
