/*
 * Defines a closed set of attribute tags, each pairing an AttributeTagEnum value with a delegate
 * that yields its display text. Every instance is built by the private constructor, which
 * registers it in a static dictionary keyed by the enum value. FromEnum and AllTags only read that
 * registry. Static field initializers run in textual order, so the dictionary exists before the
 * first tag is created, and the registry is complete once the type has initialized. Display text
 * is produced by the delegate on each read rather than fixed at type initialization.
 */
using System;
using System.Collections.Generic;
using Selratia.Localization.Abstractions;

namespace Selratia.Domain.Constants
{
    public class AttributeTag
    {
        /// <summary>
        /// Registry of every tag, keyed by its enum value. It must stay declared above the tag
        /// fields: initializers run top to bottom, and a tag created before this field is assigned
        /// would call Add on null and fail type initialization. Two tags sharing one enum value
        /// would make Add throw during type initialization in the same way.
        /// </summary>
        private static readonly Dictionary<AttributeTagEnum, AttributeTag> Dictionary = new();

        /// <summary>
        /// Each field below is one tag. Its lambda is only stored here, not run, so a missing or
        /// failing resource surfaces when DisplayName is read, not when the class loads.
        /// </summary>
        public static readonly AttributeTag ColorCoordinate = new(
            AttributeTagEnum.ColorCoordinate,
            () => LiteralsResx.COLOR_COORDINATES);

        public static readonly AttributeTag ColorDifference = new(
            AttributeTagEnum.ColorDifference,
            () => LiteralsResx.ColorDifference);

        public static readonly AttributeTag Index = new(
            AttributeTagEnum.Index,
            () => LiteralsResx.Index);

        public static readonly AttributeTag StrengthAndDepth = new(
            AttributeTagEnum.StrengthAndDepth,
            () => LiteralsResx.StrengthAndDepth);

        public static readonly AttributeTag PrintingIndustry = new(
            AttributeTagEnum.PrintingIndustry,
            () => LiteralsResx.PrintingIndustry);

        public static readonly AttributeTag TransparencyContrastOpacity = new(
            AttributeTagEnum.TransparencyContrastOpacity,
            () => LiteralsResx.TransparencyContrastOpacity);

        public static readonly AttributeTag Info = new(
            AttributeTagEnum.Info,
            () => LiteralsResx.Info);

        public static readonly AttributeTag CustomProperties = new(
            AttributeTagEnum.CustomProperties,
            () => LiteralsResx.CustomProperties);

        public static readonly AttributeTag Whiteness = new(
            AttributeTagEnum.Whiteness,
            () => LiteralsResx.Whiteness);

        public static readonly AttributeTag Yellowness = new(
            AttributeTagEnum.Yellowness,
            () => LiteralsResx.Yellowness);

        public static readonly AttributeTag Strength = new(
            AttributeTagEnum.Strength,
            () => LiteralsResx.Strength);

        public static readonly AttributeTag Whitebase = new(
            AttributeTagEnum.Whitebase,
            () => LiteralsResx.Whitebase);

        public static readonly AttributeTag Hunter = new(
            AttributeTagEnum.Hunter,
            () => LiteralsResx.Hunter);

        public static readonly AttributeTag Fmc2 = new(
            AttributeTagEnum.Fmc2,
            () => LiteralsResx.FMC2);

        public static readonly AttributeTag Cie94 = new(
            AttributeTagEnum.Cie94, 
            () => LiteralsResx.CIE94);

        public static readonly AttributeTag Cmc = new(
            AttributeTagEnum.Cmc, 
            () => LiteralsResx.CMC);

        public static readonly AttributeTag Din99 = new(
            AttributeTagEnum.Din99, 
            () => LiteralsResx.DIN99);

        /// <summary>
        /// The field name and the enum member differ here (Cie2000 versus CieDe2000);
        /// FromEnum(AttributeTagEnum.CieDe2000) returns this instance.
        /// </summary>
        public static readonly AttributeTag Cie2000 = new(
            AttributeTagEnum.CieDe2000,
            () => LiteralsResx.CIEDE2000);

