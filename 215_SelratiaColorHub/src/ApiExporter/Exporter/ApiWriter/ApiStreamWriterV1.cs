/*
 * Serializes product, collection, single-shade and shade API DTOs to JSON through a Json.NET
 * JsonWriter, writing one token at a time instead of building an object graph in memory. The
 * public entry points pass each nested part to private helpers, and all of them share only the
 * writer and the cancellation token. Every call writes straight into whatever JSON container the
 * writer currently has open. The helpers follow two conventions: some write a bare value (an
 * object or array) and must follow a property name or sit inside an array, while others write
 * their own property name first and must run inside an open object. Key names and property order
 * come only from the order of the calls here.
 */
using Selratia.ColorHub.ApiExporter.ApiDtos;
using Selratia.ColorHub.ApiExporter.Adapters;
using Newtonsoft.Json;

namespace Selratia.ColorHub.ApiExporter.Exporter.ApiWriter;

/// <summary>
/// Holds no fields, so all state lives in the writer passed in. The writer's current container
/// decides whether each call is legal, and Json.NET throws JsonWriterException when a token is
/// written in a position its state does not allow, such as a property name directly inside an
/// array.
/// </summary>
public static class ApiStreamWriterV1
{
    /// <summary>
    /// Writes only the members of a product, not its braces, so the caller must open an object
    /// before this call and close it afterwards. Keys come out in a fixed order: id, sourceId,
    /// name, nameOverride, cans, ingredients.
    /// </summary>
    public static async Task ExportProductAsync(ProductApiDto product, JsonWriter writer, CancellationToken cT)
    {
        await writer.WritePropertyNameAsync("id", cT);
        await writer.WriteValueAsync(product.Id, cT);

        await writer.WritePropertyNameAsync("sourceId", cT);
        await writer.WriteValueAsync(product.SourceId, cT);

        await writer.WritePropertyNameAsync("name", cT);
        await writer.WriteValueAsync(product.Name, cT);

        // Every key is written whether or not its value is set. Json.NET writes a null reference
        // as a JSON null token, so consumers see the key with null rather than a missing key.
        await writer.WritePropertyNameAsync("nameOverride", cT);
        await writer.WriteValueAsync(product.NameOverride, cT);

        await writer.WritePropertyNameAsync("cans", cT);
        await writer.WriteStartArrayAsync(cT);
        // Each can writes its own braces, so the array holds one object per element and an empty
        // list gives "cans": []. A null collection throws from the foreach after the array has
        // already been opened, which leaves the writer mid-array.
        foreach (var d in product.Cans)
            await ExportCanAsync(d, writer, cT);
        await writer.WriteEndArrayAsync(cT);

        await writer.WritePropertyNameAsync("ingredients", cT);
        await writer.WriteStartArrayAsync(cT);
        // Same pattern as cans: each ingredient becomes one self-contained object inside the
        // array.
        foreach (var c in product.Ingredients)
            await ExportIngredientAsync(c, writer, cT);
        await writer.WriteEndArrayAsync(cT);
    }
    
    /// <summary>
    /// Like ExportProductAsync, this writes members only, so the caller supplies the surrounding
    /// object. It mixes both helper styles: the nested shade helper writes its own "shade" key,
    /// while the collection is wrapped in braces here because ExportCollectionAsync writes only
    /// bare members.
    /// </summary>
    public static async Task ExportSingleShadeAsync(SingleShadeAliasApiDto alias, JsonWriter writer, CancellationToken cT)
    {
        await writer.WritePropertyNameAsync("id", cT);
        await writer.WriteValueAsync(alias.Id, cT);

        await writer.WritePropertyNameAsync("name", cT);
        await writer.WriteValueAsync(alias.Name, cT);

        await writer.WritePropertyNameAsync("nameOverride", cT);
        await writer.WriteValueAsync(alias.NameOverride, cT);

        await writer.WritePropertyNameAsync("dealerPackageId", cT);
        await writer.WriteValueAsync(alias.DealerPackageId, cT);

        await writer.WritePropertyNameAsync("shadeId", cT);
        await writer.WriteValueAsync(alias.ShadeId, cT);

        // No property name is written before this call because ExportShadeRgbDto emits the "shade"
        // key and its object itself.
        await ExportShadeRgbDto(alias.ShadeRgbDto, writer, cT);

        await writer.WritePropertyNameAsync("collection", cT);
        // Opening the object here is required, because ExportCollectionAsync assumes an object is
        // already open and writes only its key/value pairs into it.
        await writer.WriteStartObjectAsync(cT);
        await ExportCollectionAsync(alias.Collection, writer, cT);
        await writer.WriteEndObjectAsync(cT);
    }
    
