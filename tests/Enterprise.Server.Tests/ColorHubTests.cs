/*
 * The tests share a few builders. PushedColor gives the same colour DTO every time except for its
 * name, SKU and a new source id. Recipe builds a PoolRecipe from the given components with fixed
 * properties and new ids. ContextProvider hands one PosDbContext to ColorRepository, so the
 * repository test controls each context's lifetime with using blocks. Every repository test uses
 * its own InMemory database.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging.Abstractions;
using Selratia.ColorHub.Abstractions.Dtos.FromColibriDtos;
using Selratia.ColorHub.Abstractions.Enums;
using Selratia.ColorHub.Adapters;
using Selratia.ColorHub.Domain.CanAggregate;
using Selratia.ColorHub.Domain.ColorAggregate;
using Selratia.ColorHub.Domain.IngredientAggregate;
using Selratia.ColorHub.Domain.RecipeAggregate;
using Selratia.ColorHub.Exceptions;
using Selratia.ColorHub.Infrastructure.DbContext;
using Selratia.ColorHub.Infrastructure.Repositories;
using Selratia.ColorHub.Services;
using Xunit;

namespace Enterprise.Server.Tests;

/// <summary>
/// The ColorHub's rules that its controllers (REST and external API) rely on and that need no database: the
/// checks of the colours a shade push carries and the mapping of colours and recipes to and from
/// their DTOs; and its colour repository through PosDbContext on EF Core's InMemory provider.
/// </summary>
public class ColorHubTests
{
    /// <summary>
    /// xUnit makes a new class instance for each test, so each test gets its own validator.
    /// </summary>
    private readonly SelratiaColorValidatorService validator = new();

    [Fact]
    public void ShadePushWithARepeatedShadeNameIsRefusedNamingTheRepeat()
    {
        // Distinct names must pass without throwing.
        validator.EnsureUniqueNames(new[] { PushedColor("Red", "S1"), PushedColor("Blue", "S2") });

        var refused = Assert.Throws<DuplicateShadeNamesInCollection>(() =>
            validator.EnsureUniqueNames(new[] { PushedColor("Red", "S1"), PushedColor("Blue", "S2"), PushedColor("Red", "S3") }));

        // "Red" appears twice but is reported once, each repeated name followed by a newline.
        Assert.Equal("Red\n", refused.Message);
    }

    [Fact]
    public void ShadePushMayRepeatBlankSkusButNotAFilledOne()
    {
        // Empty and whitespace SKUs are not counted as repeats, even when two are identical.
        validator.EnsureUniqueSkus(new[] { PushedColor("A", ""), PushedColor("B", " "), PushedColor("C", "") });

        var refused = Assert.Throws<DuplicateShadeSkuException>(() =>
            validator.EnsureUniqueSkus(new[] { PushedColor("A", "S1"), PushedColor("B", ""), PushedColor("C", "S1") }));

        // The repeated filled SKU is named followed by a semicolon.
        Assert.Contains("S1;", refused.Message);
    }

    [Fact]
    public void PushedColorMapsToADomainColorWithItsCoordinatesBoundToIt()
    {
        var dto = PushedColor("Red", "S1");

        var color = ColorMapper.Map(dto);

        Assert.Equal(dto.SourceOid, color.SourceId);
        Assert.Equal(new Rgb(200, 10, 20), color.PreviewRgb);
        Assert.Equal(MeasurementGeometryEnum.D8Sci, color.MeasGeometryType);
        Assert.Equal(Cutoff.M2, color.Cutoff);
        Assert.Equal(HubBandpassCorrectedState.Corrected, color.BandpassCorrected);
        var coordinate = Assert.Single(color.Coordinates);
        Assert.Equal(IlluminantObserverEnum.D65Ten, coordinate.IlluminantObserver);
        // The DTO's first three coordinate values map to Ciel, Ciea and Cieb: 41.5, 60.25 and 30.
        Assert.Equal((41.5, 60.25, 30.0), (coordinate.Ciel, coordinate.Ciea, coordinate.Cieb));
        Assert.Same(color, coordinate.Color);
        // The coordinate points back to the same colour instance, and a lookup by illuminant
        // returns the same coordinate object.
        Assert.Same(coordinate, color.GetColorCoordinateForIlluminantObserver(IlluminantObserverEnum.D65Ten));
    }

    [Fact]
    public void RecipeDtoListsComponentsBySequenceWithTheirIngredientsSkuNameAndColour()
    {
        var white = new Ingredient(Guid.NewGuid(), "White", "W-1", IngredientTypeEnum.Colorant, 1.4, new Rgb(250, 250, 250), default, false);
        var black = new Ingredient(Guid.NewGuid(), "Black", "K-1", IngredientTypeEnum.Colorant, 1.2, new Rgb(5, 5, 5), default, false);
        // The middle RecipeComponent argument sets the order: black has 2 and white 1, so white
        // must come first in the DTO.
        var recipe = Recipe(new RecipeComponent(black.Id, 2, 3.5), new RecipeComponent(white.Id, 1, 90));

        // The ingredients are passed in a different order than the components, so each component
        // finds its ingredient by id.
        var dto = RecipeMapper.MapPoolRecipeToDto(recipe, new[] { white, black }, "R-SKU");

        Assert.Equal("R-SKU", dto.Sku);
        Assert.Equal(new[] { "W-1", "K-1" }, dto.RecipeComponents.Select(c => c.Sku));
        Assert.Equal(new[] { "White", "Black" }, dto.RecipeComponents.Select(c => c.Name));
        Assert.Equal(new[] { 90, 3.5 }, dto.RecipeComponents.Select(c => c.Amount));
        // Component 1 is black, whose preview Rgb(5, 5, 5) gives R = 5.
        Assert.Equal(5, dto.RecipeComponents[1].ColorPreview.R);
        Assert.Equal(("p1", "v1"), (dto.Properties[0].Name, dto.Properties[0].Value));
    }

    [Fact]
    public async Task ColorRepositoryStoresAColorAndReadsItBackWithOnlyTheAskedCoordinates()
    {
        // A unique database name keeps the InMemory stores of different tests apart.
        var options = new DbContextOptionsBuilder<PosDbContext>().UseInMemoryDatabase("colorhub-" + Guid.NewGuid()).Options;
        var color = ColorMapper.Map(PushedColor("Red", "S1"));
        // A second coordinate, for ATen, is bound to the colour, so two coordinates are saved.
        color.Coordinates.Add(new ColorCoordinate(40, 55, 28, 62, 27, IlluminantObserverEnum.ATen).BindToColor(color));

        // Saving in a context that is disposed right after makes the later reads come from the
        // store, not from tracked objects.
        await using (var context = new PosDbContext(options))
            await new ColorRepository(new ContextProvider(context), NullLogger<ColorRepository>.Instance).Save(color);

        await using (var context = new PosDbContext(options))
        {
            var repository = new ColorRepository(new ContextProvider(context), NullLogger<ColorRepository>.Instance);

            var stored = await repository.FindById(color.Id);
            Assert.NotNull(stored);
            Assert.Equal(new Rgb(200, 10, 20), stored.PreviewRgb);
            Assert.Equal(color.SpectralData, stored.SpectralData);
            // FindById returns every coordinate, both D65Ten and ATen.
            Assert.Equal(2, stored.Coordinates.Count);
        }

        // A fresh context, as each request has: coordinates already tracked would join the filtered ones.
        await using (var context = new PosDbContext(options))
        {
            var repository = new ColorRepository(new ContextProvider(context), NullLogger<ColorRepository>.Instance);

            var other = await repository.FindByIds(new[] { color.Id }, IlluminantObserverEnum.ATen);
            // Asking for ATen must leave exactly one colour holding only its ATen coordinate.
            Assert.Equal(IlluminantObserverEnum.ATen, Assert.Single(Assert.Single(other).Coordinates).IlluminantObserver);
            Assert.Single(await repository.GetEntitiesBySourceId(new[] { color.SourceId }));
        }
    }

    [Fact]
    public void ASameRecipeVersionPushedWithAnAddedComponentIsReportedAsDifferent()
    {
        var white = Guid.NewGuid();
        var stored = Recipe(new RecipeComponent(white, 1, 90));
        var pushed = Recipe(new RecipeComponent(white, 1, 90), new RecipeComponent(Guid.NewGuid(), 2, 3.5));
        // Recipe gives each call a new SourceId; copying it makes the two count as the same
        // recipe.
        pushed.SourceId = stored.SourceId;

        // An empty ingredient list is enough here, since only the component lists differ.
        var compared = pushed.ToPoolRecipeWithIngredients(new List<Ingredient>()).CompareSameVersionRecipe(stored);

        Assert.True(compared.HasDifferentProperties);
    }

    [Fact]
    public async Task CompressedDealerPackageIsACompleteGzipStream()
    {
        var json = "{\"name\":\"Dealer package\"}";

        var bytes = await Selratia.ColorHub.Utils.CompressionUtil.CompressToArrayAsync(json);

        // The gzip trailer ends the data: its last four bytes (ISIZE) hold the input length.
        Assert.Equal(System.Text.Encoding.UTF8.GetByteCount(json), BitConverter.ToInt32(bytes, bytes.Length - 4));
    }

    /// <summary>A colour as the desktop pushes it with its shade: D8 SCI, one D65/10° coordinate.</summary>
    private static FromColibriColorDto PushedColor(string name, string sku) => new(
        new FromColibriRgbDto(200, 10, 20), "", new List<FromColibriColorCoordinateDto> { new(41.5, 60.25, 30, 67.3, 26.5, IlluminantObserverDtoEnum.D65Ten) },
        new List<FromColibriColorPropertyDto>(), MeasurementGeometryDtoEnum.D8Sci,
        new[] { Enumerable.Range(0, 31).Select(i => 0.05 + i * 0.01).ToArray() }, Guid.NewGuid(), name,
        "Sensora", "SN-1", "LAV", CutoffDtoEnum.M2, sku, 80, null, new List<FromColibriToleranceDto>(), 0, 0, 0, 0,
        HubBandpassCorrectedDtoState.Corrected);

    /// <summary>
    /// The properties are always one pair, ("p1", "v1"), which the recipe DTO test checks.
    /// </summary>
    private static PoolRecipe Recipe(params RecipeComponent[] components) => new(
        Guid.NewGuid(), "Recipe 1", 1, null, 0, new double[31], UnitEnum.Gram, new List<RecipeColorCoordinate>(),
        components.ToList(), new List<RecipeProperty> { new("p1", "v1") }, new Rgb(1, 2, 3), RecipeQualityEnum.Calculated,
        MeasurementGeometryEnum.D8Sci, DateTime.UtcNow, DateTime.UtcNow, "R-1", null, Guid.NewGuid(), null);

    /// <summary>
    /// Always returns the one context it was given, so the repository never outlives the test's
    /// using block.
    /// </summary>
    private sealed class ContextProvider(PosDbContext context) : IDbContextProvider<PosDbContext>
    {
        public PosDbContext GetDbContext() => context;
    }
}
