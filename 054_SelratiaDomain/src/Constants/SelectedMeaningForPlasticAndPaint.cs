/*
 * Attaches a fixed set of flags (Mandatory, Pot1, Pot2, Pot3, Fix) to each ingredient group for
 * plastic and paint, and looks them up by the group's numeric id. Each of the seven
 * IngredientGroupType instances gets exactly one entry. Since IngredientGroupType has a private
 * constructor and only those seven instances exist, every group has a match here.
 */
using System.Collections.Generic;
using Selratia.Framework.Architecture;

namespace Selratia.Domain.Constants
{
    public class SelectedMeaningForPlasticAndPaint : ISelectedMeaning
    {
        private SelectedMeaningForPlasticAndPaint(IngredientGroupType ingredientGroup, bool mandatory,
            bool pot1, bool pot2, bool pot3, bool fix)
        {
            Check.ArgumentNullCheck(ingredientGroup, nameof(ingredientGroup), ".ctor");
            IngredientGroup = ingredientGroup;
            Mandatory = mandatory;
            Pot1 = pot1;
            Pot2 = pot2;
            Pot3 = pot3;
            Fix = fix;
            // The key is GetId(), so a second entry for the same group would make Add throw during
            // type initialization.
            Dictionary.Add(ingredientGroup.GetId(), this);
        }

        public IngredientGroupType IngredientGroup { get; }
        public bool Mandatory { get; }
        public bool Pot1 { get; }
        public bool Pot2 { get; }
        public bool Pot3 { get; }
        public bool Fix { get; }

        public override string ToString()
        {
            return IngredientGroup.ToString();
        }

        /// <summary>
        /// Declared above the instances so that it exists when their constructors run.
        /// </summary>
        private static readonly Dictionary<int, SelectedMeaningForPlasticAndPaint> Dictionary = new();

        /// <summary>
        /// Binder, Black &amp; White and Leftover are mandatory only, and Additive is mandatory
        /// with Fix. Colorant and Effect set Pot1 and Pot2, Undefined sets nothing, and Pot3 is
        /// false for every entry.
        /// </summary>
        public static readonly SelectedMeaningForPlasticAndPaint Binder =
            new(IngredientGroupType.Binder, true, false, false, false, false);

        public static readonly SelectedMeaningForPlasticAndPaint BlackAndWhite =
            new(IngredientGroupType.BlackAndWhite, true, false, false, false, false);

        public static readonly SelectedMeaningForPlasticAndPaint Additive =
            new(IngredientGroupType.Additive, true, false, false, false, true);

        public static readonly SelectedMeaningForPlasticAndPaint Colorant =
            new(IngredientGroupType.Colorant, false, true, true, false, false);

        public static readonly SelectedMeaningForPlasticAndPaint Effect =
            new(IngredientGroupType.Effect, false, true, true, false, false);

        public static readonly SelectedMeaningForPlasticAndPaint Leftover =
            new(IngredientGroupType.Leftover, true, false, false, false, false);

        public static readonly SelectedMeaningForPlasticAndPaint Undefined =
            new(IngredientGroupType.Undefined, false, false, false, false, false);

        public static SelectedMeaningForPlasticAndPaint FromIngredientGroup(IngredientGroupType ingredientGroupType)
        {
            // The argument must not be null, because GetId is called on it directly.
            return Dictionary.TryGetValue(ingredientGroupType.GetId(), out var selectedMeaningForPlasticAndPaint)
                ? selectedMeaningForPlasticAndPaint
                : null;
        }
    }
}