    /// <summary>
    /// Writes the six collection members without braces, so the same method serves both as a
    /// top-level body (the caller opens the object) and as the nested "collection" object opened by
    /// ExportSingleShadeAsync.
    /// </summary>
    public static async Task ExportCollectionAsync(CollectionApiDto collection, JsonWriter writer, CancellationToken cT)
    {
        await writer.WritePropertyNameAsync("id", cT);
        await writer.WriteValueAsync(collection.Id, cT);

        await writer.WritePropertyNameAsync("name", cT);
        await writer.WriteValueAsync(collection.Name, cT);

        await writer.WritePropertyNameAsync("nameOverride", cT);
        await writer.WriteValueAsync(collection.NameOverride, cT);

        await writer.WritePropertyNameAsync("priority", cT);
        await writer.WriteValueAsync(collection.Priority, cT);

        await writer.WritePropertyNameAsync("modificationDate", cT);
        await writer.WriteValueAsync(collection.ModificationDate, cT);

        await writer.WritePropertyNameAsync("creationDate", cT);
        await writer.WriteValueAsync(collection.CreationDate, cT);
    }

    /// <summary>
    /// Writes a complete ingredient object including its braces, so it is valid only inside an
    /// array or right after a property name. Its colour appears as three flat keys r, g and b
    /// rather than as a nested object.
    /// </summary>
    private static async Task ExportIngredientAsync(IngredientApiDto ingredient, JsonWriter writer, CancellationToken cT)
    {
        await writer.WriteStartObjectAsync(cT);

        await writer.WritePropertyNameAsync("id", cT);
        await writer.WriteValueAsync(ingredient.Id, cT);

        await writer.WritePropertyNameAsync("sourceId", cT);
        await writer.WriteValueAsync(ingredient.SourceId, cT);

        await writer.WritePropertyNameAsync("sku", cT);
        await writer.WriteValueAsync(ingredient.Sku, cT);

        await writer.WritePropertyNameAsync("name", cT);
        await writer.WriteValueAsync(ingredient.Name, cT);

        await writer.WritePropertyNameAsync("nameOverride", cT);
        await writer.WriteValueAsync(ingredient.NameOverride, cT);

        await writer.WritePropertyNameAsync("type", cT);
        await writer.WriteValueAsync(ingredient.Type, cT);

        await writer.WritePropertyNameAsync("density", cT);
        await writer.WriteValueAsync(ingredient.Density, cT);

        await writer.WritePropertyNameAsync("r", cT);
        await writer.WriteValueAsync(ingredient.R, cT);

        await writer.WritePropertyNameAsync("g", cT);
        await writer.WriteValueAsync(ingredient.G, cT);

        await writer.WritePropertyNameAsync("b", cT);
        await writer.WriteValueAsync(ingredient.B, cT);

        await writer.WritePropertyNameAsync("creationDate", cT);
        await writer.WriteValueAsync(ingredient.CreationDate, cT);

        await writer.WritePropertyNameAsync("modificationDate", cT);
        await writer.WriteValueAsync(ingredient.ModificationDate, cT);

        await writer.WritePropertyNameAsync("status", cT);
        await writer.WriteValueAsync(ingredient.Status, cT);

        await writer.WritePropertyNameAsync("colorGroupEnum", cT);
        await writer.WriteValueAsync(ingredient.ColorGroupEnum, cT);

        await writer.WriteEndObjectAsync(cT);
    }

