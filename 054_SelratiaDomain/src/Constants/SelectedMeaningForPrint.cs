/*
 * Maps each ingredient group for print to one set of Mandatory, Pot1, Pot2, Pot3 and Fix flags,
 * registered by the group's numeric id and retrieved through FromIngredientGroup. The flag values
 * match those in SelectedMeaningForPlasticAndPaint entry for entry. The two tables are kept
 * separately, though, so changing one leaves the other as it is.
 */
using System.Collections.Generic;
using Selratia.Framework.Architecture;

namespace Selratia.Domain.Constants
{
    public class SelectedMeaningForPrint : ISelectedMeaning
    {
        private SelectedMeaningForPrint(IngredientGroupType ingredientGroup, bool mandatory, bool pot1,
            bool pot2, bool pot3, bool fix)
        {
            Check.ArgumentNullCheck(ingredientGroup, nameof(ingredientGroup), ".ctor");
            IngredientGroup = ingredientGroup;
            Mandatory = mandatory;
            Pot1 = pot1;
            Pot2 = pot2;
            Pot3 = pot3;
            Fix = fix;
            // Keyed by GetId(); for example, Colorant is stored under 3 and Undefined under -1.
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
        /// Must stay above the instance fields, whose constructors add to it while the type
        /// initializes.
        /// </summary>
        private static readonly Dictionary<int, SelectedMeaningForPrint> Dictionary = new();

        public static readonly SelectedMeaningForPrint Binder =
            new SelectedMeaningForPrint(IngredientGroupType.Binder, true, false, false, false, false);

        public static readonly SelectedMeaningForPrint BlackAndWhite =
            new SelectedMeaningForPrint(IngredientGroupType.BlackAndWhite, true, false, false, false, false);

        /// <summary>
        /// Additive is the only entry with Fix set, and Colorant, Effect and Undefined are the only
        /// ones that are not mandatory.
        /// </summary>
        public static readonly SelectedMeaningForPrint Additive =
            new SelectedMeaningForPrint(IngredientGroupType.Additive, true, false, false, false, true);

        public static readonly SelectedMeaningForPrint Colorant =
            new SelectedMeaningForPrint(IngredientGroupType.Colorant, false, true, true, false, false);

        public static readonly SelectedMeaningForPrint Effect =
            new SelectedMeaningForPrint(IngredientGroupType.Effect, false, true, true, false, false);

        public static readonly SelectedMeaningForPrint Leftover =
            new SelectedMeaningForPrint(IngredientGroupType.Leftover, true, false, false, false, false);

        public static readonly SelectedMeaningForPrint Undefined =
            new SelectedMeaningForPrint(IngredientGroupType.Undefined, false, false, false, false, false);

        public static SelectedMeaningForPrint FromIngredientGroup(IngredientGroupType ingredientGroupType)
        {
            // Returns null when the id has no entry. Every IngredientGroupType instance is
            // registered here, so a non-null argument always finds one.
            return Dictionary.TryGetValue(ingredientGroupType.GetId(), out var selectedMeaningForPrint)
                ? selectedMeaningForPrint
                : null;
        }
    }
}
