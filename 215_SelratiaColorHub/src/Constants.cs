/*
 * Gathers the fixed values the rest of the program shares: database and platform keys, API version
 * tags, setting names with their Guid identifiers and seeded values, and display names for
 * measurement geometries and illuminant/observer pairs. The readonly fields are built once, in
 * textual order, when the class is first used. Each display-name dictionary feeds the DTO list
 * declared right after it, and the Guid fields feed both InitialSettings and UiSettings.
 * UiSettings builds a new set of 11 of those Guids on every read, all of them keys of
 * InitialSettings, so a caller can change the returned set without affecting anyone else. Later
 * initializers read earlier fields, so the order of declarations matters here.
 */
using System.Collections.Generic;
using Selratia.ColorHub.Domain.ColorAggregate;
using Selratia.ColorHub.Domain.Settings;
using Selratia.ColorHub.Dtos;
using System;
using System.Linq;

namespace Selratia.ColorHub
{
    /// <summary>
    /// Static fields run their initializers top to bottom the first time the type is touched. An
    /// exception in any initializer turns every later use of a static field or property into a
    /// TypeInitializationException, so one bad table entry disables the whole class.
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// These are const, so their values are copied into each calling assembly at compile time.
        /// Changing one means rebuilding those callers as well.
        /// </summary>
        public const string PosDatabaseKey = "PosDatabase";
        public const string PosSchema = "pos";
        public const string PosDefaultPlatform = "PosPlatformKey";
        public const string PosLocalPlatform = "local";
        /// <summary>
        /// The limit is on string Length, which counts UTF-16 code units and not user-visible
        /// characters.
        /// </summary>
        public const int MaxShadeNameLength = 50;

        /// <summary>
        /// Version tags for the exporter API, matched as plain text.
        /// </summary>
        public const string ApiExporterV1 = "v1";
        public const string ApiExporterV2 = "v2";

        /// <summary>
        /// Names of the colour-difference weighting settings, each paired with a
        /// ColorimetricDefault Guid below. InitialSettings seeds the CIEDE2000 kL, kC and kH
        /// weights with 1.0, and the CMC l and c factors with 2.0 and 1.0, which gives the common
        /// 2:1 ratio.
        /// </summary>
        public const string DeltaE2000KlSettingName = "Colorimetric default E00 KL";
        public const string DeltaE2000KcSettingName = "Colorimetric default E00 KC";
        public const string DeltaE2000KhSettingName = "Colorimetric default E00 KH";
        public const string DeltaECmcLSettingName = "Colorimetric default CMC L";
        public const string DeltaECmcCSettingName = "Colorimetric default CMC C";

        // Settings for UI
        public static HashSet<Guid> UiSettings =>
            new HashSet<Guid>
            {
                RecipeForwardingUrlOid,
                RecipeForwardingApiKeyOid,
                ShadeForwardingUrlOid,
                ShadeForwardingApiKeyOid,
                AssignmentForwardingUrlOid,
                AssignmentForwardingApiKeyOid,
                ClosedAssignmentCollectionSettingOid,
                RecipeSkuPropertyTypeIdOid,
                ShadeSkuPropertyTypeIdOid,
                RecipeProductPropertyTypeIdOid,
                PhysicalOrPredictedModeOid
            };

        /// <summary>
        /// The closed assignment collection setting appears in both InitialSettings and UiSettings
        /// under ClosedAssignmentCollectionSettingOid.
        /// </summary>
        public const string ClosedAssignmentCollectionSettingName = "Closed Assignment Collection";

        /// <summary>
        /// Recipes, shades and assignments each have a URL and an API-key setting. All six have
        /// their own Oid below and appear in both InitialSettings and UiSettings.
        /// </summary>
        public const string RecipeForwardingUrlSettingName = "Recipe forwarding URL";
        public const string RecipeForwardingApiKeySettingName = "Recipe forwarding API key";
        public const string ShadeForwardingUrlSettingName = "Shade forwarding URL";
        public const string ShadeForwardingApiKeySettingName = "Shade forwarding API key";
        public const string AssignmentForwardingUrlSettingName = "Assignment forwarding URL";
        public const string AssignmentForwardingApiKeySettingName = "Assignment forwarding API key";
        /// <summary>
        /// This value is parsed once during type initialization and is not part of InitialSettings.
        /// </summary>
        public static Guid TemporaryBrandItemPushCollectionId =
            Guid.Parse("1A861C36-D469-4F7A-A76D-774AD03ACF20");

