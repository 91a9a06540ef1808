/*
 * Holds one package shade: its identity, the ColorNumber that links it to a color, L/a/b and gloss
 * offsets, a status, and lists of custom properties, tolerances and aliases. JsonShadeMapper fills
 * it on export and builds a domain Shade from it on import.
 */
using Selratia.ColorHub.Domain.ShadeAggregate;

namespace Selratia.ColorHub.PackageImporter.JsonModels
{
    public class JsonShade
    {

        public JsonShade(string name, string sku, string description, int colorNumber, double offsetL, double offsetA, 
                            double offsetB, double offsetGloss, ShadeStatus shadeStatus, List<JsonShadeCustomProperty> customProperties, List<JsonShadeTolerance> tolerances, List<JsonShadeAlias> aliases)
        {
            Name = name;
            Sku = sku;
            Description = description;
            ColorNumber = colorNumber;
            OffsetL = offsetL;
            OffsetA = offsetA;
            OffsetB = offsetB;
            OffsetGloss = offsetGloss;
            ShadeStatus = shadeStatus;
            CustomProperties = customProperties;
            Tolerances = tolerances;
            Aliases = aliases;
        }
        public string Name { get; set; }
        public string Sku { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// JsonShadeMapper.ToEntity does not read this; its caller passes the resolved color id
        /// separately.
        /// </summary>
        public int ColorNumber { get; set; }
        public double OffsetL { get; set; }
        public double OffsetA { get; set; }
        public double OffsetB { get; set; }
        public double OffsetGloss { get; set; }

        public ShadeStatus ShadeStatus { get; set; }
        public List<JsonShadeCustomProperty> CustomProperties { get; set; }
        public List<JsonShadeTolerance> Tolerances { get; set; }
        /// <summary>
        /// On import, when any alias exists, the first alias's Name replaces Name as the shade
        /// name; the aliases themselves are not carried into Shade.
        /// </summary>
        public List<JsonShadeAlias> Aliases { get; set; }
    }
}
