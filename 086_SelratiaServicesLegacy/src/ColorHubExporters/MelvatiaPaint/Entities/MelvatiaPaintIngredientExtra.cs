/*
 * Builds an ingredient record from product values: null code, name and trade name become empty
 * strings and a null price becomes zero cost. The preview colour string is parsed into red, green
 * and blue with white as the fallback, and the ingredient type is reduced to a one-letter code.
 */
using System;
using Selratia.Domain.Constants;
using Selratia.Specify.Domain.Models.ColorantSetAggregate;

namespace Selratia.Services.Legacy.ColorHubExporters.MelvatiaPaint.Entities
{
    public class MelvatiaPaintIngredientExtra
    {
        public string IngredientId { get; set; }
        public string Name { get; set; }
        public string Abbreviation { get; set; }
        public string Type { get; set; }
        public double Cost { get; set; }
        public int Red { get; set; }
        public int Green { get; set; }
        public int Blue { get; set; }
        public double Weight { get; set; }
        public double BaseWeight { get; set; }
        public double Priority { get; set; }

        public static MelvatiaPaintIngredientExtra CreateWithValuesInitialized(
            string productCode, 
            string ingredientName, 
            string ingredientTradeName,
            decimal? price, 
            string colorPreviewOverWhiteBlack,
            IngredientType ingredientType)
        {
            var ret = new MelvatiaPaintIngredientExtra();
            ret.IngredientId = productCode ?? "";
            ret.Name = ingredientName ?? "";
            ret.Abbreviation = ingredientTradeName ?? "";
            ret.Cost = (double)(price ?? 0.0M);
            try
            {
                // Only the text before the first comma or semicolon is parsed as an integer and
                // passed to SelratiaColor.FromArgb.
                var color = SelratiaColor.FromArgb(int.Parse(colorPreviewOverWhiteBlack.Split(',', ';')[0]));
                ret.Red = color.R;
                ret.Green = color.G;
                ret.Blue = color.B;
            }
            catch (Exception)
            {
                // Any failure, including a null string or non-numeric text, falls back to 255 for
                // all three channels.
                ret.Red = 255;
                ret.Green = 255;
                ret.Blue = 255;
            }
            // Weight, base weight and priority start at zero whatever the input.
            ret.Weight = 0;
            ret.BaseWeight = 0;
            ret.Priority = 0;
            // Base maps to "B" and every other type maps to "C".
            ret.Type = ingredientType == IngredientType.Base ? "B" : "C"; 
            return ret;
        }
    }
}