        /// <summary>
        /// Paired with ShadeSkuPushOptionSettingOid and ShadeSkuPropertyTypeIdOid in
        /// InitialSettings. Only the property type setting is also exposed through UiSettings.
        /// </summary>
        public const string ShadeSkuPushOptionSettingsName = "Shade SKU push option";
        public const string ShadeSkuPropertyTypeIdSettingsName = "Shade SKU property type ID";

        /// <summary>
        /// InitialSettings seeds the recipe push option with the text of
        /// RecipeSkuPropertyTypeIdOid, so these two settings are linked by Guid and not by name.
        /// </summary>
        public const string RecipePushOptionSettingName = "Recipe SKU push option";
        public const string RecipeSkuPropertyTypeIdSettingName = "Default SKU property type ID";
        /// <summary>
        /// InitialSettings seeds these illuminant/observer settings with integer enum values
        /// written as text. That is the same format IlluminantObservers uses for its second DTO
        /// value, so a stored setting can be matched to one of its entries.
        /// </summary>
        public const string RgbIlluminantObserverSettingName = "Default Rgb Illuminant Observer";
        public const string DefaultIlluminantObserverSettingName = "Default Illuminant Observer";
        public const string Index1IlluminantObserverSettingName = "Index 1 Illuminant Observer";
        public const string Index2IlluminantObserverSettingName = "Index 2 Illuminant Observer";
        /// <summary>
        /// This setting is seeded with "-1" as text, like every other value in InitialSettings.
        /// </summary>
        public const string DefaultMeasurementGeometrySettingName = "Default Spectrum Condition";
        public const string RecipeProductPropertyTypeIdSettingName = "Recipe product property type ID";

        /// <summary>
        /// This table needs an entry for every MeasurementGeometryEnum value, because
        /// SpecularGeometryTypes looks up each value and a missing key throws KeyNotFoundException
        /// during type initialization. It must also stay declared above that list; otherwise the
        /// list's initializer would find it still null.
        /// </summary>
        public static readonly Dictionary<MeasurementGeometryEnum, string> MeasGeometryDisplayNames =
            new Dictionary<MeasurementGeometryEnum, string>()
            {
                { MeasurementGeometryEnum.Transmittance, "Transmittance" },
                { MeasurementGeometryEnum.D8Sce, "d/8 SCE" },
                { MeasurementGeometryEnum.D8Sci, "d/8 SCI" },
                { MeasurementGeometryEnum.D8SciSce, "d/8 SCI/SCE" },
                { MeasurementGeometryEnum.FortyfiveZero, "45/0" },
                { MeasurementGeometryEnum.Ma3CircularObsolete, "Ma3 Circular (Single sequence compatibility)" },
                { MeasurementGeometryEnum.Ma4CircularObsolete, "Ma4 Circular (Single sequence compatibility)" },
                { MeasurementGeometryEnum.Ma5Obsolete, "Ma5 (Single sequence compatibility)" },
                { MeasurementGeometryEnum.Ma6Obsolete, "Ma6 (Single sequence compatibility)" },
                { MeasurementGeometryEnum.MultiAngle3Circular, "Ma3 Circular" },
                { MeasurementGeometryEnum.MultiAngle4Circular, "Ma4 Circular" },
                { MeasurementGeometryEnum.MultiAngle5, "Ma5" },
                { MeasurementGeometryEnum.MultiAngle6, "Ma6" },
                { MeasurementGeometryEnum.NotDefined, "Not defined" }
            };

        /// <summary>
        /// Enum.GetValues returns the values ordered by their underlying numbers, not by
        /// declaration, and this list keeps that order. Each DTO holds the display name and the
        /// integer value as text. For example, a member whose value is 3 becomes the pair of its
        /// display name and "3".
        /// </summary>
        public static readonly List<SpecularGeometryTypeDto> SpecularGeometryTypes = Enum
            .GetValues(typeof(MeasurementGeometryEnum))
            .Cast<MeasurementGeometryEnum>()
            .Select(
                mg => new SpecularGeometryTypeDto(MeasGeometryDisplayNames[mg], ((int)mg).ToString())
            )
            .ToList();

