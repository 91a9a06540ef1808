/*
 * Loads colorant sets visible to the current user's groups and turns them into search result DTOs.
 * Both public methods follow the same order: create a fresh search context, start from the
 * colorant set table, narrow it by the caller's group claims, add ingredient includes (with
 * spectrum conditions when asked), run the query, then map each row. Map builds the set-level
 * result and calls MapIngredientToDto once per ingredient. No state is kept between calls, and the
 * work runs synchronously before being wrapped in a completed task.
 */
using Selratia.Auth.Abstractions.ExternalApiV1.Interfaces;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Library.Backend.Abstractions.Dto;
using Selratia.Library.Backend.Abstractions.Enums;
using Selratia.Library.Backend.Adapters.Contexts;
using Selratia.Library.Backend.Adapters.Entities.Mappings;
using Selratia.Library.Backend.Adapters.Entities.Results;
using Selratia.Library.Backend.Adapters.Repositories;
using Selratia.Library.Backend.Infrastructure.Persister.Models;
using Selratia.Library.Backend.Infrastructure.Persister.Queries;
using Selratia.Specify.Domain.Models.ColorantSetAggregate;
using Selratia.Specify.Domain.Models.SampleAggregate;
using System.Security.Claims;

namespace Selratia.Library.Backend.Infrastructure.Persister.Repositories;