    /// <summary>
    /// Writes one complete recipe component object. It is called only from the recipeComponents
    /// array in ExportRecipeAsync, which supplies the array brackets.
    /// </summary>
    private static async Task ExportRecipeComponentAsync(RecipeComponentApiDto recipeComponent, JsonWriter writer, CancellationToken cT)
    {
        await writer.WriteStartObjectAsync(cT);

        await writer.WritePropertyNameAsync("id", cT);
        await writer.WriteValueAsync(recipeComponent.Id, cT);

        await writer.WritePropertyNameAsync("ingredientId", cT);
        await writer.WriteValueAsync(recipeComponent.IngredientId, cT);

        await writer.WritePropertyNameAsync("amount", cT);
        await writer.WriteValueAsync(recipeComponent.Amount, cT);

        await writer.WritePropertyNameAsync("sequence", cT);
        await writer.WriteValueAsync(recipeComponent.Sequence, cT);

        await writer.WritePropertyNameAsync("density", cT);
        await writer.WriteValueAsync(recipeComponent.Density, cT);

        await writer.WriteEndObjectAsync(cT);
    }
    /// <summary>
    /// Writes its own "recipe" key followed by an object, so it must run while an object is open.
    /// ExportShadeAsync calls it directly after the shade id, which places "recipe" second among
    /// the shade's keys.
    /// </summary>
    private static async Task ExportRecipeAsync(RecipeApiDto recipe, JsonWriter writer, CancellationToken cT)
    {
        await writer.WritePropertyNameAsync("recipe", cT);
        await writer.WriteStartObjectAsync(cT);

        await writer.WritePropertyNameAsync("id", cT);
        await writer.WriteValueAsync(recipe.Id, cT);
        
        await writer.WritePropertyNameAsync("selratiaReference", cT);
        await writer.WriteValueAsync(recipe.Id, cT);
        
        await writer.WritePropertyNameAsync("sampleSourceId", cT);
        await writer.WriteValueAsync(recipe.SampleSourceId, cT);
        
        // The JSON key differs from the C# member here ("sourceSequence" is filled from Sequence),
        // so renaming the member does not change the output and consumers depend only on the key
        // string.
        await writer.WritePropertyNameAsync("sourceSequence", cT);
        await writer.WriteValueAsync(recipe.Sequence, cT);

        await writer.WritePropertyNameAsync("name", cT);
        await writer.WriteValueAsync(recipe.Name, cT);

        await writer.WritePropertyNameAsync("r", cT);
        await writer.WriteValueAsync(recipe.R, cT);

        await writer.WritePropertyNameAsync("g", cT);
        await writer.WriteValueAsync(recipe.G, cT);

        await writer.WritePropertyNameAsync("b", cT);
        await writer.WriteValueAsync(recipe.B, cT);

        await writer.WritePropertyNameAsync("deltaE2000", cT);
        await writer.WriteValueAsync(recipe.DeltaE2000, cT);

        await writer.WritePropertyNameAsync("opacity", cT);
        await writer.WriteValueAsync(recipe.Opacity, cT);

        await writer.WritePropertyNameAsync("thickness", cT);
        await writer.WriteValueAsync(recipe.Thickness, cT);

        await writer.WritePropertyNameAsync("contrast", cT);
        await writer.WriteValueAsync(recipe.Contrast, cT);

        await writer.WritePropertyNameAsync("sku", cT);
        await writer.WriteValueAsync(recipe.Sku, cT);

        // The output key is "quality" although the value comes from QualityEnum, another place
        // where the key is decoupled from the member name.
        await writer.WritePropertyNameAsync("quality", cT);
        await writer.WriteValueAsync(recipe.QualityEnum, cT);

        await writer.WritePropertyNameAsync("measurementGeometryEnum", cT);
        await writer.WriteValueAsync(recipe.MeasurementGeometryEnum, cT);

        // Each entry becomes a key of a nested object, written in enumeration order with the key
        // text passed through as given. An empty set still produces "properties": {}.
        await writer.WritePropertyNameAsync("properties", cT);
        await writer.WriteStartObjectAsync(cT);
        foreach (var (key, value) in recipe.Properties)
        {
            await writer.WritePropertyNameAsync(key, cT);
            await writer.WriteValueAsync(value, cT);
        }
        await writer.WriteEndObjectAsync(cT);

        await writer.WritePropertyNameAsync("unitDto", cT);
        await writer.WriteValueAsync(recipe.UnitDto, cT);

        await writer.WritePropertyNameAsync("recipeComponents", cT);
        await writer.WriteStartArrayAsync(cT);
        // One object per component, in the order the list yields them; an empty list gives an
        // empty array.
        foreach (var recipeComponent in recipe.RecipeComponents)
            await ExportRecipeComponentAsync(recipeComponent, writer, cT);
        await writer.WriteEndArrayAsync(cT);

        await writer.WritePropertyNameAsync("modificationDate", cT);
        await writer.WriteValueAsync(recipe.ModificationDate, cT);

        await writer.WritePropertyNameAsync("creationDate", cT);
        await writer.WriteValueAsync(recipe.CreationDate, cT);

        await writer.WritePropertyNameAsync("status", cT);
        await writer.WriteValueAsync(recipe.Status, cT);

        await writer.WritePropertyNameAsync("metamerism1", cT);
        await writer.WriteValueAsync(recipe.Metamerism1, cT);

        await writer.WritePropertyNameAsync("metamerism2", cT);
        await writer.WriteValueAsync(recipe.Metamerism2, cT);

        await writer.WritePropertyNameAsync("deltaE76", cT);
        await writer.WriteValueAsync(recipe.DeltaE76, cT);

        await writer.WritePropertyNameAsync("colorAssignmentId", cT);
        await writer.WriteValueAsync(recipe.ColorAssignmentId, cT);

        await writer.WritePropertyNameAsync("targetColorId", cT);
        await writer.WriteValueAsync(recipe.TargetColorId, cT);
        
        // A null SpectralData is replaced by an empty array, so "spectralData": [] is always
        // present. ExportSpectralData writes only the bare array, which is why the key is written
        // here first. The next helper then adds its own "colorCoordinates" key; RecipeCoordinates
        // has no such null fallback.
        await writer.WritePropertyNameAsync("spectralData", cT);
        await ExportSpectralData(recipe.SpectralData ?? [], writer, cT);
        await ExportColorCoordinateDto(recipe.RecipeCoordinates, writer, cT);
        
        await writer.WriteEndObjectAsync(cT);
    }

