/*
 * Holds one package recipe in its JSON form. JsonRecipeMapper.ToJson fills it from an API recipe,
 * and JsonRecipeMapper.ToEntity turns it into a pool recipe, so a field added here needs handling
 * on both paths. Ingredients appear by SKU inside Components, not by id.
 */
using Selratia.ColorHub.Abstractions.Enums;
using Selratia.ColorHub.Domain.RecipeAggregate;
using Selratia.ColorHub.Domain.ColorAggregate;

namespace Selratia.ColorHub.PackageImporter.JsonModels
{
    public class JsonRecipe
    {

        public JsonRecipe(Guid sourceOid, Guid sampleSourceId, string sourceName, int recipeNumber, string sku, int r, int g, int b, double? opacity, double thickness, UnitDtoEnum unit, DateTime creationDate, DateTime modificationDate, RecipeQualityEnum quality, int sequence, double? contrast, MeasurementGeometryEnum measurementGeometryTypeEnum, List<double[]> spectralData, List<JsonRecipeComponent> components, List<JsonColorCoordinate> coordinates, Dictionary<string, string> properties)
        {
            SourceOid = sourceOid;
            SampleSourceId = sampleSourceId;
            SourceName = sourceName;
            RecipeNumber = recipeNumber;
            Sku = sku;
            R = r;
            G = g;
            B = b;
            Opacity = opacity;
            Thickness = thickness;
            Unit = unit;
            CreationDate = creationDate;
            ModificationDate = modificationDate;
            Quality = quality;
            Sequence = sequence;
            Contrast = contrast;
            MeasurementGeometryTypeEnum = measurementGeometryTypeEnum;
            SpectralData = spectralData;
            Components = components;
            Coordinates = coordinates;
            Properties = properties;
        }
        public Guid SourceOid { get; set; }
        public Guid SampleSourceId { get; set; }
        public string SourceName { get; set; }
        /// <summary>
        /// ToEntity does not pass this on; on export it is the number the caller hands to ToJson,
        /// the same kind of number JsonColorAssignment.RecipeNumber holds.
        /// </summary>
        public int RecipeNumber { get; set; }
        public string Sku { get; set; }
        public int R { get; set; }
        public int G { get; set; }
        public int B { get; set; }
        public double? Opacity { get; set; }
        public double? Contrast { get; set; }
        public double Thickness { get; set; }
        public int Sequence { get; set; }
        public UnitDtoEnum Unit { get; set; }
        public DateTime CreationDate { get; set; }
        public DateTime ModificationDate { get; set; }
        public RecipeQualityEnum Quality { get; set; }
        public MeasurementGeometryEnum MeasurementGeometryTypeEnum { get; set; }
        /// <summary>
        /// Not a constructor parameter, so it stays null until the property is set; ToEntity passes
        /// whatever it holds, null included, through ConvertToDomain.
        /// </summary>
        public HubBandpassCorrectedDtoState? BandpassCorrected { get; set; }
        /// <summary>
        /// An empty list means no spectrum, and ToEntity then passes an empty array.
        /// </summary>
        public List<double[]> SpectralData { get; set; }
        /// <summary>
        /// Nullable: ToEntity treats null as no components, while ToJson always supplies a list.
        /// </summary>
        public List<JsonRecipeComponent>? Components { get; set; }
        public List<JsonColorCoordinate> Coordinates { get; set; }
        /// <summary>
        /// Nullable: ToEntity treats null as no properties and turns each key/value pair into one
        /// RecipeProperty.
        /// </summary>
        public Dictionary<string, string>? Properties { get; set; }
    }
}