        /// <summary>
        /// Follows the same rules as the geometry table: one entry per IlluminantObserverEnum
        /// value, declared above IlluminantObservers. Each label is the illuminant, a slash, and
        /// the 2 or 10 degree standard observer.
        /// </summary>
        private static readonly Dictionary<IlluminantObserverEnum, string> IlluminantObserverDisplayNames =
            new Dictionary<IlluminantObserverEnum, string>()
            {
                { IlluminantObserverEnum.D50Two, "D50/2" },
                { IlluminantObserverEnum.D50Ten, "D50/10" },
                { IlluminantObserverEnum.D55Two, "D55/2" },
                { IlluminantObserverEnum.D55Ten, "D55/10" },
                { IlluminantObserverEnum.D65Two, "D65/2" },
                { IlluminantObserverEnum.D65UvCutTwo, "D65 UV Cut/2" },
                { IlluminantObserverEnum.D65UvCutTen, "D65 UV Cut/10" },
                { IlluminantObserverEnum.D65Ten, "D65/10" },
                { IlluminantObserverEnum.D75Two, "D75/2" },
                { IlluminantObserverEnum.D75Ten, "D75/10" },
                { IlluminantObserverEnum.ATwo, "A/2" },
                { IlluminantObserverEnum.ATen, "A/10" },
                { IlluminantObserverEnum.CTwo, "C/2" },
                { IlluminantObserverEnum.CTen, "C/10" },
                { IlluminantObserverEnum.F2Two, "F/2" },
                { IlluminantObserverEnum.F2Ten, "F/10" },
                { IlluminantObserverEnum.F7Two, "F7/2" },
                { IlluminantObserverEnum.F7Ten, "F7/10" },
                { IlluminantObserverEnum.F11Two, "F11/2" },
                { IlluminantObserverEnum.F11Ten, "F11/10" },
                { IlluminantObserverEnum.NaTwo, "Na/2" },
                { IlluminantObserverEnum.NaTen, "Na/10" },
                { IlluminantObserverEnum.Ul30Two, "Ul 30/2" },
                { IlluminantObserverEnum.Ul30Ten, "Ul 30/10" },
                { IlluminantObserverEnum.LedB1Two, "LED B1/2" },
                { IlluminantObserverEnum.LedB1Ten, "LED B1/10" },
                { IlluminantObserverEnum.LedB2Two, "LED B2/2" },
                { IlluminantObserverEnum.LedB2Ten, "LED B2/10" },
                { IlluminantObserverEnum.LedB3Two, "LED B3/2" },
                { IlluminantObserverEnum.LedB3Ten, "LED B3/10" },
                { IlluminantObserverEnum.LedB4Two, "LED B4/2" },
                { IlluminantObserverEnum.LedB4Ten, "LED B4/10" },
                { IlluminantObserverEnum.LedB5Two, "LED B5/2" },
                { IlluminantObserverEnum.LedB5Ten, "LED B5/10" },
                { IlluminantObserverEnum.LedBh1Two, "LED BH1/2" },
                { IlluminantObserverEnum.LedBh1Ten, "LED BH1/10" },
                { IlluminantObserverEnum.LedRgb1Two, "LED RGB1/2" },
                { IlluminantObserverEnum.LedRgb1Ten, "LED RGB1/10" },
                { IlluminantObserverEnum.LedV1Two, "LED V1/2" },
                { IlluminantObserverEnum.LedV1Ten, "LED V1/10" },
                { IlluminantObserverEnum.LedV2Two, "LED V2/2" },
                { IlluminantObserverEnum.LedV2Ten, "LED V2/10" },
                { IlluminantObserverEnum.HorizonTwo, "Horizon/2" },
                { IlluminantObserverEnum.HorizonTen, "Horizon/10" }
            };

        /// <summary>
        /// Built the same way as SpecularGeometryTypes. A stored illuminant setting such as "7"
        /// matches the DTO whose second value is "7".
        /// </summary>
        public static readonly List<IlluminantObserverDto> IlluminantObservers = Enum
            .GetValues(typeof(IlluminantObserverEnum))
            .Cast<IlluminantObserverEnum>()
            .Select(
                io => new IlluminantObserverDto(IlluminantObserverDisplayNames[io], ((int)io).ToString())
            )
            .ToList();