    /// <summary>
    /// This private overload is selected when the argument's static type is ShadeAliasApiDto, as in
    /// the shadeAliases loop. It writes a two-key object, for example {"key": ..., "name": ...},
    /// for each alias.
    /// </summary>
    private static async Task ExportShadeAsync(ShadeAliasApiDto shadeAlias, JsonWriter writer, CancellationToken ct)
    {
        await writer.WriteStartObjectAsync(ct);
        
        await writer.WritePropertyNameAsync("key", ct);
        await writer.WriteValueAsync(shadeAlias.Key, ct);
        
        await writer.WritePropertyNameAsync("name", ct);
        await writer.WriteValueAsync(shadeAlias.Name, ct);
        
        await writer.WriteEndObjectAsync(ct);
    }
    
    /// <summary>
    /// Unlike ExportProductAsync, this writes its own braces, so the caller places it inside an
    /// array or after a property name. Output order: id, the nested recipe, scalar fields, then the
    /// shadeAliases, tolerances and customProperties arrays, and finally the nested color object.
    /// </summary>
    public static async Task ExportShadeAsync(ShadeApiDto shade, JsonWriter writer, CancellationToken cT)
    {
        await writer.WriteStartObjectAsync(cT);

        await writer.WritePropertyNameAsync("id", cT);
        await writer.WriteValueAsync(shade.Id, cT);

        // The recipe helper emits the "recipe" key itself, so nothing is written before this call
        // and the recipe lands between id and collectionId.
        await ExportRecipeAsync(shade.Recipe, writer, cT);

        await writer.WritePropertyNameAsync("collectionId", cT);
        await writer.WriteValueAsync(shade.CollectionId, cT);

        await writer.WritePropertyNameAsync("name", cT);
        await writer.WriteValueAsync(shade.Name, cT);

        await writer.WritePropertyNameAsync("sku", cT);
        await writer.WriteValueAsync(shade.Sku, cT);

        await writer.WritePropertyNameAsync("nameOverride", cT);
        await writer.WriteValueAsync(shade.NameOverride, cT);

        await writer.WritePropertyNameAsync("description", cT);
        await writer.WriteValueAsync(shade.Description, cT);

        await writer.WritePropertyNameAsync("r", cT);
        await writer.WriteValueAsync(shade.R, cT);

        await writer.WritePropertyNameAsync("g", cT);
        await writer.WriteValueAsync(shade.G, cT);

        await writer.WritePropertyNameAsync("b", cT);
        await writer.WriteValueAsync(shade.B, cT);

        await writer.WritePropertyNameAsync("cieD6510L", cT);
        await writer.WriteValueAsync(shade.CieD6510L, cT);

        await writer.WritePropertyNameAsync("cieD6510A", cT);
        await writer.WriteValueAsync(shade.CieD6510A, cT);

        await writer.WritePropertyNameAsync("cieD6510B", cT);
        await writer.WriteValueAsync(shade.CieD6510B, cT);

        await writer.WritePropertyNameAsync("hue", cT);
        await writer.WriteValueAsync(shade.Hue, cT);

        await writer.WritePropertyNameAsync("modificationDate", cT);
        await writer.WriteValueAsync(shade.ModificationDate, cT);

        await writer.WritePropertyNameAsync("creationDate", cT);
        await writer.WriteValueAsync(shade.CreationDate, cT);

        await writer.WritePropertyNameAsync("status", cT);
        await writer.WriteValueAsync(shade.Status, cT);

        await writer.WritePropertyNameAsync("offsetL", cT);
        await writer.WriteValueAsync(shade.OffsetL, cT);

        await writer.WritePropertyNameAsync("offsetA", cT);
        await writer.WriteValueAsync(shade.OffsetA, cT);

        await writer.WritePropertyNameAsync("offsetB", cT);
        await writer.WriteValueAsync(shade.OffsetB, cT);

        await writer.WritePropertyNameAsync("offsetGloss", cT);
        await writer.WriteValueAsync(shade.OffsetGloss, cT);

        await writer.WritePropertyNameAsync("shadeAliases", cT);
        await writer.WriteStartArrayAsync(cT);
        // Because alias has the static type ShadeAliasApiDto, overload resolution binds this call
        // to the private alias writer, not back to this method. A shade with two aliases yields
        // "shadeAliases": [{...}, {...}].
        foreach (var alias in shade.ShadeAliases)
            await ExportShadeAsync(alias, writer, cT);
        await writer.WriteEndArrayAsync(cT);
        
        await writer.WritePropertyNameAsync("tolerances", cT);
        await writer.WriteStartArrayAsync(cT);
        // Tolerances and custom properties are already API DTOs on this path, so they go to the
        // writers unchanged. ExportShadeRgbDto maps them first.
        foreach (var tolerance in shade.ShadeTolerances)
            await ExportShadeTolerance(tolerance, writer, cT);
        await writer.WriteEndArrayAsync(cT);
        
        await writer.WritePropertyNameAsync("customProperties", cT);
        await writer.WriteStartArrayAsync(cT);
        foreach (var shadeCustomProperty in shade.ShadeCustomProperties)
            await ExportShadeCustomProperty(shadeCustomProperty, writer, cT);
        await writer.WriteEndArrayAsync(cT);

        // The color helper writes its own "color" key, so it can be appended here as the shade
        // object's last member before the closing brace.
        await ExportColorDto(shade.Color, writer, cT);

        await writer.WriteEndObjectAsync(cT);
    }
    
