/*
 * Stores one K and S row for an ingredient under a SysBrandId: a BaseId, Type, KsLevel,
 * Concentration, sixteen K and sixteen S doubles with suffixes 400 to 700, and import details.
 * CreateWithValuesInitialized fills a row from brand id, product code, name, IngredientType and
 * colorant set name. It sets every K and S to 1, not the 0 that SelveraIngredientData uses for
 * RefWhite and RefBlack.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Specify.Domain.Models.ColorantSetAggregate;

namespace Selratia.Domain.ImportExport.Selvera
{
    public class SelveraIngredientKandS : ModelBase
    {

        /// <summary>
        /// Left at 0 by the factory, as on the other Selvera record types that carry it.
        /// </summary>
        public long PrimaryKeyValidator { get; set; }
        public string SysBrandId { get; set; }
        public string IngredientId { get; set; }
        public string BaseId { get; set; }
        public string Type { get; set; }
        /// <summary>
        /// The factory sets KsLevel to 0 and leaves Concentration unset, so both start at 0.
        /// </summary>
        public int KsLevel { get; set; }
        public double Concentration { get; set; }
        /// <summary>
        /// All sixteen K values default to 1d in the factory; each suffix is assigned by name.
        /// </summary>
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
        /// <summary>
        /// The S values match K: sixteen suffixes, each set to 1d by the factory.
        /// </summary>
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
        /// <summary>
        /// A null ingredientName is stored as "", unlike ImportColorantSet, which takes
        /// colorantSetName as given, null included.
        /// </summary>
        public string ImportName { get; set; }
        public DateTime ImportDate { get; set; }

        public string ImportColorantSet { get; set; }

        /// <summary>
        /// Example: a Binder with a null code gets IngredientId "", BaseId "" and Type "B"; a
        /// non-binder with code "X1" gets IngredientId "X1", BaseId "AllBases" and Type "C". A null
        /// sysBrandId is stored unchanged.
        /// </summary>
        public static SelveraIngredientKandS CreateWithValuesInitialized(
            string sysBrandId,
            string ingredientProductCode,
            string ingredientName,
            IngredientType ingredientType,
            string colorantSetName)
        {
            // ImportDate takes the local time at each call, so records built in one export run can
            // differ slightly. The ?? operator binds tighter than ?:, so a binder (base) gets its
            // own code (or "") as BaseId, and every other type gets "AllBases". Type follows the
            // same test: "B" for a base, otherwise "C".
            return new SelveraIngredientKandS
            {
                SysBrandId = sysBrandId,
                IngredientId = ingredientProductCode ?? "",
                KsLevel = 0,
                K400 = 1d,
                K420 = 1d,
                K440= 1d,
                K460= 1d,
                K480= 1d,
                K500= 1d,
                K520= 1d,
                K540= 1d,
                K560= 1d,
                K580= 1d,
                K600= 1d,
                K620= 1d,
                K640= 1d,
                K660= 1d,
                K680= 1d,
                K700 = 1d,
                S400= 1d,
                S420= 1d,
                S440= 1d,
                S460= 1d,
                S480= 1d,
                S500 = 1d,
                S520 = 1d,
                S540 = 1d,
                S560 = 1d,
                S580 = 1d,
                S600 = 1d,
                S620 = 1d,
                S640 = 1d,
                S660 = 1d,
                S680 = 1d,
                S700 = 1d,
                ImportName = ingredientName ?? "",
                ImportDate = DateTime.Now,
                ImportColorantSet = colorantSetName,
                Type = ingredientType == IngredientType.Binder ? "B" : "C",
                BaseId = ingredientType == IngredientType.Binder ?  ingredientProductCode ?? "" : "AllBases"
            };
        }


    }


}