public class ColorantSetSearchRepository(
    IDbSearchContextProvider dbSearchContextProvider,
    IColibriPrincipalProvider claimsPrincipalProvider) : IColorantSetSearchRepository
{
    /// <summary>
    /// The database query runs at ToList, but the Select after it stays lazy, so mapping happens
    /// only when the caller enumerates the result.
    /// </summary>
    public Task<IEnumerable<ColorantSetSearchResult>> GetAllAsync(bool includeSpectra)
    {
        var context = dbSearchContextProvider.CreateDbSearchContext();

        IQueryable<ColorantSet> query = context.ColorantSet;

        // A null or non-ClaimsPrincipal principal stops the method with a plain Exception before
        // any query is built.
        var claimsPrincipal = claimsPrincipalProvider.GetClaimsPrincipal() as ClaimsPrincipal ?? throw new Exception("No claims principal");

        // The filter replaces the query through ref, so later includes apply to the narrowed
        // query; repeated group claims collapse in the HashSet.
        ColorantSetQueries.SearchByGroupAccess(context, ref query, claimsPrincipal.UserGroupsFromClaims().ToHashSet());

        // The same flag is later passed to Map, so set-level spectrum conditions are collected
        // only when they were asked for.
        if (includeSpectra)
        {
            ColorantSetQueries.IncludeIngredientsWithSpectrumConditions(ref query);
        }
        else
        {
            ColorantSetQueries.IncludeIngredients(ref query);
        }

        return Task.FromResult(query.ToList().Select(cs => Map(cs, includeSpectra)));
    }

    private static ColorantSetSearchResult Map(ColorantSet colorantSet, bool includeSpectrumConditions)
    {
        // Links whose Ingredient is null are dropped here, so they show up neither in the
        // ingredient list nor in the spectrum conditions.
        var ingredients = colorantSet.ColorantSetIngredients.Where(csi => csi.Ingredient != null).ToList();

        var spectrumConditions = new List<SpectrumConditionsDto>();

        if (includeSpectrumConditions)
        {
            // Flattens optical data across all ingredients, drops null conditions and keeps the
            // first per SpectrumConditionsOid; two ingredients sharing condition A plus one with B
            // give [A, B]. When the flag is false the list stays empty, never null.
            spectrumConditions = ingredients.Select(i => i.Ingredient).SelectMany(i => i.OpticalData)
                .Select(o => o.SpectrumConditions).Where(sc => sc != null)
                .DistinctBy(sc => sc.SpectrumConditionsOid)
                .Select(SpectrumMap.ToSpectrumConditionsDto)
                .ToList();
        }

        // The Recommended flag from the link row travels with its ingredient and becomes
        // IsDefault.
        var ingredientDtos = ingredients
                .Select(csi => new { csi.Ingredient, csi.Recommended })
                .Select(i => MapIngredientToDto(i.Ingredient, i.Recommended))
                .ToList();

        // Thickness values are converted from millimetres into the default unit only when both the
        // value and the unit are present; otherwise the raw value is passed through. A missing
        // unit makes ThicknessUnit an empty string, because ToString on an empty nullable returns
        // "". Viscosity fields are filled only when HasViscosity is exactly true, and Industry and
        // SubIndustry fall back to "".
        return new ColorantSetSearchResult
        {
            Oid = colorantSet.Oid,
            Name = colorantSet.Name,
            CreationDate = colorantSet.CreationDate,
            ModificationDate = colorantSet.ModificationDate,
            ThicknessUnit = ((THICKNESS_UNIT?)colorantSet.DefaultThicknessUnit).ToString(),
            ViscosityUnit = colorantSet.HasViscosity == true ? ((VISCOSITY_UNIT?)colorantSet.DefaultViscosityUnit).ToString() : null,
            DefaultThicknessConverted = colorantSet.DefaultThickness is not null &&
                                        colorantSet.DefaultThicknessUnit is not null
                ? ThicknessUnit.ThicknessFromMillimeter(colorantSet.DefaultThickness.Value, (THICKNESS_UNIT)colorantSet.DefaultThicknessUnit.Value)
                : colorantSet.DefaultThickness,
            MinThicknessConverted = colorantSet.MinThickness is not null && colorantSet.DefaultThicknessUnit is not null
                ? ThicknessUnit.ThicknessFromMillimeter(colorantSet.MinThickness.Value, (THICKNESS_UNIT)colorantSet.DefaultThicknessUnit.Value)
                : colorantSet.MinThickness,
            MaxThicknessConverted = colorantSet.MaxThickness is not null && colorantSet.DefaultThicknessUnit is not null
                ? ThicknessUnit.ThicknessFromMillimeter(colorantSet.MaxThickness.Value, (THICKNESS_UNIT)colorantSet.DefaultThicknessUnit.Value)
                : colorantSet.MaxThickness,
            ThicknessStepConverted = colorantSet.ThicknessStep is not null && colorantSet.DefaultThicknessUnit is not null
                ? ThicknessUnit.ThicknessFromMillimeter(colorantSet.ThicknessStep.Value, (THICKNESS_UNIT)colorantSet.DefaultThicknessUnit.Value)
                : colorantSet.ThicknessStep,
            DefaultViscosity = colorantSet.HasViscosity == true ? colorantSet.DefaultViscosity : null,
            Ingredients = ingredientDtos,
            Industry = colorantSet.IndustryOid.HasValue
                ? Industry.FromGuid(colorantSet.IndustryOid.Value).Name
                : "",
            SubIndustry = colorantSet.SubIndustryOid.HasValue
                ? SubIndustry.FromGuid(colorantSet.SubIndustryOid.Value).Name
                : "",
            SolventName = colorantSet.HasViscosity == true ? colorantSet.SolventName : null,
            SpectrumConditions = spectrumConditions
        };
    }

    /// <summary>
    /// Spectrum conditions here are gathered for the ingredient whatever flag the caller passed,
    /// with the same null filtering and deduplication by SpectrumConditionsOid.
    /// </summary>
    private static ColorantSetIngredientDto MapIngredientToDto(Ingredient ingredient, bool? recommended)
    {
        var spectrumConditions = ingredient.OpticalData
            .Select(o => o.SpectrumConditions).Where(sc => sc != null)
            .DistinctBy(sc => sc.SpectrumConditionsOid)
            .Select(SpectrumMap.ToSpectrumConditionsDto)
            .ToList();

        // Type is null when IngredientType is null; IsWhite and IsBlack both require a Base
        // ingredient plus the matching colour group.
        return new ColorantSetIngredientDto
        {
            Oid = ingredient.Oid,
            Name = ingredient.Name,
            Type = ((IngredientType?)ingredient.IngredientType)?.ToString(),
            ColorPreview = ingredient.DisplayColorOverWhiteBlack,
            DisplayName = ingredient.TradeName,
            ProductCode = ingredient.ProductCode,
            MinConc = ingredient.MinConc,
            MaxConc = ingredient.MaxConc,
            IsDefault = recommended,
            IsApproved = ingredient.Approved,
            IsWhite = ingredient.IngredientType == (int)IngredientType.Base && ingredient.ColorGroup == (int)ColorGroup.White,
            IsBlack = ingredient.IngredientType == (int)IngredientType.Base && ingredient.ColorGroup == (int)ColorGroup.Black,
            SpectrumConditions = spectrumConditions
        };
    }

    /// <summary>
    /// Runs the same pipeline as GetAllAsync after first filtering by oid.
    /// </summary>
    public Task<ColorantSetSearchResult?> GetDetailsAsync(Guid oid, bool includeSpectra)
    {
        var context = dbSearchContextProvider.CreateDbSearchContext();

        var query = context.ColorantSet.Where(i => i.Oid == oid);

        var claimsPrincipal = claimsPrincipalProvider.GetClaimsPrincipal() as ClaimsPrincipal ?? throw new Exception("No claims principal");

        ColorantSetQueries.SearchByGroupAccess(context, ref query, claimsPrincipal.UserGroupsFromClaims().ToHashSet());

        if (includeSpectra)
        {
            ColorantSetQueries.IncludeIngredientsWithSpectrumConditions(ref query);
        }
        else
        {
            ColorantSetQueries.IncludeIngredients(ref query);
        }

        var result = query.ToList();

        // An empty result covers both an unknown oid and a set hidden by the group filter; neither
        // case can be told apart from the other.
        if (result.Count == 0)
        {
            return Task.FromResult<ColorantSetSearchResult?>(null);
        }

        // Only the first row is mapped.
        return Task.FromResult<ColorantSetSearchResult?>(Map(result.First(),includeSpectra));
    }
}
