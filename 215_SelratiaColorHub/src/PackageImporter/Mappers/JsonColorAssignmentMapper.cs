/*
 * Converts color assignments from the package JSON model into the domain entity, and from the API
 * DTO into the JSON model. JSON identifies the recipe, color and product by recipe number, color
 * number and product name. Import therefore takes the three resolved ids from the caller, while
 * export writes the numbers and name instead of ids.
 */
using System;
using Selratia.ColorHub.ApiExporter.ApiDtos;
using Selratia.ColorHub.Domain.AssignmentAggregate;
using Selratia.ColorHub.PackageImporter.JsonModels;

namespace Selratia.ColorHub.PackageImporter.Mappers;

public static class JsonColorAssignmentMapper
{
    /// <summary>
    /// The caller must resolve recipeId, colorId and productId before this call; this method does
    /// no lookup of its own.
    /// </summary>
    public static ColorAssignment ToEntity(
        JsonColorAssignment colorAssignment,
        Guid recipeId,
        Guid colorId,
        Guid productId)
    {
        return new ColorAssignment(
            recipeId: recipeId,
            productId: productId,
            targetColorId: colorId,
            metamerism: colorAssignment.Metamerism,
            metamerism2: colorAssignment.Metamerism2,
            deltaE2000: colorAssignment.DeltaE2000,
            deltaE76: colorAssignment.DeltaE76
        );
    }

    public static JsonColorAssignment ToJson(ColorAssignmentApiDto colorAssignmentApiDto)
    {
        return new JsonColorAssignment(
            recipeNumber: colorAssignmentApiDto.RecipeNumber,
            colorNumber: colorAssignmentApiDto.ColorNumber,
            product: colorAssignmentApiDto.ProductName ?? "",
            metamerism: colorAssignmentApiDto.Metamerism,
            metamerism2: colorAssignmentApiDto.Metamerism2,
            deltaE2000: colorAssignmentApiDto.DeltaE2000,
            deltaE76: colorAssignmentApiDto.DeltaE76,
            deltaEcmc: colorAssignmentApiDto.DeltaECMC
        );
    }
}