    /// <summary>
    /// Writes its own "shade" key and object from a DTO in a different namespace. Tolerances,
    /// custom properties and color are passed through mapper classes before writing, so they reuse
    /// the same writers and produce the same JSON shapes as the ShadeApiDto path. This path emits
    /// fewer fields: there is no recipe, nameOverride, creationDate, CIE values, hue or alias list.
    /// </summary>
    private static async Task ExportShadeRgbDto(Selratia.ColorHub.Dtos.ShadeRgbDto shade, JsonWriter writer, CancellationToken cT)
    {
        await writer.WritePropertyNameAsync("shade", cT);
        await writer.WriteStartObjectAsync(cT);

        await writer.WritePropertyNameAsync("id", cT);
        await writer.WriteValueAsync(shade.Id, cT);

        await writer.WritePropertyNameAsync("collectionId", cT);
        await writer.WriteValueAsync(shade.CollectionId, cT);

        await writer.WritePropertyNameAsync("name", cT);
        await writer.WriteValueAsync(shade.Name, cT);

        await writer.WritePropertyNameAsync("sku", cT);
        await writer.WriteValueAsync(shade.Sku, cT);

        await writer.WritePropertyNameAsync("description", cT);
        await writer.WriteValueAsync(shade.Description, cT);

        await writer.WritePropertyNameAsync("r", cT);
        // The r, g and b values come from the nested PreviewRgb, which is dereferenced three times
        // without a null check.
        await writer.WriteValueAsync(shade.PreviewRgb.R, cT);

        await writer.WritePropertyNameAsync("g", cT);
        await writer.WriteValueAsync(shade.PreviewRgb.G, cT);

        await writer.WritePropertyNameAsync("b", cT);
        await writer.WriteValueAsync(shade.PreviewRgb.B, cT);

        await writer.WritePropertyNameAsync("modificationDate", cT);
        await writer.WriteValueAsync(shade.ModificationDate, cT);

        await writer.WritePropertyNameAsync("status", cT);
        await writer.WriteValueAsync(shade.Status, cT);

        await writer.WritePropertyNameAsync("offsetL", cT);
        await writer.WriteValueAsync(shade.OffsetL, cT);

        await writer.WritePropertyNameAsync("offsetA", cT);
        await writer.WriteValueAsync(shade.OffsetA, cT);

        await writer.WritePropertyNameAsync("offsetB", cT);
        await writer.WriteValueAsync(shade.OffsetB, cT);

        await writer.WritePropertyNameAsync("offsetGloss", cT);
        await writer.WriteValueAsync(shade.OffsetGloss, cT);
        
        await writer.WritePropertyNameAsync("tolerances", cT);
        await writer.WriteStartArrayAsync(cT);
        foreach (var toleranceDto in shade.Tolerances)
        {
            // Each tolerance is mapped just before it is written, so a mapping exception stops the
            // output with the tolerances array still open.
            var apiDto = ShadeToleranceApiMapper.Map(toleranceDto);
            await ExportShadeTolerance(apiDto, writer, cT);
        }
        await writer.WriteEndArrayAsync(cT);
        
        await writer.WritePropertyNameAsync("customProperties", cT);
        await writer.WriteStartArrayAsync(cT);
        foreach (var shadeCustomProperty in shade.CustomProperties)
        {
            var apiDto = ShadeCustomPropertyApiMapper.Map(shadeCustomProperty);
            await ExportShadeCustomProperty(apiDto, writer, cT);
        }
        await writer.WriteEndArrayAsync(cT);
        
        // The color is mapped once, and the result is written under the "color" key that
        // ExportColorDto emits.
        var colorApiDto = ColorApiMapper.Map(shade.Color);
        await ExportColorDto(colorApiDto, writer, cT);

        await writer.WriteEndObjectAsync(cT);
    }

