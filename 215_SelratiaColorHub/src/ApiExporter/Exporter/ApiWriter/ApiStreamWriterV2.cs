/*
 * Writes catalog models into a caller-supplied Newtonsoft JsonWriter, one JSON object per model.
 * Most public methods place a WriteObjectPropertiesAsync call between WriteStartObjectAsync and
 * WriteEndObjectAsync, so each model's properties land inside a fresh object. The caller owns the
 * writer and any enclosing array or property name. The writer passed in is the only state the
 * calls share.
 */
using Selratia.ColorHub.PackageImporter.JsonModels;
using Selratia.ColorHub.Utils;
using Newtonsoft.Json;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.ColorHub.ApiExporter.Exporter.ApiWriter;

public static class ApiStreamWriterV2
{
    public static async Task WriteProductData(JsonProduct jsonProduct, JsonWriter writer,
        CancellationToken ct)
    {
        // The same token goes to every writer call, so cancelling partway can leave an object
        // started but not closed in the output.
        await writer.WriteStartObjectAsync(ct);
        await writer.WriteObjectPropertiesAsync(jsonProduct, ct);
        await writer.WriteEndObjectAsync(ct);
    }
    
    /// <summary>
    /// Emits the ids as a single JSON array in list order; an empty list yields an empty array.
    /// </summary>
    private static async Task WriteCanIdsForProduct(IList<Guid> canIds, JsonWriter writer, CancellationToken ct)
    {
        await writer.WriteStartArrayAsync(ct);
        foreach (var canId in canIds)
        {
            await writer.WriteValueAsync(canId, ct);

        }
        await writer.WriteEndArrayAsync(ct);
    }

    public static async Task WriteIngredientData(IEnumerable<JsonIngredient> ingredients,
        JsonWriter writer,
        CancellationToken ct)
    {
        // Each ingredient becomes its own object with no enclosing array, so the caller must
        // already have opened an array. An empty sequence writes nothing.
        foreach (var ingredient in ingredients)
        {
            await writer.WriteStartObjectAsync(ct);
            await writer.WriteObjectPropertiesAsync(ingredient, ct);
            await writer.WriteEndObjectAsync(ct);
        }
    }

    public static async Task WriteCollectionData(JsonCollection collection, 
        IList<string> shadeSkus,
        JsonWriter writer, 
        CancellationToken ct)
    {
        await writer.WriteStartObjectAsync(ct);
        // Overwrites the passed collection's ShadeSkus with a new list copied from shadeSkus
        // before serializing, so the caller's object keeps these SKUs after the call.
        collection.ShadeSkus = shadeSkus.ToList();
        await writer.WriteObjectPropertiesAsync(collection, ct);
        await writer.WriteEndObjectAsync(ct);
    }

    public static async Task WriteShadeData(JsonShade shade,
        JsonWriter writer, 
        CancellationToken ct)
    {
        await writer.WriteStartObjectAsync(ct);
        await writer.WriteObjectPropertiesAsync(shade, ct);
        await writer.WriteEndObjectAsync(ct);
    }

    public static async Task WriteColorData(JsonColor color, JsonWriter writer, CancellationToken ct)
    {
        await writer.WriteStartObjectAsync(ct);
        await writer.WriteObjectPropertiesAsync(color, ct);
        await writer.WriteEndObjectAsync(ct);
    }

    public static async Task WriteColorAssignmentData(JsonColorAssignment colorAssignment,
        JsonWriter writer,
        CancellationToken ct)
    {
        await writer.WriteStartObjectAsync(ct);
        await writer.WriteObjectPropertiesAsync(colorAssignment, ct);
        await writer.WriteEndObjectAsync(ct);
    }

    public static async Task WriteRecipeData(JsonRecipe recipe, JsonWriter writer, CancellationToken ct)
    {
        await writer.WriteStartObjectAsync(ct);
        await writer.WriteObjectPropertiesAsync(recipe, ct);
        await writer.WriteEndObjectAsync(ct);
    }
    
}
