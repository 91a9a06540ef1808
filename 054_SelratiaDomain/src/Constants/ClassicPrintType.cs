/*
 * Represents each classic print type as one shared instance that pairs a ClassicPrintTypeEnum
 * value with a localized display name, and answers whether the type is a process color or takes
 * part in tone spread. Each private constructor call registers its instance in a static dictionary
 * keyed by the enum, and the lookup methods read that dictionary. Null or unknown input falls back
 * to SpotColor rather than Undefined.
 */
using Selratia.Domain.Abstractions;
using Selratia.Domain.Exceptions;
using Selratia.Localization.Abstractions;
using System;
using System.Collections.Generic;

namespace Selratia.Domain.Constants
{
    public class ClassicPrintType
    {
        /// <summary>
        /// Declared before the instance fields because static initializers run in text order;
        /// placed below them, the constructors would add into a null dictionary and type
        /// initialization would fail.
        /// </summary>
        private static readonly Dictionary<ClassicPrintTypeEnum, ClassicPrintType> dictionary =
            new Dictionary<ClassicPrintTypeEnum, ClassicPrintType>();

        public static readonly ClassicPrintType Undefined = new ClassicPrintType(ClassicPrintTypeEnum.Undefined,
            () => LiteralsResx.UNDEFINED);

        public static readonly ClassicPrintType Cyan = new ClassicPrintType(ClassicPrintTypeEnum.Cyan,
            () => LiteralsResx.Cyan);

        public static readonly ClassicPrintType Magenta = new ClassicPrintType(ClassicPrintTypeEnum.Magenta,
            () => LiteralsResx.Magenta);

        public static readonly ClassicPrintType Yellow = new ClassicPrintType(ClassicPrintTypeEnum.Yellow,
            () => LiteralsResx.YELLOW);


        public static readonly ClassicPrintType Black = new ClassicPrintType(ClassicPrintTypeEnum.Black,
            () => LiteralsResx.BLACK);

        public static readonly ClassicPrintType SpotColor = new ClassicPrintType(ClassicPrintTypeEnum.SpotColor,
            () => LiteralsResx.SpotColor);


        private ClassicPrintType(ClassicPrintTypeEnum typeEnum, Func<string> displayNameDelegate)
        {
            TypeEnum = typeEnum;
            DisplayNameDelegate = displayNameDelegate;
            // Dictionary.Add throws on a repeated key, so each enum value may back only one
            // instance.
            dictionary.Add(TypeEnum, this);
        }

        public ClassicPrintTypeEnum TypeEnum { get; }

        private Func<string> DisplayNameDelegate { get; }

        public string DisplayName
        {
            // The delegate runs on every read, so the text comes from LiteralsResx at that moment,
            // not at type initialization.
            get { return DisplayNameDelegate.Invoke(); }
        }

        public override string ToString()
        {
            return DisplayName;
        }

        public bool IsForToneSpread
        {
            get
            {
                // True for Cyan, Magenta and Yellow only; Black, SpotColor and Undefined are
                // excluded, while IsProcessColor below also admits Black.
                return TypeEnum == ClassicPrintTypeEnum.Cyan
                       || TypeEnum == ClassicPrintTypeEnum.Magenta
                       || TypeEnum == ClassicPrintTypeEnum.Yellow;
            }
        }

        public bool IsProcessColor
        {
            get
            {
                return TypeEnum == ClassicPrintTypeEnum.Cyan
                       || TypeEnum == ClassicPrintTypeEnum.Magenta
                       || TypeEnum == ClassicPrintTypeEnum.Yellow
                       || TypeEnum == ClassicPrintTypeEnum.Black;
            }
        }


        public static ClassicPrintType FromEnumOrDefault(ClassicPrintTypeEnum? nullableTypeEnum)
        {
            // Null goes to Default(), so FromEnumOrDefault(null) yields SpotColor, while
            // ClassicPrintTypeEnum.Undefined yields the Undefined instance.
            if (nullableTypeEnum != null) return FromEnumOrDefault(nullableTypeEnum.Value);
            return Default();
        }

        public static ClassicPrintType FromEnumOrDefault(ClassicPrintTypeEnum typeEnum)
        {
            if (!dictionary.TryGetValue(typeEnum, out var classicPrintType))
                return Default();
            return classicPrintType;
        }

        public static ClassicPrintType Default()
        {
            return SpotColor;
        }


        public static IReadOnlyCollection<ClassicPrintType> GetAll()
        {
            return dictionary.Values;
        }
    }
}
