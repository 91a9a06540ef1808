/*
 * Describes the four process colors, plus Undefined, as shared instances carrying a display color,
 * a localized name and a one-letter code: C, M, Y, K. The constructor registers each in a static
 * dictionary that GetFromEnumOrDefault reads, falling back to Undefined through GetDefault.
 */
using System;
using System.Collections.Generic;
using Selratia.Domain.Abstractions;
using Selratia.Localization.Abstractions;

namespace Selratia.Domain.Constants
{
    public class ProcessColorIndex
    {
        /// <summary>
        /// Must stay above the instance fields because they are initialized in text order and each
        /// constructor adds to it.
        /// </summary>
        private static readonly Dictionary<ProcessColorIndexEnum, ProcessColorIndex> dictionary =
            new Dictionary<ProcessColorIndexEnum, ProcessColorIndex>();


        public static readonly ProcessColorIndex Undefined = new ProcessColorIndex(ProcessColorIndexEnum.Undefined,
            SelratiaColor.Empty, () => "", ' ');

        public static readonly ProcessColorIndex Cyan = new ProcessColorIndex(ProcessColorIndexEnum.Cyan,
            SelratiaColor.Cyan, () => LiteralsResx.Cyan, 'C');

        public static readonly ProcessColorIndex Magenta = new ProcessColorIndex(ProcessColorIndexEnum.Magenta,
            SelratiaColor.Magenta, () => LiteralsResx.Magenta, 'M');

        /// <summary>
        /// Yellow's display color is SelratiaColor.Gold, not a color named Yellow.
        /// </summary>
        public static readonly ProcessColorIndex Yellow = new ProcessColorIndex(ProcessColorIndexEnum.Yellow,
            SelratiaColor.Gold, () => LiteralsResx.YELLOW, 'Y');

        public static readonly ProcessColorIndex Black = new ProcessColorIndex(ProcessColorIndexEnum.Black,
            SelratiaColor.Black, () => LiteralsResx.BLACK, 'K');


        private ProcessColorIndex(ProcessColorIndexEnum typeEnum, SelratiaColor displayColor,
            Func<string> literalsDelegate, char singleCharacter)
        {
            TypeEnum = typeEnum;
            DisplayColor = displayColor;
            LiteralsDelegate = literalsDelegate;
            SingleCharacter = singleCharacter;
            dictionary.Add(TypeEnum, this);
        }

        public ProcessColorIndexEnum TypeEnum { get; }
        public SelratiaColor DisplayColor { get; }

        /// <summary>
        /// The delegate runs on every read, so ToString and DisplayName follow LiteralsResx at call
        /// time.
        /// </summary>
        public string DisplayName => LiteralsDelegate.Invoke();
        public char SingleCharacter { get; }

        private Func<string> LiteralsDelegate { get; }

        public override string ToString()
        {
            return DisplayName;
        }


        public static ProcessColorIndex GetFromEnumOrDefault(ProcessColorIndexEnum processColorIndexEnum)
        {
            // Any enum value without an instance goes to GetDefault, which is Undefined.
            if (!dictionary.TryGetValue(processColorIndexEnum, out var processColorIndex))
                return GetDefault();
            return processColorIndex;
        }


        public static ProcessColorIndex GetDefault()
        {
            return Undefined;
        }
    }
}
