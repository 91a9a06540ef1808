/*
 * Translates the local Colibri colour and recipe DTOs into the FromColibri DTOs sent to the hub,
 * through Map overloads that are chosen by argument type. Recipe mapping is the main path: it
 * calls the unit, coordinate, component, property, RGB and quality overloads for its nested parts,
 * while each colour is handed to a separate mapper. The enum overloads match members one to one
 * and throw ArgumentOutOfRangeException for any value outside the listed members, such as an
 * undefined integer cast to the enum.
 */
using System.Collections.Generic;
using System.Linq;
using Selratia.ColorHub.Abstractions.Dtos.FromColibriDtos;
using Selratia.ColorHub.Abstractions.Enums;
using Selratia.Services.Hub.Util.Abstractions.FromColibriDtos;

namespace Selratia.Services.Concerns.DaltelixHub;

/// <summary>
/// Converts local colour, recipe, unit, quality and cutoff objects into the hub's FromSelratia
/// transfer objects. Each list overload makes a new list, and a null source sequence throws in
/// Select.
/// </summary>
public class HubMapper
{
    /// <summary>
    /// Copies the three channels as they are, with no range check or conversion.
    /// </summary>
    public FromColibriRgbDto Map(ColibriRgbDto rgb) =>
        new(rgb.R, rgb.G, rgb.B);

    /// <summary>
    /// Every coordinate field, including the illuminant/observer value, is copied unchanged; no
    /// conversion between colour spaces happens here.
    /// </summary>
    public FromColibriColorCoordinateDto Map(ColibriColorCoordinateDto coordinate) =>
        new(coordinate.CieL,
            coordinate.CieA,
            coordinate.CieB,
            coordinate.C,
            coordinate.H,
            coordinate.IlluminantObserver);

    /// <summary>
    /// The recipe mapping uses this for both ColorCoordinates and TargetColorCoordinates, and each
    /// call builds its own new list.
    /// </summary>
    public List<FromColibriColorCoordinateDto> Map(IEnumerable<ColibriColorCoordinateDto> coordinates) =>
        coordinates.Select(c => Map(c)).ToList();

    public FromColibriColorPropertyDto Map(ColibriPropertyDto property) =>
        new(property.PropertyTypeId, property.Value);

    /// <summary>
    /// Produces colour property objects; recipe properties go through MapToRecipeProperty even
    /// though the source type is the same.
    /// </summary>
    public List<FromColibriColorPropertyDto> Map(IEnumerable<ColibriPropertyDto> properties) =>
        properties.Select(c => Map(c)).ToList();

    /// <summary>
    /// The method group in Select(Map) binds to the single-colour overload because the element type
    /// is ColibriColorDto.
    /// </summary>
    public List<FromColibriColorDto> Map(IEnumerable<ColibriColorDto> colors) =>
            colors.Select(Map).ToList();

    /// <summary>
    /// Colour mapping is delegated to SelratiaColorDtoMapper, so colour fields are shaped there
    /// rather than by the coordinate and property overloads in this class.
    /// </summary>
    public FromColibriColorDto Map(ColibriColorDto color) => ColibriColorDtoMapper.Map(color);

    /// <summary>
    /// Members are matched by name, not by numeric value, so the two enums need not share
    /// underlying numbers; a member added to the source enum without a case here will throw for
    /// that value.
    /// </summary>
    public CutoffDtoEnum Map(Selratia.ColorHub.Abstractions.Enums.CutoffDtoEnum colorCutoff)
        => colorCutoff switch
        {
            Selratia.ColorHub.Abstractions.Enums.CutoffDtoEnum.None      => CutoffDtoEnum.None,
            Selratia.ColorHub.Abstractions.Enums.CutoffDtoEnum.SixteenHz => CutoffDtoEnum.SixteenHz,
            Selratia.ColorHub.Abstractions.Enums.CutoffDtoEnum.TwentyHz  => CutoffDtoEnum.TwentyHz,
            Selratia.ColorHub.Abstractions.Enums.CutoffDtoEnum.ThirtyHz  => CutoffDtoEnum.ThirtyHz,
            Selratia.ColorHub.Abstractions.Enums.CutoffDtoEnum._590Blank => CutoffDtoEnum._590Blank,
            Selratia.ColorHub.Abstractions.Enums.CutoffDtoEnum._540Blank => CutoffDtoEnum._540Blank,
            Selratia.ColorHub.Abstractions.Enums.CutoffDtoEnum._490Blank => CutoffDtoEnum._490Blank,
            _ => throw new System.ArgumentOutOfRangeException(nameof(colorCutoff), colorCutoff, null)
        };