        /// <summary>
        /// These are the fixed identities of the settings and the keys of InitialSettings and
        /// UiSettings, so changing one gives that setting a different identity. They must stay
        /// above InitialSettings. If they came after it, they would still be Guid.Empty when it
        /// runs, and the second Guid.Empty key would make the dictionary throw ArgumentException
        /// for a duplicate.
        /// </summary>
        public static readonly Guid ClosedAssignmentCollectionSettingOid =
            Guid.Parse("291d1fc8-e324-4bab-921f-8b23cd2d4e1b");
        public static readonly Guid ShadeForwardingUrlOid =
            Guid.Parse("4163f70d-04d3-4afc-b24b-eb6119faf322");
        public static readonly Guid ShadeForwardingApiKeyOid =
            Guid.Parse("8b8acb9e-6b05-41ac-9aba-56273ab1c9d0");
        public static readonly Guid RecipeForwardingUrlOid =
            Guid.Parse("ac942305-6a65-4638-b7a8-c83d3b0bd60a");
        public static readonly Guid RecipeForwardingApiKeyOid =
            Guid.Parse("866f4db7-37c1-4b04-9e29-914a96923537");
        public static readonly Guid AssignmentForwardingUrlOid =
            Guid.Parse("b2da6fde-4e25-49d8-bc03-3feffbc89568");
        public static readonly Guid AssignmentForwardingApiKeyOid =
            Guid.Parse("a9533016-144d-42c6-bfb0-19fda4181d91");
        public static readonly Guid RecipePushOptionSettingOid = Guid.Parse("24aa7af9-8ddf-474e-ad76-7514f514182d");
        public static readonly Guid RecipeSkuPropertyTypeIdOid = Guid.Parse("90b265f3-da10-4cfb-82af-f6850f80ec5f");
        public static readonly Guid ShadeSkuPushOptionSettingOid = Guid.Parse("05079517-8CE6-4FBA-895A-D139F6CBA690");
        public static readonly Guid ShadeSkuPropertyTypeIdOid = Guid.Parse("F05C8796-4E45-4B3B-A225-406DB69AB4E4");
        public static readonly Guid DefaultMeasurementGeometryOid = Guid.Parse("B09CEDDB-6B66-4E6B-B2FC-1ED06797F3E4");
        public static readonly Guid RgbIlluminantObserverOid = Guid.Parse("E512C433-989C-4121-96DE-BA2C83171DD6");
        public static readonly Guid DefaultIlluminantObserverOid = Guid.Parse("FEDA6ABC-4C4A-4B05-B02B-4D387633E1F8");
        public static readonly Guid Index1IlluminantObserverOid = Guid.Parse("E221A644-DDBC-45CD-8683-E8C16FCD7979");
        public static readonly Guid Index2IlluminantObserverOid = Guid.Parse("1E814C0E-2683-48DE-A1BE-E25888A2F01D");
        /// <summary>
        /// The mixed letter case across these strings makes no difference. Guid.Parse is
        /// case-insensitive, and ToString always renders lower case.
        /// </summary>
        public static readonly Guid ColorimetricDefaultE00KlOid = Guid.Parse("262396A4-4DA7-4E2B-9A77-6A0040B8C004");
        public static readonly Guid ColorimetricDefaultE00KcOid = Guid.Parse("1399899B-CEC1-4445-87EC-E4D6A4B75F25");
        public static readonly Guid ColorimetricDefaultE00KhOid = Guid.Parse("767294A2-8A75-4C1F-A289-D929999086CA");
        public static readonly Guid ColorimetricDefaultCmcLOid = Guid.Parse("454206DE-5D06-4628-8AA5-E810B2CEBE1C");
        public static readonly Guid ColorimetricDefaultCmcCOid = Guid.Parse("EC1A78D4-7E55-4B32-BA0D-BAB571D2786E");
        public static readonly Guid RecipeProductPropertyTypeIdOid = Guid.Parse("613b24cc-3b5f-4f9d-949b-3d4da005d8bd");
        public static readonly Guid PhysicalOrPredictedModeOid = Guid.Parse("5ba5efc6-84c4-4401-a3c5-bb041070a322");