    /// <summary>
    /// Writes its own "color" key plus object, so it must run inside an open object. Its
    /// spectralData is an array of arrays: each element is itself a double array. Two readings
    /// {0.1, 0.2} and {0.3, 0.4} give [[0.1,0.2],[0.3,0.4]]. Unlike the recipe path, this
    /// collection has no null fallback.
    /// </summary>
    private static async Task ExportColorDto(ColorApiDto color, JsonWriter writer, CancellationToken ct)
    {
        await writer.WritePropertyNameAsync("color", ct);
        await writer.WriteStartObjectAsync(ct);
        
        await writer.WritePropertyNameAsync("id", ct);
        await writer.WriteValueAsync(color.Id, ct);
        
        await writer.WritePropertyNameAsync("sourceId", ct);
        await writer.WriteValueAsync(color.SourceId, ct);

        await writer.WritePropertyNameAsync("instrumentType", ct);
        await writer.WriteValueAsync(color.InstrumentType, ct);
        
        await writer.WritePropertyNameAsync("aperture", ct);
        await writer.WriteValueAsync(color.Aperture, ct);
        
        await writer.WritePropertyNameAsync("gloss60", ct);
        await writer.WriteValueAsync(color.Gloss60, ct);

        await writer.WritePropertyNameAsync("contrast", ct);
        await writer.WriteValueAsync(color.Contrast, ct);

        await writer.WritePropertyNameAsync("cutoff", ct);
        await writer.WriteValueAsync(color.Cutoff, ct);

        await writer.WritePropertyNameAsync("r", ct);
        await writer.WriteValueAsync(color.R, ct);

        await writer.WritePropertyNameAsync("g", ct);
        await writer.WriteValueAsync(color.G, ct);

        await writer.WritePropertyNameAsync("b", ct);
        await writer.WriteValueAsync(color.B, ct);
        
        await writer.WritePropertyNameAsync("measurementGeometryEnum", ct);
        await writer.WriteValueAsync(color.MeasurementGeometryEnum, ct);
        
        await writer.WritePropertyNameAsync("spectralData", ct);
        await writer.WriteStartArrayAsync(ct);
        foreach (var spectralData in color.SpectralData)
            await ExportSpectralData(spectralData, writer, ct);
        await writer.WriteEndArrayAsync(ct);

        // The color coordinates helper adds its own "colorCoordinates" key, so the coordinates
        // become another member of the color object.
        await ExportColorCoordinateDto(color.Components, writer, ct);
        
        await writer.WriteEndObjectAsync(ct);
    }

