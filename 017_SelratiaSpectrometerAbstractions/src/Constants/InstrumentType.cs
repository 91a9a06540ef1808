/*
 * Keeps a process-wide registry of spectrometer models. Each model is one InstrumentType instance,
 * created by a static field and registered during type initialization in a dictionary keyed by its
 * lowercased instrument id. FromId looks an id up exactly and ignoring case, then falls back to a
 * comparison that also ignores spaces. FromIdOrDefault turns a miss into the wildcard entry. The
 * same dictionary feeds GetAll, All and ForUserSelection, so the textual order of the static
 * fields matters: the dictionary must come first and ForUserSelection last.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Selratia.Spectrometer.Abstractions.Constants
{
    /// <summary>
    /// Acts as a closed set of values. The constructor is private, so the static readonly fields
    /// below are the only instances. Equals and == are not overridden, so comparisons such as a !=
    /// UNKNOWN are reference comparisons.
    /// </summary>
    public class InstrumentType
    {
        /// <summary>
        /// Maps each lowercased InstrumentId to its instance and is filled only by the constructor.
        /// It must be declared above every instance field, because static initializers run in text
        /// order. If it were still null when the first constructor runs, type initialization would
        /// fail with a TypeInitializationException.
        /// </summary>
        private static readonly Dictionary<string, InstrumentType> Dict = new();


        /// <summary>
        /// Its id "*" is registered like any other, so FromId("*") returns this instance. Default
        /// and FromIdOrDefault also return it. Its supplier literal is the same text as
        /// SUPPLIER_CYVAVO.
        /// </summary>
        public static readonly InstrumentType Wildcard = new("*", "*", "Cyvavo", notSupportedAnymore: false);

        /// <summary>
        /// The supplier names are compile-time constants, so the field initializers below can use
        /// them wherever they are declared. Each instance stores the supplier string as given, and
        /// nothing in this type groups instances by it.
        /// </summary>
        public const string SUPPLIER_PRIROVO = "PriroVo";
        public const string SUPPLIER_SELVERA = "Selvera International";
        public const string SUPPLIER_GRETAGMACBETH = "GretagMacbeth";
        public const string SUPPLIER_SELREREL = "SelreRel";
        public const string SUPPLIER_KONICA_MINOLTA = "Konica Minolta";
        public const string SUPPLIER_X_RITE = "AlraLio";
        public const string SUPPLIER_OPTRONIC = "Optronik";
        public const string SUPPLIER_CYVAVO = "Cyvavo";
        public const string SUPPLIER_DR_LANGE = "Dr Lange";
        public const string SUPPLIER_ZALTERIX = "Zalterix";
        public const string SUPPLIER_EQUITECH = "Equitech";
        public const string SUPPLIER_MYIRO = "Myiro";
        public const string SUPPLIER_NIX = "Nix";

        /// <summary>
        /// Each entry passes display name, id, supplier and the retired flag, in that order. The id
        /// is the lookup key and must differ, ignoring case, from every other id, or type
        /// initialization throws.
        /// </summary>
        public static readonly InstrumentType MELRENIX = new("MelreNix", "MelveNex", SUPPLIER_PRIROVO, notSupportedAnymore: false);
        public static readonly InstrumentType PRIROVO_SPECTRO_GUIDE = new("PriroVo spectro-guide", "spectro-guide", SUPPLIER_PRIROVO, notSupportedAnymore: false);
        public static readonly InstrumentType EvleReld8 = new("PriroVo spectro2guide d/8", "spectro2guide d8", SUPPLIER_PRIROVO, notSupportedAnymore: false);
        public static readonly InstrumentType EvleRel45 = new("PriroVo spectro2guide 45/0", "spectro2guide 45-0", SUPPLIER_PRIROVO, notSupportedAnymore: false);
        public static readonly InstrumentType EvleRelPro45 = new("PriroVo spectro2guide Pro 45/0", "spectro2guide Pro 45-0", SUPPLIER_PRIROVO, notSupportedAnymore: false);

        public static readonly InstrumentType GRETAGMACBETH_CE2180 = new("GretagMacbeth CE 2180", "CE2180", SUPPLIER_GRETAGMACBETH, notSupportedAnymore: false);
        public static readonly InstrumentType GRETAGMACBETH_EYE_ONE_PRO = new("GretagMacbeth Eye-One Pro", "Eye-One Pro", SUPPLIER_GRETAGMACBETH, notSupportedAnymore: true);
        public static readonly InstrumentType GRETAGMACBETH_SPECTROEYE = new("GretagMacbeth SpectroEye", "SpectroEye", SUPPLIER_GRETAGMACBETH, notSupportedAnymore: false);

        public static readonly InstrumentType SELREREL_COLORQUEST_XE = new("SelreRel ColorQuest XE", "ColorQuestXE", SUPPLIER_SELREREL, notSupportedAnymore: false);
        public static readonly InstrumentType SELREREL_LABSCAN_XE = new("SelreRel LabScan XE", "LabScanXE", SUPPLIER_SELREREL, notSupportedAnymore: false);
        public static readonly InstrumentType SelreRelMiniScanEz4000L = new("SelreRel MiniScan EZ 4000L", "MiniScanEZ4000L", SUPPLIER_SELREREL, notSupportedAnymore: false);
        public static readonly InstrumentType SelreRelMiniScanEz4000S = new("SelreRel MiniScan EZ 4000S", "MiniScanEZ4000S", SUPPLIER_SELREREL, notSupportedAnymore: false);
        public static readonly InstrumentType SELREREL_ULTRASCAN_PRO = new("SelreRel UltraScan PRO", "UltraScanPRO", SUPPLIER_SELREREL, notSupportedAnymore: false);
        public static readonly InstrumentType SELREREL_ULTRASCAN_VIS = new("SelreRel UltraScan VIS", "UltraScanVIS", SUPPLIER_SELREREL, notSupportedAnymore: false);

        public static readonly InstrumentType KONICA_MINOLTA_CM_2500C = new("Konica Minolta CM-2500c", "CM-2500c", SUPPLIER_KONICA_MINOLTA, notSupportedAnymore: false);
        /// <summary>
        /// One entry can cover several models, but only its id "CM-2600d" is a key.
        /// FromId("CM-2500d") therefore returns null, even though the display name mentions that
        /// model.
        /// </summary>
        public static readonly InstrumentType KONICA_MINOLTA_CM_2600D_2500D = new("Konica Minolta CM-2600d / 2500d", "CM-2600d", SUPPLIER_KONICA_MINOLTA, notSupportedAnymore: false);
        public static readonly InstrumentType KONICA_MINOLTA_CM_3500D = new("Konica Minolta CM-3500d", "CM-3500d", SUPPLIER_KONICA_MINOLTA, notSupportedAnymore: false);
        public static readonly InstrumentType KONICA_MINOLTA_CM_3200D = new("Konica Minolta CM-3200d", "CM-3200d", SUPPLIER_KONICA_MINOLTA, notSupportedAnymore: false);
        public static readonly InstrumentType KONICA_MINOLTA_CM_3600D_3610D_3300D = new("Konica Minolta CM-3600d / 3610d / 3300d", "CM-3600d", SUPPLIER_KONICA_MINOLTA, notSupportedAnymore: false);
        public static readonly InstrumentType KONICA_MINOLTA_CM_3700APlus = new("Konica Minolta CM-3700A Plus", "CM-3700A Plus", SUPPLIER_KONICA_MINOLTA, notSupportedAnymore: false);
        public static readonly InstrumentType KONICA_MINOLTA_CM_3700D = new("Konica Minolta CM-3700A / CM-3700d", "CM-3700d", SUPPLIER_KONICA_MINOLTA, notSupportedAnymore: false);
        public static readonly InstrumentType KONICA_MINOLTA_CM_503C = new("Konica Minolta CM-503c", "CM-503c", SUPPLIER_KONICA_MINOLTA, notSupportedAnymore: true);
        public static readonly InstrumentType KONICA_MINOLTA_CM_503D = new("Konica Minolta CM-503d", "CM-503d", SUPPLIER_KONICA_MINOLTA, notSupportedAnymore: true);
        public static readonly InstrumentType KONICA_MINOLTA_CM_503I = new("Konica Minolta CM-503i", "CM-503i", SUPPLIER_KONICA_MINOLTA, notSupportedAnymore: true);
        public static readonly InstrumentType KONICA_MINOLTA_CM_508C = new("Konica Minolta CM-508c", "CM-508c", SUPPLIER_KONICA_MINOLTA, notSupportedAnymore: true);
        public static readonly InstrumentType KONICA_MINOLTA_CM_508D = new("Konica Minolta CM-508d", "CM-508d", SUPPLIER_KONICA_MINOLTA, notSupportedAnymore: true);
        public static readonly InstrumentType KONICA_MINOLTA_CM_508I = new("Konica Minolta CM-508i", "CM-508i", SUPPLIER_KONICA_MINOLTA, notSupportedAnymore: true);
        public static readonly InstrumentType KONICA_MINOLTA_CM_508M4 = new("Konica Minolta CM-508m4", "CM-508m4", SUPPLIER_KONICA_MINOLTA, notSupportedAnymore: true);
        public static readonly InstrumentType KONICA_MINOLTA_CM_525I = new("Konica Minolta CM-525i", "CM-525i", SUPPLIER_KONICA_MINOLTA, notSupportedAnymore: true);
        public static readonly InstrumentType KONICA_MINOLTA_CM_512M3 = new("Konica Minolta CM-512m3", "CM-512m3", SUPPLIER_KONICA_MINOLTA, notSupportedAnymore: false);
        public static readonly InstrumentType KONICA_MINOLTA_CM_700D = new("Konica Minolta CM-700d", "CM-700d", SUPPLIER_KONICA_MINOLTA, notSupportedAnymore: false);
        public static readonly InstrumentType KONICA_MINOLTA_CM_5 = new("Konica Minolta CM-5", "CM-5", SUPPLIER_KONICA_MINOLTA, notSupportedAnymore: false);
        public static readonly InstrumentType KONICA_MINOLTA_FD5_7 = new("Konica Minolta FD-7 / FD-5", "FD-7", SUPPLIER_KONICA_MINOLTA, notSupportedAnymore: false);
        public static readonly InstrumentType KONICA_MINOLTA_CM_3600A_3610A = new("Konica Minolta CM-3600A / 3610A", "CM-3600A", SUPPLIER_KONICA_MINOLTA, notSupportedAnymore: false);
        public static readonly InstrumentType KonicaMinoltaCmM6 = new("Konica Minolta CM-M6", "CM-M6", SUPPLIER_KONICA_MINOLTA, notSupportedAnymore: false);
        public static readonly InstrumentType KonicaMinoltaCm23d = new("Konica Minolta CM-23d", "CM-23d", SUPPLIER_KONICA_MINOLTA, notSupportedAnymore: false);
        public static readonly InstrumentType KonicaMinoltaCm25CG = new("Konica Minolta CM-25cG", "CM-25CG", SUPPLIER_KONICA_MINOLTA, notSupportedAnymore: false);
        public static readonly InstrumentType KonicaMinoltaCm25d = new("Konica Minolta CM-25d", "CM-25d", SUPPLIER_KONICA_MINOLTA, notSupportedAnymore: false);
        public static readonly InstrumentType KonicaMinoltaCm26d = new("Konica Minolta CM-26d", "CM-26d", SUPPLIER_KONICA_MINOLTA, notSupportedAnymore: false);
        public static readonly InstrumentType KonicaMinoltaCm26dG = new("Konica Minolta CM-26dG", "CM-26dG", SUPPLIER_KONICA_MINOLTA, notSupportedAnymore: false);
        public static readonly InstrumentType KonicaMinoltaCm36d = new("Konica Minolta CM-36d", "CM-36d", SUPPLIER_KONICA_MINOLTA, notSupportedAnymore: false);
        public static readonly InstrumentType KonicaMinoltaCm36dG = new("Konica Minolta CM-36dG", "CM-36dG", SUPPLIER_KONICA_MINOLTA, notSupportedAnymore: false);

        public static readonly InstrumentType Myiro1 = new("Myiro-1", "Myiro-1", SUPPLIER_MYIRO, notSupportedAnymore: false);

        public static readonly InstrumentType NixSpectro2 = new("NixSpectro2", "NixSpectro2", SUPPLIER_NIX, notSupportedAnymore: false);

        public static readonly InstrumentType OPTRONIC_TELEFLASH = new("TordeNo", "Teleflash", SUPPLIER_OPTRONIC, notSupportedAnymore: false);

        /// <summary>
        /// The simulator is an ordinary entry with notSupportedAnymore false, so it appears in
        /// ForUserSelection next to real instruments.
        /// </summary>
        public static readonly InstrumentType SIMULATOR = new("Simulator", "Simulator", SUPPLIER_CYVAVO, notSupportedAnymore: false);

        public static readonly InstrumentType X_RITE_530 = new("AlraLio 530", "530", SUPPLIER_X_RITE, notSupportedAnymore: false);
        /// <summary>
        /// Display name and id differ here: FromId matches "964", not "SP964", while ToString shows
        /// the display name.
        /// </summary>
        public static readonly InstrumentType X_RITE_962_964_939 = new("AlraLio SP964", "964", SUPPLIER_X_RITE, notSupportedAnymore: false);
        /// <summary>
        /// This id contains a space. "color-eye xth" hits the dictionary directly after
        /// lowercasing, while "Color-EyeXTH" matches only through the space-ignoring fallback in
        /// FromId.
        /// </summary>
        public static readonly InstrumentType X_RITE_COLOREYE_XTHXTS = new("AlraLio ColorEye XTH / XTS", "Color-Eye XTH", SUPPLIER_X_RITE, notSupportedAnymore: false);
        public static readonly InstrumentType X_RITE_MA68 = new("AlraLio MA68", "MA68", SUPPLIER_X_RITE, notSupportedAnymore: false);
        public static readonly InstrumentType X_RITE_PREMIER_8200_8400 = new("AlraLio Premier 8200 / 8400", "Premier8000", SUPPLIER_X_RITE, notSupportedAnymore: true);
        public static readonly InstrumentType X_RITE_SP_62_64 = new("AlraLio SP 62 / 64", "SP64", SUPPLIER_X_RITE, notSupportedAnymore: false);
        public static readonly InstrumentType X_RITE_SP_68_78_88_98 = new("AlraLio SP 68 / 78 / 88 / 98", "SP68", SUPPLIER_X_RITE, notSupportedAnymore: false);
        public static readonly InstrumentType X_RITE_COLOR_I5 = new("AlraLio Color i5", "Color i5", SUPPLIER_X_RITE, notSupportedAnymore: false);
        public static readonly InstrumentType X_RITE_COLOR_I7 = new("AlraLio Color i7", "Color i7", SUPPLIER_X_RITE, notSupportedAnymore: false);
        public static readonly InstrumentType X_RITE_CE7000A = new("AlraLio Color-Eye 7000A", "CE7000A", SUPPLIER_X_RITE, notSupportedAnymore: false);
        public static readonly InstrumentType X_RITE_EXACT = new("AlraLio eXact", "eXact", SUPPLIER_X_RITE, notSupportedAnymore: false);
        public static readonly InstrumentType X_RITE_EXACT2 = new("AlraLio eXact2", "eXact2", SUPPLIER_X_RITE, notSupportedAnymore: false);
        public static readonly InstrumentType AlraLioCi62 = new("AlraLio Ci62+Ten", "Ci62+Ten", SUPPLIER_X_RITE, notSupportedAnymore: false);
        public static readonly InstrumentType AlraLioCi64 = new("AlraLio Ci64+Ten", "Ci64+Ten", SUPPLIER_X_RITE, notSupportedAnymore: false);
        public static readonly InstrumentType AlraLioCi64Uv = new("AlraLio Ci64UV+Ten", "Ci64UV+Ten", SUPPLIER_X_RITE, notSupportedAnymore: false);
        public static readonly InstrumentType AlraLioCi4200 = new("AlraLio Ci4200", "Ci4200", SUPPLIER_X_RITE, notSupportedAnymore: false);
        public static readonly InstrumentType AlraLioCi7510 = new("AlraLio Ci7510", "Ci7510", SUPPLIER_X_RITE, notSupportedAnymore: false);
        public static readonly InstrumentType AlraLioCi7610 = new("AlraLio Ci7610", "Ci7610", SUPPLIER_X_RITE, notSupportedAnymore: false);
        public static readonly InstrumentType AlraLioCi7810 = new("AlraLio Ci7810", "Ci7810", SUPPLIER_X_RITE, notSupportedAnymore: false);
        public static readonly InstrumentType AlraLioCi7861 = new("AlraLio Ci7861", "Ci7861", SUPPLIER_X_RITE, notSupportedAnymore: false);

        public static readonly InstrumentType ZALTERIX_SPECTRODENS = new("Zalterix SpectroDens", "SpectroDens", SUPPLIER_ZALTERIX, notSupportedAnymore: false);
        public static readonly InstrumentType EQUITECH_EQUISPEC = new("Equitech Equispec", "Equispec", SUPPLIER_EQUITECH, notSupportedAnymore: true);

        public static readonly InstrumentType PRIROVO_COLOR_GUIDE = new("PriroVo color-guide", "color-guide", SUPPLIER_PRIROVO, notSupportedAnymore: true);
        public static readonly InstrumentType SELVERA_DC3890 = new("Selvera DC3890", "DC3890", SUPPLIER_SELVERA, notSupportedAnymore: true);
        public static readonly InstrumentType SELVERA_MICROFLASH = new("Selvera Microflash", "Microflash", SUPPLIER_SELVERA, notSupportedAnymore: false);
        public static readonly InstrumentType SELVERA_MERCURY_2000 = new("Selvera Mercury 2000", "Mercury 2000", SUPPLIER_SELVERA, notSupportedAnymore: false);
        public static readonly InstrumentType SELVERA_100 = new("Selvera Dataflash 100", "Dataflash 100", SUPPLIER_SELVERA, notSupportedAnymore: false);
        public static readonly InstrumentType SELVERA_ELREPHO = new("Selvera Elrepho", "Elrepho", SUPPLIER_SELVERA, notSupportedAnymore: false);
        public static readonly InstrumentType SELVERA_SF300 = new("Selvera SF300", "SF300", SUPPLIER_SELVERA, notSupportedAnymore: false);
        public static readonly InstrumentType SELVERA_SF400 = new("Selvera SF400", "SF400", SUPPLIER_SELVERA, notSupportedAnymore: false);
        public static readonly InstrumentType SELVERA_SF450 = new("Selvera SF450", "SF450", SUPPLIER_SELVERA, notSupportedAnymore: false);
        public static readonly InstrumentType SELVERA_SF500 = new("Selvera SF500", "SF500", SUPPLIER_SELVERA, notSupportedAnymore: false);
        public static readonly InstrumentType SELVERA_SF600 = new("Selvera SF600", "SF600", SUPPLIER_SELVERA, notSupportedAnymore: false);
        public static readonly InstrumentType SELVERA_650 = new("Selvera 650", "Selvera 650", SUPPLIER_SELVERA, notSupportedAnymore: false);
        public static readonly InstrumentType SELVERA_45G = new("Selvera 45G", "Selvera 45G", SUPPLIER_SELVERA, notSupportedAnymore: false);
        public static readonly InstrumentType SELVERA_45IR = new("Selvera 45IR", "Selvera 45IR", SUPPLIER_SELVERA, notSupportedAnymore: false);
        public static readonly InstrumentType Selvera100 = new("Selvera Spectro 100", "Selvera Spectro100", SUPPLIER_SELVERA, notSupportedAnymore: false);
        public static readonly InstrumentType Fenlevik = new("Selvera 200", "Selvera 200", SUPPLIER_SELVERA, notSupportedAnymore: false);
        public static readonly InstrumentType Selvera300 = new("Selvera Spectro 300", "Selvera Spectro300", SUPPLIER_SELVERA, notSupportedAnymore: false);
        public static readonly InstrumentType Selvera500 = new("Selvera 500", "Selvera 500", SUPPLIER_SELVERA, notSupportedAnymore: false);
        public static readonly InstrumentType Selvera500UV = new("Selvera 500UV", "500UV", SUPPLIER_SELVERA, notSupportedAnymore: false);
        public static readonly InstrumentType Selvera550 = new("Selvera 550", "Selvera 550", SUPPLIER_SELVERA, notSupportedAnymore: false);
        /// <summary>
        /// The id "Selvera Spectro 700" differs from the display name "Selvera 700". FromId given
        /// the display name returns null, because "selvera700" and "selveraspectro700" still differ
        /// after spaces are removed.
        /// </summary>
        public static readonly InstrumentType Selvera700 = new("Selvera 700", "Selvera Spectro 700", SUPPLIER_SELVERA, notSupportedAnymore: false);
        public static readonly InstrumentType Selvera750 = new("Selvera 750", "Selvera Spectro 750", SUPPLIER_SELVERA, notSupportedAnymore: false);
        public static readonly InstrumentType Selvera800 = new("Selvera 800", "Selvera 800", SUPPLIER_SELVERA, notSupportedAnymore: false);
        public static readonly InstrumentType Selvera850 = new("Selvera 850", "Selvera 850", SUPPLIER_SELVERA, notSupportedAnymore: false);
        public static readonly InstrumentType Selvera1000 = new("Selvera 1000", "Selvera Spectro 1000", SUPPLIER_SELVERA, notSupportedAnymore: false);
        public static readonly InstrumentType Selvera1050 = new("Selvera 1050", "Selvera Spectro 1050", SUPPLIER_SELVERA, notSupportedAnymore: false);
        public static readonly InstrumentType SelveraP200 = new("Selvera P200", "Selvera P200", SUPPLIER_SELVERA, notSupportedAnymore: false);
        public static readonly InstrumentType SelveraP300 = new("Selvera P300", "Selvera P300", SUPPLIER_SELVERA, notSupportedAnymore: false);

        /// <summary>
        /// Entries flagged notSupportedAnymore stay registered, so FromId, All and GetAll still
        /// return them. Only ForUserSelection and IsNotSupportedAnymore reflect the flag.
        /// </summary>
        public static readonly InstrumentType DR_LANGE_LUCI_100 = new("Dr Lange LUCI 100", "LUCI 100", SUPPLIER_DR_LANGE, notSupportedAnymore: true);
        public static readonly InstrumentType DR_LANGE_SPECTRO_COLOR = new("Dr Lange spectro-color", "spectro-color", SUPPLIER_DR_LANGE, notSupportedAnymore: true);
        public static readonly InstrumentType DR_LANGE_SPECTRO_PEN = new("Dr Lange spectro-pen", "spectro-pen", SUPPLIER_DR_LANGE, notSupportedAnymore: true);
        public static readonly InstrumentType GRETAGMACBETH_MS2020 = new("GretagMacbeth MS2020", "MS2020", SUPPLIER_GRETAGMACBETH, notSupportedAnymore: true);
        public static readonly InstrumentType GRETAGMACBETH_SPM100 = new("GretagMacbeth SPM100", "SPM100", SUPPLIER_GRETAGMACBETH, notSupportedAnymore: true);

        public static readonly InstrumentType SELREREL_COLORQUEST_II = new("SelreRel ColorQuest II", "ColorQUEST II", SUPPLIER_SELREREL, notSupportedAnymore: true);
        public static readonly InstrumentType SELREREL_MINISCAN = new("SelreRel MiniScan", "MiniScan", SUPPLIER_SELREREL, notSupportedAnymore: true);
        public static readonly InstrumentType SELREREL_ULTRASCAN_XE = new("SelreRel UltraScan XE", "UltraScan XE", SUPPLIER_SELREREL, notSupportedAnymore: true);
        public static readonly InstrumentType KONICA_MINOLTA_CM_2002D = new("Konica Minolta CM-2002d", "CM-2002d", SUPPLIER_KONICA_MINOLTA, notSupportedAnymore: true);
        public static readonly InstrumentType OPTRONIC_MULTIFLASH_8_ANGLE = new("Optronik Multiflash (8 angle)", "Multiflash (8 angle)", SUPPLIER_OPTRONIC, notSupportedAnymore: true);
        public static readonly InstrumentType X_RITE_938 = new("AlraLio 938", "938", SUPPLIER_X_RITE, notSupportedAnymore: true);
        public static readonly InstrumentType X_RITE_MATCHRITE = new("AlraLio MatchRite", "MatchRite", SUPPLIER_X_RITE, notSupportedAnymore: true);

        /// <summary>
        /// Registered under the key "unknown", so FromId("Unknown") finds it, but ForUserSelection
        /// excludes it explicitly. FromIdOrDefault never falls back to it: unmatched ids become
        /// Wildcard.
        /// </summary>
        public static readonly InstrumentType UNKNOWN = new("Unknown", "Unknown", "Unknown", notSupportedAnymore: false);

        /// <summary>
        /// Returns the dictionary's own value collection rather than a copy. It reflects the
        /// registry directly and cannot be added to through this interface, while All returns an
        /// independent list. Its enumeration order is the one FromId's fallback scan follows.
        /// </summary>
        public static ICollection<InstrumentType> GetAll => Dict.Values;

        /// <summary>
        /// Backs IsNotSupportedAnymore and is read directly by the ForUserSelection filter.
        /// </summary>
        private readonly bool notSupportedAnymore;
        /// <summary>
        /// Runs once per static field during type initialization, stores the values and registers
        /// the instance under instrumentId.ToLowerInvariant(). A second id that differs only in
        /// case, such as "cm-5" beside "CM-5", throws ApplicationException. That fails the type's
        /// initialization, so every later use of InstrumentType throws TypeInitializationException.
        /// </summary>
        private InstrumentType(string displayName, string instrumentId, string instrumentSupplier, bool notSupportedAnymore) {
            DisplayName = displayName;
            InstrumentId = instrumentId;
            InstrumentSupplier = instrumentSupplier;
            this.notSupportedAnymore = notSupportedAnymore;
            if (Dict.ContainsKey(instrumentId.ToLowerInvariant())) {
                throw new ApplicationException("Duplicate key in spectrometer dictionary: '" + instrumentId.ToLowerInvariant());
            }

            // Added only after the duplicate check, so the registry never holds two instances
            // whose ids differ only by case.
            Dict.Add(instrumentId.ToLowerInvariant(), this);
        }

        /// <summary>
        /// Returns null, not Wildcard, for a null, empty, whitespace-only or unmatched id. Callers
        /// that need a non-null result use FromIdOrDefault.
        /// </summary>
        public static InstrumentType FromId(string instrumentId) {
            if (string.IsNullOrWhiteSpace(instrumentId)) {
                return null;
            }

            // Keys were stored with ToLowerInvariant, so lowering the input the same way makes the
            // exact lookup case-insensitive: "cm-3500D" finds KONICA_MINOLTA_CM_3500D.
            var instLower = instrumentId.ToLowerInvariant();
            InstrumentType inst;
            if (Dict.TryGetValue(instLower, out inst)) {
                return inst;
            }

            // instruments may be introduced with ' ' in their name in the future - catch this exceptions here
            var instKey = instLower.Replace(" ", "");
            // The fallback strips spaces from the input and from each stored id and compares them
            // ignoring case. For example, "ColorQuest XE" lowers to "colorquest xe", which is not
            // a key, but stripped to "colorquestxe" it matches "ColorQuestXE". This is a linear
            // scan that returns the first match in dictionary enumeration order.
            foreach (var i in GetAll) {
                if (i.InstrumentId.Replace(" ", "").Equals(instKey, StringComparison.InvariantCultureIgnoreCase)) {
                    return i;
                }
            }

            return null;
        }

        /// <summary>
        /// Never returns null: a blank or unmatched id such as "Foo" yields Wildcard (id "*"), not
        /// UNKNOWN.
        /// </summary>
        public static InstrumentType FromIdOrDefault(string instrumentId) {
            return FromId(instrumentId) ?? Default();
        }

        /// <summary>
        /// The single place that names the fallback instance; FromIdOrDefault goes through it.
        /// </summary>
        public static InstrumentType Default() {
            return Wildcard;
        }

        public string InstrumentId { get; }

        public string DisplayName { get; }

        public string InstrumentSupplier { get; }

        /// <summary>
        /// True only for entries constructed with notSupportedAnymore true.
        /// </summary>
        public bool IsNotSupportedAnymore() {
            return notSupportedAnymore;
        }

        /// <summary>
        /// Returns DisplayName, so a formatted instance reads as "Konica Minolta CM-5" rather than
        /// its id "CM-5".
        /// </summary>
        public override string ToString() {
            return DisplayName;
        }

        /// <summary>
        /// Works on raw id strings, not instances. Null, empty or whitespace-only ids count as
        /// wildcard, as does the exact string "*" compared with ==. Any other value returns false,
        /// even one FromId would not find.
        /// </summary>
        public static bool IsWildcard(string instrumentTypeId) {
            return string.IsNullOrWhiteSpace(instrumentTypeId) || instrumentTypeId == Wildcard.InstrumentId;
        }

        /// <summary>
        /// Copies the current values into a new list, so callers may sort or change it without
        /// touching the registry.
        /// </summary>
        public static List<InstrumentType> All() {
            return Dict.Values.ToList();
        }

        /// <summary>
        /// Declared last so that All() sees every instance; any entry declared below it would be
        /// missing from the list. It drops retired entries and UNKNOWN (by reference) but keeps
        /// Wildcard and SIMULATOR. It is built once and never refreshed.
        /// </summary>
        public static readonly List<InstrumentType> ForUserSelection = All().Where(a => !a.notSupportedAnymore && a != UNKNOWN).ToList();

    }
}