        /// <summary>
        /// Holds the default Setting for each known setting, keyed by its Oid, 23 entries in all.
        /// Every value is a string whatever it represents: numbers appear as text such as "1.0" or
        /// "19". The recipe push option holds RecipeSkuPropertyTypeIdOid.ToString(), which is
        /// "90b265f3-da10-4cfb-82af-f6850f80ec5f". Repeating a key here would throw during type
        /// initialization.
        /// </summary>
        public static readonly Dictionary<Guid, Setting> InitialSettings = new Dictionary<Guid, Setting>() {
            {
                ClosedAssignmentCollectionSettingOid,
                new Setting(ClosedAssignmentCollectionSettingOid, ClosedAssignmentCollectionSettingName, "")
            },
            {
                RecipeForwardingUrlOid,
                new Setting(RecipeForwardingUrlOid, RecipeForwardingUrlSettingName, "")
            },
            {
                RecipeForwardingApiKeyOid,
                new Setting(RecipeForwardingApiKeyOid, RecipeForwardingApiKeySettingName, "")
            },
            {
                AssignmentForwardingUrlOid,
                new Setting(AssignmentForwardingUrlOid, AssignmentForwardingUrlSettingName, "")
            },
            {
                AssignmentForwardingApiKeyOid,
                new Setting(AssignmentForwardingApiKeyOid, AssignmentForwardingApiKeySettingName, "")
            },
            {
                ShadeForwardingUrlOid,
                new Setting(ShadeForwardingUrlOid, ShadeForwardingUrlSettingName, "")
            },
            {
                ShadeForwardingApiKeyOid,
                new Setting(ShadeForwardingApiKeyOid, ShadeForwardingApiKeySettingName, "")
            },
            {
                ShadeSkuPushOptionSettingOid,
                new Setting(ShadeSkuPushOptionSettingOid, ShadeSkuPushOptionSettingsName, "")
            },
            {
                ShadeSkuPropertyTypeIdOid,
                new Setting(ShadeSkuPropertyTypeIdOid, ShadeSkuPropertyTypeIdSettingsName, "")
            },
            {
                RecipePushOptionSettingOid,
                new Setting(RecipePushOptionSettingOid, RecipePushOptionSettingName, RecipeSkuPropertyTypeIdOid.ToString())
            },
            {
                RecipeSkuPropertyTypeIdOid,
                new Setting(RecipeSkuPropertyTypeIdOid, RecipeSkuPropertyTypeIdSettingName, "")
            },
            {
                DefaultMeasurementGeometryOid,
                new Setting(DefaultMeasurementGeometryOid, DefaultMeasurementGeometrySettingName, "-1")
            },
            {
                ColorimetricDefaultE00KlOid,
                new Setting(ColorimetricDefaultE00KlOid, DeltaE2000KlSettingName, "1.0")
            },
            {
                ColorimetricDefaultE00KcOid,
                new Setting(ColorimetricDefaultE00KcOid, DeltaE2000KcSettingName, "1.0")
            },
            {
                ColorimetricDefaultE00KhOid,
                new Setting(ColorimetricDefaultE00KhOid, DeltaE2000KhSettingName, "1.0")
            },
            {
                ColorimetricDefaultCmcLOid,
                new Setting(ColorimetricDefaultCmcLOid, DeltaECmcLSettingName, "2.0")
            },
            {
                ColorimetricDefaultCmcCOid,
                new Setting(ColorimetricDefaultCmcCOid, DeltaECmcCSettingName, "1.0")
            },
            {
                RgbIlluminantObserverOid,
                new Setting(RgbIlluminantObserverOid, RgbIlluminantObserverSettingName, "4")
            },
            {
                DefaultIlluminantObserverOid,
                new Setting(DefaultIlluminantObserverOid, DefaultIlluminantObserverSettingName, "7")
            },
            {
                Index1IlluminantObserverOid,
                new Setting(Index1IlluminantObserverOid, Index1IlluminantObserverSettingName, "19")
            },
            {
                Index2IlluminantObserverOid,
                new Setting(Index2IlluminantObserverOid, Index2IlluminantObserverSettingName, "11")
            },
            {
                RecipeProductPropertyTypeIdOid,
                new Setting(RecipeProductPropertyTypeIdOid, RecipeProductPropertyTypeIdSettingName, "")
            },
            {
                PhysicalOrPredictedModeOid,
                new Setting(PhysicalOrPredictedModeOid, PhysicalOrPredictedModeSettingName, "0")
            }
        };

        /// <summary>
        /// These Guids are parsed once at type initialization. Guid.Parse throws FormatException on
        /// a malformed string, which would surface as a TypeInitializationException.
        /// </summary>
        public static readonly Guid RecipeIdKey = Guid.Parse("4dcc3750-b7e3-465d-8422-5f243b21212c");
        public static readonly Guid SampleIdKey = Guid.Parse("5DE06BBD-9D92-4B28-A4E9-CBEF0D1678B1");
        /// <summary>
        /// This is static readonly rather than const, so callers read 10000 at run time instead of
        /// having it copied into them when compiled.
        /// </summary>
        public static readonly int BatchSize = 10000;
        // This should be enough time to process a very large set of data.
        public static readonly TimeSpan DispatchTimeOut = TimeSpan.FromDays(2);
        /// <summary>
        /// Because this is a const fixed at compile time, InitialSettings can use it even though it
        /// is declared later in the class. A static readonly field in the same place would still be
        /// null when InitialSettings runs.
        /// </summary>
        public const string PhysicalOrPredictedModeSettingName = "Physical Or Predicted Mode";

        // Assignment search related
        public const string SortOrderDescending = "descend";
        /// <summary>
        /// Default number of results, 20, for the POS production recipe search. As a const, it is
        /// compiled into each caller.
        /// </summary>
        public const int DefaultPosProductionRecipeSearchNumResults = 20;
    }
}