    /// <summary>
    /// Writes the "colorCoordinates" key and an array holding one six-key object per component, in
    /// list order. An empty list gives "colorCoordinates": [], and a null list throws after the key
    /// has been written.
    /// </summary>
    private static async Task ExportColorCoordinateDto(IList<ColorCoordinateApiDto> components, JsonWriter writer, CancellationToken ct)
    {
        await writer.WritePropertyNameAsync("colorCoordinates", ct);
        await writer.WriteStartArrayAsync(ct);
        foreach (var component in components)
        {
            await writer.WriteStartObjectAsync(ct);
            
            await writer.WritePropertyNameAsync("ciel", ct);
            await writer.WriteValueAsync(component.Ciel, ct);
            
            await writer.WritePropertyNameAsync("ciea", ct);
            await writer.WriteValueAsync(component.Ciea, ct);
            
            await writer.WritePropertyNameAsync("cieb", ct);
            await writer.WriteValueAsync(component.Cieb, ct);
            
            await writer.WritePropertyNameAsync("c", ct);
            await writer.WriteValueAsync(component.C, ct);
            
            await writer.WritePropertyNameAsync("h", ct);
            await writer.WriteValueAsync(component.H, ct);
            
            await writer.WritePropertyNameAsync("illuminantObserver", ct);
            await writer.WriteValueAsync(component.IlluminantObserver, ct);
            
            await writer.WriteEndObjectAsync(ct);
        }
        await writer.WriteEndArrayAsync(ct);
    }

    /// <summary>
    /// Writes a bare JSON array with no key, so the caller must have just written a property name
    /// or be inside an array. For example, {0.12, 0.34} becomes [0.12,0.34], and an empty array
    /// becomes [].
    /// </summary>
    private static async Task ExportSpectralData(double[] spectralData, JsonWriter writer, CancellationToken ct)
    {
        await writer.WriteStartArrayAsync(ct);
        foreach (var spectralDataContent in spectralData)
        {
            await writer.WriteValueAsync(spectralDataContent, ct);
        }
        await writer.WriteEndArrayAsync(ct);
    }

    /// <summary>
    /// Writes one tolerance object holding its four bound values, a nested toleranceType object and
    /// a nested illuminant observer object. The keys for the two nested objects are written here
    /// because their helpers write only the bare object.
    /// </summary>
    private static async Task ExportShadeTolerance(ShadeToleranceApiDto tolerance, JsonWriter writer, CancellationToken ct)
    {
        await writer.WriteStartObjectAsync(ct);

        await writer.WritePropertyNameAsync("id", ct);
        await writer.WriteValueAsync(tolerance.Id, ct);

        await writer.WritePropertyNameAsync("lowerOuterTolerance", ct);
        await writer.WriteValueAsync(tolerance.LowerOuterTolerance, ct);

        await writer.WritePropertyNameAsync("lowerInnerTolerance", ct);
        await writer.WriteValueAsync(tolerance.LowerInnerTolerance, ct);

        await writer.WritePropertyNameAsync("upperInnerTolerance", ct);
        await writer.WriteValueAsync(tolerance.UpperInnerTolerance, ct);
        
        await writer.WritePropertyNameAsync("upperOuterTolerance", ct);
        await writer.WriteValueAsync(tolerance.UpperOuterTolerance, ct);
        
        await writer.WritePropertyNameAsync("toleranceType", ct);
        // The whole tolerance is passed here because the type's id and name are flat members of
        // the tolerance DTO. The helper reshapes them into a nested {"id", "name"} object.
        await ExportShadeToleranceType(tolerance, writer, ct);
        
        await writer.WritePropertyNameAsync("toleranceIlluminantObserver", ct);
        // IlluminantObserverDto is dereferenced by the helper without a null check.
        await ExportShadeToleranceIlluminantObserverDto(tolerance.IlluminantObserverDto, writer, ct);

        await writer.WriteEndObjectAsync(ct);
    }
    
    /// <summary>
    /// Writes one {"propertyTypeId", "value"} object per custom property; the braces make it valid
    /// inside the customProperties array.
    /// </summary>
    private static async Task ExportShadeCustomProperty(ShadeCustomPropertyApiDto property, JsonWriter writer, CancellationToken ct)
    {
        await writer.WriteStartObjectAsync(ct);

        await writer.WritePropertyNameAsync("propertyTypeId", ct);
        await writer.WriteValueAsync(property.PropertyTypeId, ct);

        await writer.WritePropertyNameAsync("value", ct);
        await writer.WriteValueAsync(property.Value, ct);

        await writer.WriteEndObjectAsync(ct);
    }

