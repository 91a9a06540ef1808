/*
 * Defines seven ingredient groups, each with an enum id, a display name and an initial sorting
 * number, and maps enum values and ingredient types onto them. Every static instance registers
 * itself in a dictionary from its constructor, and FromEnum and GetAll read that dictionary.
 */
using System;
using System.Collections.Generic;
using Selratia.Specify.Domain.Models.ColorantSetAggregate;

namespace Selratia.Domain.Constants
{
    public class IngredientGroupType
    {
        private IngredientGroupType(IngredientGroupTypeEnum typeEnum, int initialOderSequence, string name)
        {
            TypeEnum = typeEnum;
            // Sequence values are spaced apart and ordered independently of the enum: Binder 0,
            // Additive 20, Leftover 40, Effect 60, Black & White 80 and Colorant 100, with
            // Undefined at -1 ahead of them all.
            InitialOderSequence = initialOderSequence;
            Name = name;
            Dictionary.Add(TypeEnum, this);
        }

        public IngredientGroupTypeEnum TypeEnum { get; }
        public int InitialOderSequence { get; }
        public string Name { get; }

        /// <summary>
        /// Declared before the instances because their constructors add to it during static
        /// initialization.
        /// </summary>
        private static readonly Dictionary<IngredientGroupTypeEnum, IngredientGroupType> Dictionary = new();

        public static readonly IngredientGroupType Undefined = new(
            IngredientGroupTypeEnum.Undefined, -1, "<?>");

        public static readonly IngredientGroupType Binder = new(
            IngredientGroupTypeEnum.Binder, 0, "Binders");

        public static readonly IngredientGroupType Additive = new(
            IngredientGroupTypeEnum.Additive, 20, "Additives");

        public static readonly IngredientGroupType BlackAndWhite = new(
            IngredientGroupTypeEnum.BlackAndWhite, 80, "Black & White");

        public static readonly IngredientGroupType Colorant = new(
            IngredientGroupTypeEnum.Colorant, 100, "Colorants");

        public static readonly IngredientGroupType Effect = new(
            IngredientGroupTypeEnum.Effect, 60, "Effects");

        public static readonly IngredientGroupType Leftover = new(
            IngredientGroupTypeEnum.Leftover, 40, "Leftovers");

        public int GetId()
        {
            // Returns the enum's underlying number, so Undefined yields -1 and Leftover yields 5.
            // The SelectedMeaning classes key their lookups on this value.
            return (int)TypeEnum;
        }

        public override string ToString()
        {
            return Name;
        }

        public static IngredientGroupType FromEnum(IngredientGroupTypeEnum typeEnum)
        {
            // Unregistered enum values fall back to Colorant instead of null; for example, casting
            // 9 to the enum yields the Colorant group.
            return Dictionary.TryGetValue(typeEnum, out var ingredientGroupType) ? ingredientGroupType : Default();
        }

        public static IngredientGroupType Default()
        {
            return Colorant;
        }

        public static IReadOnlyCollection<IngredientGroupType> GetAll()
        {
            // Returns a live view of the dictionary's values, Undefined included. Dictionary
            // documents no enumeration order, so sort by InitialOderSequence where order matters.
            return Dictionary.Values;
        }

        /// <summary>
        /// Colorants split into Black &amp; White or Colorant by pigment group. Solvent, Hardener
        /// and TechBinder have no group, and any other value throws.
        /// </summary>
        public static IngredientGroupType FromIngredientTypeAndColorGroup(IngredientType ingredientType,
            ColorGroup colorGroup)
        {
            switch (ingredientType)
            {
                case IngredientType.Binder:
                    return Binder;
                case IngredientType.Additive:
                    return Additive;
                case IngredientType.Colorant:
                    // Only colorants consult the pigment group; for every other ingredient type,
                    // colorGroup is ignored.
                    return (colorGroup == ColorGroup.Black) || (colorGroup == ColorGroup.White)
                        ? BlackAndWhite
                        : Colorant;
                case IngredientType.Effectpigment:
                    return Effect;
                case IngredientType.Leftover:
                    return Leftover;
                case IngredientType.Solvent:
                case IngredientType.Hardener:
                case IngredientType.TechBinder:
                    return Undefined;
                default:
                    throw new ArgumentOutOfRangeException(nameof(ingredientType), ingredientType,
                        "Unknown ingredientType");
            }
        }

        public enum IngredientGroupTypeEnum
        {
            Undefined = -1,
            Binder = 0,
            Additive = 1,
            BlackAndWhite = 2,
            Colorant = 3,
            Effect = 4,
            Leftover = 5,
        }
    }
}