        public static readonly AttributeTag Assessment = new(
            AttributeTagEnum.Assessment, 
            () => LiteralsResx.Assessment);

        public static readonly AttributeTag OverBlack= new(
            AttributeTagEnum.OverBlack,
            () => LiteralsResx.OverBlack);

        public static readonly AttributeTag Lab = new(
            AttributeTagEnum.Lab,
            () => LiteralsResx.Lab);

        public static readonly AttributeTag Xyz = new(
            AttributeTagEnum.Xyz,
            () => LiteralsResx.XYZ);

        public static readonly AttributeTag Rgb = new(
            AttributeTagEnum.Rgb,
            () => LiteralsResx.RGB);

        public static readonly AttributeTag Metamerism = new(
            AttributeTagEnum.Metamerism, 
            () => LiteralsResx.Metamerism); 

        public static readonly AttributeTag Jetness = new(
            AttributeTagEnum.Jetness,
            () => LiteralsResx.Jetness); 

        public static readonly AttributeTag Smartmatch = new(
            AttributeTagEnum.Smartmatch,
            () => LiteralsResx.SMARTMATCH); 

        public static readonly AttributeTag ColorInconstancy = new(
            AttributeTagEnum.ColorInconstancy,
            () => LiteralsResx.ColorInconstancy);

        public static readonly AttributeTag Scale = new(
            AttributeTagEnum.Scale,
            () => LiteralsResx.Scale);

        public static readonly AttributeTag Tint = new(
            AttributeTagEnum.Tint,
            () => LiteralsResx.Tint);

        public static readonly AttributeTag Texture = new(
            AttributeTagEnum.Texture,
            () => LiteralsResx.Texture);

        public static readonly AttributeTag Undertone = new(
            AttributeTagEnum.Undertone,
            () => LiteralsResx.Undertone);

        public static readonly AttributeTag Verbal = new(
            AttributeTagEnum.Verbal,
            () => LiteralsResx.Verbal);

        public static readonly AttributeTag Density = new(
            AttributeTagEnum.Density,
            () => LiteralsResx.Density);

        /// <summary>
        /// Exposed as DotGain but keyed by AttributeTagEnum.Tvi, so lookups by enum must use Tvi to
        /// reach it.
        /// </summary>
        public static readonly AttributeTag DotGain = new(
            AttributeTagEnum.Tvi,
            () => LiteralsResx.TVI);

        public static readonly AttributeTag Contrast = new(
            AttributeTagEnum.Contrast,
            () => LiteralsResx.CONTRAST);

        public static readonly AttributeTag Opacity = new(
            AttributeTagEnum.Opacity,
            () => LiteralsResx.Opacity);

        public static readonly AttributeTag Transparency = new(
            AttributeTagEnum.Transparency,
            () => LiteralsResx.Transparency);

        public static readonly AttributeTag Delta = new(
            AttributeTagEnum.Delta,
            () => LiteralsResx.Delta);

        public static readonly AttributeTag NoDelta = new(
            AttributeTagEnum.NoDelta,
            () => LiteralsResx.NoDelta);

        public static readonly AttributeTag Automotive = new(
            AttributeTagEnum.Automotive,
            () => LiteralsResx.Automotive);

        /// <summary>
        /// Returns a fixed English string instead of a resource entry, so this name is the same in
        /// every language.
        /// </summary>
        public static readonly AttributeTag Extended = new(
            AttributeTagEnum.Extended,
            () => "Extended");

        public static readonly AttributeTag CorrectionFactor = new(
            AttributeTagEnum.CorrectionFactor,
            () => LiteralsResx.CorrectionFactor);

        public static readonly AttributeTag Depth = new(
            AttributeTagEnum.Depth,
            () => LiteralsResx.Depth);

