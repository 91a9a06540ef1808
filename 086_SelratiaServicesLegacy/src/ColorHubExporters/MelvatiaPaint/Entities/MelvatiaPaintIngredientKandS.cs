/*
 * Holds one K and S record for an ingredient under a system brand: sixteen K and sixteen S values
 * for the points 400 to 700 in steps of 20, plus import details. CreateWithValuesInitialized fills
 * a placeholder record with level zero and every K and S value set to one. The ingredient's type
 * decides the record's type letter and its base identifier.
 */
using System;
using Selratia.Domain.Constants;
using Selratia.Specify.Domain.Models.ColorantSetAggregate;

namespace Selratia.Services.Legacy.ColorHubExporters.MelvatiaPaint.Entities
{
    public class MelvatiaPaintIngredientKandS
    {
        /// <summary>
        /// The factory does not set PrimaryKeyValidator or Concentration, so both stay at zero.
        /// </summary>
        public long PrimaryKeyValidator { get; set; }
        public string SysBrandId { get; set; }
        public string IngredientId { get; set; }
        public string BaseId { get; set; }
        public string Type { get; set; }
        public int KsLevel { get; set; }
        public double Concentration { get; set; }
        public double K400 { get; set; }
        public double K420 { get; set; }
        public double K440 { get; set; }
        public double K460 { get; set; }
        public double K480 { get; set; }
        public double K500 { get; set; }
        public double K520 { get; set; }
        public double K540 { get; set; }
        public double K560 { get; set; }
        public double K580 { get; set; }
        public double K600 { get; set; }
        public double K620 { get; set; }
        public double K640 { get; set; }
        public double K660 { get; set; }
        public double K680 { get; set; }
        public double K700 { get; set; }
        public double S400 { get; set; }
        public double S420 { get; set; }
        public double S440 { get; set; }
        public double S460 { get; set; }
        public double S480 { get; set; }
        public double S500 { get; set; }
        public double S520 { get; set; }
        public double S540 { get; set; }
        public double S560 { get; set; }
        public double S580 { get; set; }
        public double S600 { get; set; }
        public double S620 { get; set; }
        public double S640 { get; set; }
        public double S660 { get; set; }
        public double S680 { get; set; }
        public double S700 { get; set; }
        public string ImportName { get; set; }
        public DateTime ImportDate { get; set; }
        public string ImportColorantSet { get; set; }

        public static MelvatiaPaintIngredientKandS CreateWithValuesInitialized(
            string sysBrandId,
            string ingredientProductCode, 
            string ingredientName, 
            IngredientType ingredientType, 
            string colorantSetName)
        {
            var ret = new MelvatiaPaintIngredientKandS();

            // SysBrandId and the colorant set name are copied as given, so a null stays null,
            // while the product code and name fall back to empty strings.
            ret.SysBrandId = sysBrandId;
            ret.IngredientId = ingredientProductCode ?? "";
            ret.KsLevel = 0;
            // All thirty-two K and S values start at 1, and no argument feeds them.
            ret.K400 = 1;
            ret.K420 = 1;
            ret.K440 = 1;
            ret.K460 = 1;
            ret.K480 = 1;
            ret.K500 = 1;
            ret.K520 = 1;
            ret.K540 = 1;
            ret.K560 = 1;
            ret.K580 = 1;
            ret.K600 = 1;
            ret.K620 = 1;
            ret.K640 = 1;
            ret.K660 = 1;
            ret.K680 = 1;
            ret.K700 = 1;
            ret.S400 = 1;
            ret.S420 = 1;
            ret.S440 = 1;
            ret.S460 = 1;
            ret.S480 = 1;
            ret.S500 = 1;
            ret.S520 = 1;
            ret.S540 = 1;
            ret.S560 = 1;
            ret.S580 = 1;
            ret.S600 = 1;
            ret.S620 = 1;
            ret.S640 = 1;
            ret.S660 = 1;
            ret.S680 = 1;
            ret.S700 = 1;
            ret.ImportName = ingredientName ?? "";
            // DateTime.Now stores local time, so the value depends on the machine's time zone when
            // the record is created.
            ret.ImportDate = DateTime.Now;
            ret.ImportColorantSet = colorantSetName;
            // A base uses its own product code as BaseId. Any other type is tagged "C" and gets
            // the literal "AllBases" instead of a specific base.
            if (ingredientType == IngredientType.Base)
            {
                ret.Type = "B";
                ret.BaseId = ingredientProductCode ?? "";
            }
            else
            {
                ret.Type = "C";
                ret.BaseId = "AllBases";
            }
            return ret;
        }
    }
}
