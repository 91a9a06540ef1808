/*
 * Defines patch characterisations, each pairing a PATCH_CHARACTER_ENUM value with a display name
 * and a color. It also provides helpers that treat an int as a bit vector of those enum values.
 * Instances register in a static dictionary as they are constructed, and AllEnums caches its keys.
 * ContainedEnums tests each of those keys against a vector with Is, while CreateBitVector goes the
 * other way by OR-ing values together.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selratia.Localization.Abstractions;

namespace Selratia.Domain.Constants
{
    public class PatchCharacterisation
    {
        /// <summary>
        /// Declared before the instances so it exists when their constructors add to it; a repeated
        /// enum key would throw during type initialization.
        /// </summary>
        private static readonly Dictionary<PATCH_CHARACTER_ENUM, PatchCharacterisation> dictionary = new Dictionary<PATCH_CHARACTER_ENUM, PatchCharacterisation>();

        /// <summary>
        /// Display names are plain strings read once here, some from resources and some literal, so
        /// unlike DeltaAttributeType they are not re-resolved later.
        /// </summary>
        public static readonly PatchCharacterisation Substrate = new PatchCharacterisation(PATCH_CHARACTER_ENUM.SUBSTRATE, LiteralsResx.SUBSTRATE, SelratiaColor.Gray);
        public static readonly PatchCharacterisation NoBlack = new PatchCharacterisation(PATCH_CHARACTER_ENUM.NO_BLACK, "No black", SelratiaColor.Gray);
        public static readonly PatchCharacterisation Pure = new PatchCharacterisation(PATCH_CHARACTER_ENUM.PURE, "Pure", SelratiaColor.Gray);
        public static readonly PatchCharacterisation Fulltone = new PatchCharacterisation(PATCH_CHARACTER_ENUM.FULLTONE, "Fulltone", SelratiaColor.Gray);
        public static readonly PatchCharacterisation CmyGray = new PatchCharacterisation(PATCH_CHARACTER_ENUM.CMY_GRAY, "CMY gray", SelratiaColor.Gray);
        public static readonly PatchCharacterisation Cyan = new PatchCharacterisation(PATCH_CHARACTER_ENUM.CYAN, "Cyan", SelratiaColor.Cyan);
        public static readonly PatchCharacterisation Magenta = new PatchCharacterisation(PATCH_CHARACTER_ENUM.MAGENTA, "Magenta", SelratiaColor.Magenta);
        /// <summary>
        /// Yellow is the only entry with a custom ARGB color.
        /// </summary>
        public static readonly PatchCharacterisation Yellow = new PatchCharacterisation(PATCH_CHARACTER_ENUM.YELLOW, LiteralsResx.YELLOW, SelratiaColor.FromArgb(236, 213, 0));
        public static readonly PatchCharacterisation Black = new PatchCharacterisation(PATCH_CHARACTER_ENUM.BLACK, LiteralsResx.BLACK, SelratiaColor.Black);
        public static readonly PatchCharacterisation SpotColor = new PatchCharacterisation(PATCH_CHARACTER_ENUM.SPOTCOLOR, "SpotColor", SelratiaColor.Gray);
        public static readonly PatchCharacterisation MixColor = new PatchCharacterisation(PATCH_CHARACTER_ENUM.MIXCOLOR, "MixColor", SelratiaColor.Gray);

        private PatchCharacterisation(PATCH_CHARACTER_ENUM patchCharacterEnum, string displayName, SelratiaColor color)
        {
            this.Enum = patchCharacterEnum;
            this.DisplayName = displayName;
            this.Color = color;
            dictionary.Add(patchCharacterEnum, this);
        }

        public PATCH_CHARACTER_ENUM Enum { get; }

        public string DisplayName { get; }

        public SelratiaColor Color { get; }

        /// <summary>
        /// Negative values are rejected outright, so a vector with the sign bit set never matches.
        /// Otherwise any shared bit counts: with value 5 and a member worth 4, 5 &amp; 4 = 4 &gt; 0
        /// gives true, while a member worth 0 never matches.
        /// </summary>
        public static bool Is(int value, PATCH_CHARACTER_ENUM type)
        {
            if (value < 0)
            {
                return false;
            }
            else
            {
                return (value & (int)type) > 0;
            }
        }

        /// <summary>
        /// Only registered members are reported, in the order AllEnums yields them.
        /// </summary>
        public static IList<PATCH_CHARACTER_ENUM> ContainedEnums(int patchCharacterisation)
        {
            var list = new List<PATCH_CHARACTER_ENUM>();
            foreach (var enumValue in AllEnums())
            {
                if (Is(patchCharacterisation, enumValue))
                {
                    list.Add(enumValue);
                }
            }

            return list;
        }
        
        /// <summary>
        /// An empty list gives 0, and repeated members change nothing because OR is idempotent.
        /// </summary>
        public static int CreateBitVector(IList<PATCH_CHARACTER_ENUM> patchCharacterEnums)
        {
            if (patchCharacterEnums == null)
            {
                throw new ArgumentNullException(nameof(patchCharacterEnums));
            }

            int bitVector = 0;
            foreach (PATCH_CHARACTER_ENUM patchCharacterEnum in patchCharacterEnums)
            {
                bitVector = bitVector | (int)patchCharacterEnum;
            }

            return bitVector;
        }

        /// <summary>
        /// Filled on the first AllEnums call; since registration finishes during type
        /// initialization, the cached list matches the dictionary.
        /// </summary>
        private static List<PATCH_CHARACTER_ENUM>? allEnums;

        public static IList<PATCH_CHARACTER_ENUM> AllEnums()
        {
            return allEnums ??= dictionary.Keys.ToList();
        }
        
        /// <summary>
        /// Uses the indexer, so an unregistered value throws KeyNotFoundException instead of
        /// returning a default.
        /// </summary>
        public static PatchCharacterisation FromEnum(PATCH_CHARACTER_ENUM patchCharacterEnum)
        {
            return dictionary[patchCharacterEnum];
        }
    }
}