        public static readonly AttributeTag ColorStrength = new(
            AttributeTagEnum.ColorStrength,
            () => LiteralsResx.ColorStrength);

        public static readonly AttributeTag DeltaColorStrength = new(
            AttributeTagEnum.DeltaColorStrength,
            () => LiteralsResx.DeltaColorStrength);

        public static readonly AttributeTag WhiteBaseStrength = new(
            AttributeTagEnum.WhiteBaseStrength,
            () => LiteralsResx.WhiteBaseStrength);

        public static readonly AttributeTag WhiteBaseCorrectionFactor = new(
            AttributeTagEnum.WhiteBaseCorrectionFactor,
            () => LiteralsResx.WhiteBaseCorrectionFactor);

        public static readonly AttributeTag DeltaWhiteBaseStrength = new(
            AttributeTagEnum.DeltaWhiteBaseStrength,
            () => LiteralsResx.DeltaWhiteBaseStrength);

        public static readonly AttributeTag Wavelength = new(
            AttributeTagEnum.Wavelength,
            () => LiteralsResx.WAVELENGTH);

        public static readonly AttributeTag SpectrumConditions = new(
            AttributeTagEnum.SpectrumConditions,
            () => LiteralsResx.SpectrumConditions);

        public static readonly AttributeTag JobInfo = new(
            AttributeTagEnum.JobInfo,
            () => LiteralsResx.JobInfo);
        
        public static readonly AttributeTag SampleInfo = new(
            AttributeTagEnum.SampleInfo,
            () => LiteralsResx.SampleInfo);

        public static readonly AttributeTag Haze = new(
            AttributeTagEnum.Haze,
            () => LiteralsResx.Haze);
        public static readonly AttributeTag Brightness = new(
            AttributeTagEnum.Brightness,
            () => LiteralsResx.Brightness);
        public static readonly AttributeTag Chroma = new(
            AttributeTagEnum.Chroma,
            () => LiteralsResx.Chroma);

        public static readonly AttributeTag TargetPosition = new(
            AttributeTagEnum.TargetPosition,
            () => LiteralsResx.TargetPosition);

        // Attribute selection tree; like Extended, the spectral standard
        // tag has no resource and shows a literal name.
        public static readonly AttributeTag SpectralStandard = new(
            AttributeTagEnum.SpectralStandard,
            () => "Spectral Standard");

        // Attribute selection tree
        public static readonly AttributeTag External = new(
            AttributeTagEnum.External,
            () => LiteralsResx.External);

        /// <summary>
        /// Private, so the static fields are the only instances. Registering here ties creation to
        /// the registry, so adding a tag only needs a new field with an enum value not yet used.
        /// </summary>
        private AttributeTag(AttributeTagEnum tag, Func<string> displayNameDelegate )
        {
            this.TagEnum = tag;
            this.DisplayNameDelegate = displayNameDelegate;
            Dictionary.Add(this.TagEnum, this);
        }

        private Func<string> DisplayNameDelegate { get; }

        /// <summary>
        /// Invokes the stored delegate on every access; nothing is cached, so two reads can return
        /// different text if the delegate's source changes between them.
        /// </summary>
        public string DisplayName => this.DisplayNameDelegate.Invoke();

        /// <summary>
        /// Key under which this tag is registered; FromEnum(tag.TagEnum) returns this same
        /// instance.
        /// </summary>
        public AttributeTagEnum TagEnum { get; }

        /// <summary>
        /// Looks up the registered tag. An enum value with no field above is not in the dictionary,
        /// so the indexer throws KeyNotFoundException.
        /// </summary>
        public static AttributeTag FromEnum(AttributeTagEnum tag)
        {
            return Dictionary[tag];
        }

        /// <summary>
        /// Copies the dictionary values into a new list, so callers get a snapshot they cannot use
        /// to alter the registry. The list holds one entry per tag field.
        /// </summary>
        public static IReadOnlyList<AttributeTag> AllTags()
        {
            return new List<AttributeTag>(Dictionary.Values);
        }
    }
}