    /// <summary>
    /// Builds a nested object from two flat tolerance members. ToleranceTypeId becomes "id" and
    /// ToleranceTypeName becomes "name".
    /// </summary>
    private static async Task ExportShadeToleranceType(ShadeToleranceApiDto shadeToleranceType, JsonWriter writer, CancellationToken ct)
    {
        await writer.WriteStartObjectAsync(ct);

        await writer.WritePropertyNameAsync("id", ct);
        await writer.WriteValueAsync(shadeToleranceType.ToleranceTypeId, ct);

        await writer.WritePropertyNameAsync("name", ct);
        await writer.WriteValueAsync(shadeToleranceType.ToleranceTypeName, ct);

        await writer.WriteEndObjectAsync(ct);
    }

    /// <summary>
    /// Writes the observer as a two-key object, displayName and illuminantObserverDtoEnum, with
    /// braces, so it must follow the property name written by ExportShadeTolerance.
    /// </summary>
    private static async Task ExportShadeToleranceIlluminantObserverDto(IlluminantObserverApiDto illuminantObserver, JsonWriter writer, CancellationToken ct)
    {
        await writer.WriteStartObjectAsync(ct);

        await writer.WritePropertyNameAsync("displayName", ct);
        await writer.WriteValueAsync(illuminantObserver.DisplayName, ct);

        await writer.WritePropertyNameAsync("illuminantObserverDtoEnum", ct);
        await writer.WriteValueAsync(illuminantObserver.IlluminantObserverDtoEnum, ct);

        await writer.WriteEndObjectAsync(ct);
    }
    
    /// <summary>
    /// Writes a complete can object. Several keys differ from the members they read:
    /// "prefilledAmount" comes from PreFilledAmount and "unitEnum" comes from UnitDto. Consumers
    /// depend on these key strings, not on the C# names.
    /// </summary>
    private static async Task ExportCanAsync(CanApiDto can, JsonWriter writer, CancellationToken cT)
    {
        await writer.WriteStartObjectAsync(cT);

        await writer.WritePropertyNameAsync("id", cT);
        await writer.WriteValueAsync(can.Id, cT);

        await writer.WritePropertyNameAsync("sourceId", cT);
        await writer.WriteValueAsync(can.SourceId, cT);

        await writer.WritePropertyNameAsync("name", cT);
        await writer.WriteValueAsync(can.Name, cT);

        await writer.WritePropertyNameAsync("nameOverride", cT);
        await writer.WriteValueAsync(can.NameOverride, cT);

        await writer.WritePropertyNameAsync("nominalAmount", cT);
        await writer.WriteValueAsync(can.NominalAmount, cT);

        await writer.WritePropertyNameAsync("prefilledAmount", cT);
        await writer.WriteValueAsync(can.PreFilledAmount, cT);

        await writer.WritePropertyNameAsync("maxAmount", cT);
        await writer.WriteValueAsync(can.MaxAmount, cT);

        await writer.WritePropertyNameAsync("minAmount", cT);
        await writer.WriteValueAsync(can.MinAmount, cT);

        await writer.WritePropertyNameAsync("unitEnum", cT);
        await writer.WriteValueAsync(can.UnitDto, cT);

        await writer.WritePropertyNameAsync("components", cT);
        await writer.WriteStartArrayAsync(cT);
        // Each component writes its own braces; an empty list gives "components": [].
        foreach (var canComponent in can.Components)
            await ExportCanComponentAsync(canComponent, writer, cT);
        await writer.WriteEndArrayAsync(cT);

        await writer.WriteEndObjectAsync(cT);
    }

    /// <summary>
    /// Writes one can component object with four keys. percentageOfPrefilled is written exactly as
    /// stored, with no scaling or rounding here.
    /// </summary>
    private static async Task ExportCanComponentAsync(CanComponentApiDto canComponent, JsonWriter writer, CancellationToken cT)
    {
        await writer.WriteStartObjectAsync(cT);

        await writer.WritePropertyNameAsync("id", cT);
        await writer.WriteValueAsync(canComponent.Id, cT);

        await writer.WritePropertyNameAsync("binderId", cT);
        await writer.WriteValueAsync(canComponent.BinderId, cT);

        await writer.WritePropertyNameAsync("ingredientId", cT);
        await writer.WriteValueAsync(canComponent.IngredientId, cT);

        await writer.WritePropertyNameAsync("percentageOfPrefilled", cT);
        await writer.WriteValueAsync(canComponent.PercentageOfPrefilled, cT);

        await writer.WriteEndObjectAsync(cT);
    }
}
