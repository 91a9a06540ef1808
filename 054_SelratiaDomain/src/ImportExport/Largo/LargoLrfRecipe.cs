/*
 * Settable record for one recipe, made of text fields, a date, up to six ingredients, a spectrum,
 * L/A/B values, gloss and several raw byte buffers. The constants set buffer lengths and array
 * capacities, and the constructor allocates every array at those sizes. CreateDefaultRecipe builds
 * on that constructor.
 */
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Specify.Domain.Models.ColorantSetAggregate;
using System;

namespace Selratia.Domain.ImportExport.Largo
{
    public class LargoLrfRecipe : ModelBase
    {
        public string Number { get; set; }
        public string Name { get; set; }
        public string Customer { get; set; }
        public string Remark { get; set; }
        public string ColorantSet { get; set; }

        public DateTime Date { get; set; }
        public byte[] Unknown1 { get; set; }

        public LargoLrfRecipeIngredient[] Ingredients { get; set; }
        public byte[] Unknown2 { get; set; }

        public int ProductId { get; set; }
        public byte[] Unknown3 { get; set; }

        public string SpMode { get; set; }
        public byte[] Unknown4 { get; set; }

        /// <summary>
        /// These sizes are used only for allocation here; replacing an array through its setter is
        /// not checked against them.
        /// </summary>
        public const int Unknown1Size = 2;
        public const int MaxIngredientsCount = 6;
        public const int Unknown2Size = 2;
        public const int Unknown3Size = 4;
        public const int Unknown4Size = 2;
        public const int SpectralValuesCount = 20;
        public const int Unknown5Size = 11;
        public const int Unknown6Size = 2;
        /// <summary>
        /// A public field not tied to Ingredients.Length. The array starts with MaxIngredientsCount
        /// slots, however many are in use.
        /// </summary>
        public int IngredientsCount;
        public double[] Spectrum { get; set; }
        public double CieL { get; set; }
        public double CieA { get; set; }
        public double CieB { get; set; }
        public byte[] Unknown5 { get; set; } 

        public int Gloss { get; set; }
        public byte[] Unknown6 { get; set; }

        public LargoLrfRecipe()
        {
            Unknown1 = new byte[Unknown1Size];
            // Slots start null, so consumers must skip empty entries past the used count.
            Ingredients = new LargoLrfRecipeIngredient[MaxIngredientsCount];
            Unknown2 = new byte[Unknown2Size];
            Unknown3 = new byte[Unknown3Size];
            Unknown4 = new byte[Unknown4Size];
            // Holds SpectralValuesCount (20) doubles, all zero until set.
            Spectrum = new double[SpectralValuesCount];

            Unknown5 = new byte[Unknown5Size];
            Unknown6 = new byte[Unknown6Size];
        }
        /// <summary>
        /// The object initializer runs after the constructor, so the reassigned buffers just become
        /// new zeroed arrays of the same sizes. Unknown4, Ingredients and Spectrum keep the
        /// constructor's arrays. The visible effect is a Date set to local DateTime.Now.
        /// </summary>
        public static LargoLrfRecipe CreateDefaultRecipe()
        {
            return new LargoLrfRecipe
            {
                Date = DateTime.Now,
                Unknown1 = new byte[Unknown1Size],
                Unknown2 = new byte[Unknown2Size],
                Unknown3 = new byte[Unknown3Size],
                Unknown6 = new byte[Unknown6Size],
                Unknown5 = new byte[Unknown5Size],
            };
        }
    }



    /// <summary>
    /// One ingredient slot. Concentration and ScaledConcentration are independent floats, and this
    /// class keeps no relation between them.
    /// </summary>
    public class LargoLrfRecipeIngredient : ModelBase
    {
        public IngredientType Type { get; set; }
        public string Name { get; set; }

        public float Concentration { get; set; }
        public float ScaledConcentration { get; set; }
    }
}