    /// <summary>
    /// Argument order must follow the FromColibriRecipeDto constructor; several neighbours share
    /// types, so a swap would still compile. Properties go through MapToRecipeProperty because the
    /// recipe DTO wants recipe property objects, not colour property objects.
    /// </summary>
    public FromColibriRecipeDto Map(ColibriRecipeDto selratiaRecipeDto)
        => new(selratiaRecipeDto.SourceId,
                       selratiaRecipeDto.SourceName,
                       selratiaRecipeDto.SourceSequence,
                       selratiaRecipeDto.Opacity,
                       selratiaRecipeDto.Thickness,
                       selratiaRecipeDto.SpectralData,
                       Map(selratiaRecipeDto.Unit),
                       Map(selratiaRecipeDto.ColorCoordinates),
                       Map(selratiaRecipeDto.TargetColorCoordinates),
                       Map(selratiaRecipeDto.Components),
                       MapToRecipeProperty(selratiaRecipeDto.Properties),
                       Map(selratiaRecipeDto.Rgb),
                       Map(selratiaRecipeDto.RecipeQuality),
                       selratiaRecipeDto.MeasurementGeometry,
                       selratiaRecipeDto.Sku,
                       selratiaRecipeDto.Contrast,
                       selratiaRecipeDto.SampleSourceId,
                       selratiaRecipeDto.BandpassCorrected);

    /// <summary>
    /// Private because only the recipe mapping reaches it; only Reference and Commit are accepted,
    /// and any other value throws, which aborts the whole recipe mapping.
    /// </summary>
    private RecipeQualityDtoEnum Map(Selratia.ColorHub.Abstractions.Enums.RecipeQualityDtoEnum recipeQuality) 
        => recipeQuality switch
        {
            Selratia.ColorHub.Abstractions.Enums.RecipeQualityDtoEnum.Reference      => RecipeQualityDtoEnum.Reference,
            Selratia.ColorHub.Abstractions.Enums.RecipeQualityDtoEnum.Commit  => RecipeQualityDtoEnum.Commit,
            _ => throw new System.ArgumentOutOfRangeException(nameof(recipeQuality), recipeQuality, null)
        };
    
    private FromColibriRecipePropertyDto MapToRecipeProperty(ColibriPropertyDto property) =>
        new(property.PropertyTypeId, property.Value);

    /// <summary>
    /// A separate name is needed because the colour property list overload takes the same parameter
    /// type, and C# cannot overload by return type alone.
    /// </summary>
    private List<FromColibriRecipePropertyDto> MapToRecipeProperty(IEnumerable<ColibriPropertyDto> properties) =>
        properties.Select(p => MapToRecipeProperty(p)).ToList();

    /// <summary>
    /// The sequence value is copied from the source, not recomputed from the component's position
    /// in the list.
    /// </summary>
    private FromColibriRecipeComponentDto Map(ColibriRecipeComponentDto component) =>
        new(component.IngredientSourceOid, component.Amount, component.Sequence);

    private List<FromColibriRecipeComponentDto> Map(IEnumerable<ColibriRecipeComponentDto> components) =>
        components.Select(c => Map(c)).ToList();

    /// <summary>
    /// Only Weight, Percent and Volume are accepted; any other unit throws and aborts the recipe
    /// mapping that called it.
    /// </summary>
    private UnitDtoEnum Map(Selratia.ColorHub.Abstractions.Enums.UnitDtoEnum unit)
        => unit switch
        {
            Selratia.ColorHub.Abstractions.Enums.UnitDtoEnum.Weight  => UnitDtoEnum.Weight,
            Selratia.ColorHub.Abstractions.Enums.UnitDtoEnum.Percent => UnitDtoEnum.Percent,
            Selratia.ColorHub.Abstractions.Enums.UnitDtoEnum.Volume  => UnitDtoEnum.Volume,
            _ => throw new System.ArgumentOutOfRangeException(nameof(unit), unit, null)
        };
}
