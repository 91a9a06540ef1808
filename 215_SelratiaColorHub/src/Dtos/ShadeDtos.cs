/*
 * Transfer shapes for shades. ShadeRgbDto is an immutable struct that flattens a shade together
 * with its color, coordinates, preview RGB, tolerances and brand and collection names, and ToShade
 * turns it back into a domain Shade. ShadeRgbSummaryDto is a lighter, mutable class holding color
 * and collection names and a jagged spectral data array.
 */
using Selratia.ColorHub.Abstractions.Dtos;
using Selratia.ColorHub.Adapters;
using Selratia.ColorHub.Domain.Interfaces;
using Selratia.ColorHub.Domain.ShadeAggregate;
using System;
using System.ComponentModel.DataAnnotations;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;

namespace Selratia.ColorHub.Dtos
{
    /// <summary>
    /// As a readonly struct, its default value has every reference member null, and copies share
    /// the same list instances.
    /// </summary>
    public readonly struct ShadeRgbDto : IShadeFields, IDomainObject
    {
        public Guid Id { get; }

        public string Name { get; }

        public Guid ColorId {get;}

        public Guid? CollectionId { get; }

        public Guid? BrandItemId { get; }

        public ColorDto Color { get; }

        public IList<ColorCoordinateDto> Coordinates { get; }

        public ShadeStatus Status { get; }

        public PosRgbDto PreviewRgb { get; }

        public string Sku {get;}

        public List<ShadeToleranceDto> Tolerances { get; }

        public double OffsetL { get; }
        public double OffsetA { get; }
        public double OffsetB { get; }
        public double OffsetGloss { get; }

        public string Description {get;}

        public IReadOnlyCollection<CustomPropertyDto> CustomProperties { get; }

        public DateTime ModificationDate { get; }

        public Guid SourceId { get; }

        public string CollectionName { get; }
        
        public string BrandItemName { get; }

        public string SubBrandName { get; }
        public string BrandName { get; }

        public List<CustomPropertyDto> BrandCustomProperties { get; }

        /// <summary>
        /// System.Text.Json uses this constructor when deserializing, matching parameters to
        /// properties by name; every property is set only here.
        /// </summary>
        [JsonConstructor]
        public ShadeRgbDto(Guid id, string name, Guid colorId, Guid? collectionId, Guid? brandItemId, ShadeStatus status, IList<ColorCoordinateDto> coordinates, PosRgbDto previewRgb,
             ColorDto color, string sku, string description, IReadOnlyCollection<CustomPropertyDto> customProperties, DateTime modificationDate, Guid sourceId,
            List<ShadeToleranceDto> tolerances, double offsetL, double offsetA, double offsetB, double offsetGloss,
            string collectionName, string brandItemName, string subBrandName, string brandName, List<CustomPropertyDto> brandCustomProperties)
        {

            Color = color;

            Id = id;
            Name = name;
            ColorId = colorId;
            CollectionId = collectionId;
            PreviewRgb = previewRgb;
            Status = status;
            Coordinates = coordinates;
            Sku = sku;
            Description = description;
            CustomProperties = customProperties;
            ModificationDate = modificationDate;
            SourceId = sourceId;
            Tolerances = tolerances;
            OffsetL = offsetL;
            OffsetA = offsetA;
            OffsetB = offsetB;
            OffsetGloss = offsetGloss;
            BrandItemId = brandItemId;
            CollectionName = collectionName;
            BrandItemName = brandItemName;
            SubBrandName = subBrandName;
            BrandName = brandName;
            BrandCustomProperties = brandCustomProperties;
        }

        /// <summary>
        /// Builds the Shade from the argument, not from this instance, through the constructor that
        /// takes an explicit id and status. Custom properties and tolerances are mapped into new
        /// lists, so a null collection in either makes Select throw. Color, Coordinates,
        /// PreviewRgb, SourceId, the names and ModificationDate are not carried over, and the new
        /// shade's dates become the current UTC time.
        /// </summary>
        public Shade ToShade(ShadeRgbDto shadeRgbDto)
        {

            return new Shade(shadeRgbDto.Id,
            shadeRgbDto.Name,
            shadeRgbDto.ColorId,
            shadeRgbDto.CollectionId,
            shadeRgbDto.BrandItemId,
            shadeRgbDto.Status,
            shadeRgbDto.Description,
            shadeRgbDto.CustomProperties.Select(CustomPropertyMapper.ToShadeCustomProperty).ToList(),
            shadeRgbDto.Sku,
            shadeRgbDto.Tolerances
                      .Select(st =>
                      {
                          return ShadeToleranceMapper.Map(st);
                      }
          ).ToList(),
            shadeRgbDto.OffsetL, shadeRgbDto.OffsetA, shadeRgbDto.OffsetB, shadeRgbDto.OffsetGloss);
        }

    }

    /// <summary>
    /// Mutable summary of a shade; every property has a public setter in addition to the
    /// constructor.
    /// </summary>
    public class ShadeRgbSummaryDto
    {
        public Guid Id { get; set; }

        public Guid ColorId { get; set; }

        public Guid? CollectionId { get; set; }

        public PosRgbDto PreviewRgb { get; set; }

        public string ColorName { get; set; }

        public string Sku { get; set; }

        public string CollectionName { get; set; }

        /// <summary>
        /// A jagged array, so the inner arrays may differ in length or be null.
        /// </summary>
        public double[][] SpectralData { get; set; }



        /// <summary>
        /// Stores each argument as given, including the spectral arrays, without copying.
        /// </summary>
        public ShadeRgbSummaryDto(Guid id,
                            
            Guid colorId,
            Guid? collectionId,
            PosRgbDto previewRgb,
            string colorName,
            string sku,
            string collectionName,
            double[][] spectralData )
        {
            Id = id;
            ColorId = colorId;
            CollectionId = collectionId;
            PreviewRgb = previewRgb;
            ColorName = colorName;
            Sku = sku;
            CollectionName = collectionName;
            SpectralData = spectralData;
        }
    }



}
