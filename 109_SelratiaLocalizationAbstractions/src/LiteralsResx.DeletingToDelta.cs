#pragma warning disable 1591

namespace Selratia.Localization.Abstractions {
    public partial class LiteralsResx {
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Are you sure that you want to delete the selected components? ähnelt.
        /// </summary>
        public static string DELETING_COMPONENTS_ARE_YOU_SURE {
            // Every getter in this class passes resourceCulture through to
            // ResourceManager.GetString. When that value is null, the lookup uses the current UI
            // culture and falls back through parent cultures to the neutral resources. If the key
            // exists nowhere, the getter returns null rather than throwing, so callers that format
            // or concatenate the result must tolerate null.
            get {
                return ResourceManager.GetString("DELETING_COMPONENTS_ARE_YOU_SURE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Deleting dispenser ähnelt.
        /// </summary>
        public static string DELETING_DISPENSER {
            // The resource key is matched exactly and case-sensitively unless the manager is set
            // to ignore case. Renaming the entry in the resource file without updating this
            // literal makes the property return null.
            get {
                return ResourceManager.GetString("DELETING_DISPENSER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Deleting ingredients ähnelt.
        /// </summary>
        public static string DELETING_INGREDIENTS {
            get {
                return ResourceManager.GetString("DELETING_INGREDIENTS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Are you sure that you want to delete the selected ingredients? ähnelt.
        /// </summary>
        public static string DELETING_INGREDIENTS_ARE_YOU_SURE {
            get {
                return ResourceManager.GetString("DELETING_INGREDIENTS_ARE_YOU_SURE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Deleting the local dispenser will reset the users settings. Do you want to continue? ähnelt.
        /// </summary>
        public static string DELETING_LOCAL_DISPENSER {
            // This text asks the user whether to continue. Any caller that shows it needs a yes/no
            // prompt, not a plain notice.
            get {
                return ResourceManager.GetString("DELETING_LOCAL_DISPENSER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Are you sure that you want to delete the selected pricelists? ähnelt.
        /// </summary>
        public static string DELETING_PRICELISTS_ARE_YOU_SURE {
            get {
                return ResourceManager.GetString("DELETING_PRICELISTS_ARE_YOU_SURE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Deleting samples ähnelt.
        /// </summary>
        public static string DELETING_SAMPLES {
            get {
                return ResourceManager.GetString("DELETING_SAMPLES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Are you sure that you want to delete the selected samples? ähnelt.
        /// </summary>
        public static string DELETING_SAMPLES_ARE_YOU_SURE {
            get {
                return ResourceManager.GetString("DELETING_SAMPLES_ARE_YOU_SURE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Are you sure that you want to delete the selected viscosities? ähnelt.
        /// </summary>
        public static string DELETING_VISCOSITIES_ARE_YOU_SURE {
            get {
                return ResourceManager.GetString("DELETING_VISCOSITIES_ARE_YOU_SURE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Colorcharts löschen ähnelt.
        /// </summary>
        public static string DeletingColorCharts {
            // Unlike the upper-case DELETING_ keys above, this key is in Pascal case. The property
            // name and the key must still stay identical for lookups to succeed.
            get {
                return ResourceManager.GetString("DeletingColorCharts", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Delta ähnelt.
        /// </summary>
        public static string Delta {
            get {
                return ResourceManager.GetString("Delta", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Delta A-Bewertung ähnelt.
        /// </summary>
        public static string Delta_AAssessment {
            // The property name uses an underscore, but the key has a space after "Delta". Keys of
            // the form "Delta X" are looked up with that exact space, so the property name cannot
            // be used to derive the key.
            get {
                return ResourceManager.GetString("Delta AAssessment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Angepasstes CMC ähnelt.
        /// </summary>
        public static string Delta_AdjustedCMC {
            // This key and the two that follow keep the underscore form "Delta_". This differs
            // from the space-separated "Delta X" keys used by most of the other Delta_ properties.
            get {
                return ResourceManager.GetString("Delta_AdjustedCMC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die AdjustedDeltaECmc ähnelt.
        /// </summary>
        public static string Delta_AdjustedDeltaECmc {
            // Its neighbours use two separate keys, "Delta_AdjustedCMC" and "Delta_AdjustedE00".
            // This is a third key and does not share their values.
            get {
                return ResourceManager.GetString("Delta_AdjustedDeltaECmc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Angepasstes E00 ähnelt.
        /// </summary>
        public static string Delta_AdjustedE00 {
            get {
                return ResourceManager.GetString("Delta_AdjustedE00", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Delta-Bewertung ähnelt.
        /// </summary>
        public static string Delta_Assessment {
            // The key is "Delta Assessment" with a space, even though the property is
            // Delta_Assessment. Both the key and the property must be kept in step when either is
            // renamed.
            get {
                return ResourceManager.GetString("Delta Assessment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Delta B-Bewertung ähnelt.
        /// </summary>
        public static string Delta_BAssessment {
            get {
                return ResourceManager.GetString("Delta BAssessment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die BrillianceIndex ähnelt.
        /// </summary>
        public static string Delta_BrillianceIndex {
            get {
                return ResourceManager.GetString("Delta BrillianceIndex", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Delta C-Bewertung ähnelt.
        /// </summary>
        public static string Delta_CAssessment {
            get {
                return ResourceManager.GetString("Delta CAssessment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Delta CMC ähnelt.
        /// </summary>
        public static string Delta_CMC {
            // "Delta CMC" is a separate key from "Delta ECmc" and "Delta_AdjustedCMC". Each one
            // resolves independently.
            get {
                return ResourceManager.GetString("Delta CMC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Delta Tonstärke ähnelt.
        /// </summary>
        public static string DELTA_COLOR_STRENGTH {
            // This key and "DeltaColorStrength" further down are two distinct entries. Changing
            // the text of one does not change the other.
            get {
                return ResourceManager.GetString("DELTA_COLOR_STRENGTH", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ColorInconstancyIndex ähnelt.
        /// </summary>
        public static string Delta_ColorInconstancyIndex {
            get {
                return ResourceManager.GetString("Delta ColorInconstancyIndex", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ColorStrengthRALLETEC ähnelt.
        /// </summary>
        public static string Delta_ColorStrengthRALLETEC {
            // The colour strength variants (RALLETEC, DIN, Gall, LambdaMax, LambdaUser, SUM, WSUM, X,
            // Y, Z) repeat across several groups: ColorStrength, CorrectionFactorColorStrength,
            // CorrectionFactorStrengthBase, DeltaColorStrength, DeltaStrengthBase and
            // StrengthBase. Adding a variant means adding one key per group in every resource
            // file.
            get {
                return ResourceManager.GetString("Delta ColorStrengthRALLETEC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ColorStrengthDIN ähnelt.
        /// </summary>
        public static string Delta_ColorStrengthDIN {
            get {
                return ResourceManager.GetString("Delta ColorStrengthDIN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ColorStrengthGall ähnelt.
        /// </summary>
        public static string Delta_ColorStrengthGall {
            get {
                return ResourceManager.GetString("Delta ColorStrengthGall", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ColorStrengthLambdaMax ähnelt.
        /// </summary>
        public static string Delta_ColorStrengthLambdaMax {
            get {
                return ResourceManager.GetString("Delta ColorStrengthLambdaMax", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ColorStrengthLambdaUser ähnelt.
        /// </summary>
        public static string Delta_ColorStrengthLambdaUser {
            get {
                return ResourceManager.GetString("Delta ColorStrengthLambdaUser", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ColorStrengthSUM ähnelt.
        /// </summary>
        public static string Delta_ColorStrengthSUM {
            get {
                return ResourceManager.GetString("Delta ColorStrengthSUM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ColorStrengthWSUM ähnelt.
        /// </summary>
        public static string Delta_ColorStrengthWSUM {
            get {
                return ResourceManager.GetString("Delta ColorStrengthWSUM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ColorStrengthX ähnelt.
        /// </summary>
        public static string Delta_ColorStrengthX {
            get {
                return ResourceManager.GetString("Delta ColorStrengthX", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ColorStrengthY ähnelt.
        /// </summary>
        public static string Delta_ColorStrengthY {
            get {
                return ResourceManager.GetString("Delta ColorStrengthY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ColorStrengthZ ähnelt.
        /// </summary>
        public static string Delta_ColorStrengthZ {
            get {
                return ResourceManager.GetString("Delta ColorStrengthZ", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Delta Kontrast ähnelt.
        /// </summary>
        public static string DELTA_CONTRAST {
            // The key uses the upper-case underscore style, while the Delta_ properties around it
            // use "Delta " with a space.
            get {
                return ResourceManager.GetString("DELTA_CONTRAST", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die CorrectionFactorColorStrengthRALLETEC ähnelt.
        /// </summary>
        public static string Delta_CorrectionFactorColorStrengthRALLETEC {
            get {
                return ResourceManager.GetString("Delta CorrectionFactorColorStrengthRALLETEC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die CorrectionFactorColorStrengthDIN ähnelt.
        /// </summary>
        public static string Delta_CorrectionFactorColorStrengthDIN {
            get {
                return ResourceManager.GetString("Delta CorrectionFactorColorStrengthDIN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die CorrectionFactorColorStrengthGall ähnelt.
        /// </summary>
        public static string Delta_CorrectionFactorColorStrengthGall {
            get {
                return ResourceManager.GetString("Delta CorrectionFactorColorStrengthGall", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die CorrectionFactorColorStrengthLambdaMax ähnelt.
        /// </summary>
        public static string Delta_CorrectionFactorColorStrengthLambdaMax {
            get {
                return ResourceManager.GetString("Delta CorrectionFactorColorStrengthLambdaMax", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die CorrectionFactorColorStrengthLambdaUser ähnelt.
        /// </summary>
        public static string Delta_CorrectionFactorColorStrengthLambdaUser {
            get {
                return ResourceManager.GetString("Delta CorrectionFactorColorStrengthLambdaUser", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die CorrectionFactorColorStrengthSUM ähnelt.
        /// </summary>
        public static string Delta_CorrectionFactorColorStrengthSUM {
            get {
                return ResourceManager.GetString("Delta CorrectionFactorColorStrengthSUM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die CorrectionFactorColorStrengthWSUM ähnelt.
        /// </summary>
        public static string Delta_CorrectionFactorColorStrengthWSUM {
            get {
                return ResourceManager.GetString("Delta CorrectionFactorColorStrengthWSUM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die CorrectionFactorColorStrengthX ähnelt.
        /// </summary>
        public static string Delta_CorrectionFactorColorStrengthX {
            get {
                return ResourceManager.GetString("Delta CorrectionFactorColorStrengthX", resourceCulture);
            }
        }
        
        /// <summary>
        /// This accessor has no summary of its own. Its key follows the same "Delta
        /// CorrectionFactor..." pattern as the X and Z variants on either side.
        /// </summary>
        public static string Delta_CorrectionFactorColorStrengthY {
            get {
                return ResourceManager.GetString("Delta CorrectionFactorColorStrengthY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die CorrectionFactorColorStrengthZ ähnelt.
        /// </summary>
        public static string Delta_CorrectionFactorColorStrengthZ {
            get {
                return ResourceManager.GetString("Delta CorrectionFactorColorStrengthZ", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die CorrectionFactorStrengthBaseRALLETEC ähnelt.
        /// </summary>
        public static string Delta_CorrectionFactorStrengthBaseRALLETEC {
            get {
                return ResourceManager.GetString("Delta CorrectionFactorStrengthBaseRALLETEC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die CorrectionFactorStrengthBaseDIN ähnelt.
        /// </summary>
        public static string Delta_CorrectionFactorStrengthBaseDIN {
            get {
                return ResourceManager.GetString("Delta CorrectionFactorStrengthBaseDIN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die CorrectionFactorStrengthBaseGall ähnelt.
        /// </summary>
        public static string Delta_CorrectionFactorStrengthBaseGall {
            get {
                return ResourceManager.GetString("Delta CorrectionFactorStrengthBaseGall", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die CorrectionFactorStrengthBaseLambdaMax ähnelt.
        /// </summary>
        public static string Delta_CorrectionFactorStrengthBaseLambdaMax {
            get {
                return ResourceManager.GetString("Delta CorrectionFactorStrengthBaseLambdaMax", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die CorrectionFactorStrengthBaseLambdaUser ähnelt.
        /// </summary>
        public static string Delta_CorrectionFactorStrengthBaseLambdaUser {
            get {
                return ResourceManager.GetString("Delta CorrectionFactorStrengthBaseLambdaUser", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die CorrectionFactorStrengthBaseSUM ähnelt.
        /// </summary>
        public static string Delta_CorrectionFactorStrengthBaseSUM {
            get {
                return ResourceManager.GetString("Delta CorrectionFactorStrengthBaseSUM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die CorrectionFactorStrengthBaseWSUM ähnelt.
        /// </summary>
        public static string Delta_CorrectionFactorStrengthBaseWSUM {
            get {
                return ResourceManager.GetString("Delta CorrectionFactorStrengthBaseWSUM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die CorrectionFactorStrengthBaseX ähnelt.
        /// </summary>
        public static string Delta_CorrectionFactorStrengthBaseX {
            get {
                return ResourceManager.GetString("Delta CorrectionFactorStrengthBaseX", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Y-Korrekturfaktor der Basis-Tonstärke ähnelt.
        /// </summary>
        public static string Delta_CorrectionFactorStrengthBaseY {
            // The key ends in "BaseY". The displayed text is a full phrase rather than the bare
            // identifier used by its sibling entries, so the value is independent of the key.
            get {
                return ResourceManager.GetString("Delta CorrectionFactorStrengthBaseY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die CorrectionFactorStrengthBaseZ ähnelt.
        /// </summary>
        public static string Delta_CorrectionFactorStrengthBaseZ {
            get {
                return ResourceManager.GetString("Delta CorrectionFactorStrengthBaseZ", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Delta CorrelatedHaze ähnelt.
        /// </summary>
        public static string Delta_CorrelatedHaze {
            get {
                return ResourceManager.GetString("Delta CorrelatedHaze", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Angepasstes Delta da ähnelt.
        /// </summary>
        public static string Delta_da {
            // The key "Delta da" is distinct from "Delta da_Hunter". Each resolves to its own
            // text.
            get {
                return ResourceManager.GetString("Delta da", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die da_Hunter ähnelt.
        /// </summary>
        public static string Delta_da_Hunter {
            get {
                return ResourceManager.GetString("Delta da_Hunter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die dab_Hunter ähnelt.
        /// </summary>
        public static string Delta_dab_Hunter {
            get {
                return ResourceManager.GetString("Delta dab_Hunter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Angepasstes Delta db ähnelt.
        /// </summary>
        public static string Delta_db {
            get {
                return ResourceManager.GetString("Delta db", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die db_Hunter ähnelt.
        /// </summary>
        public static string Delta_db_Hunter {
            get {
                return ResourceManager.GetString("Delta db_Hunter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die dC ähnelt.
        /// </summary>
        public static string Delta_dC {
            get {
                return ResourceManager.GetString("Delta dC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die dE ähnelt.
        /// </summary>
        public static string Delta_dE {
            // "Delta dE" is a different key from "DELTA_E_ONLY" and from "Delta dE_Hunter". All
            // three must exist separately in every resource file.
            get {
                return ResourceManager.GetString("Delta dE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die dE_Hunter ähnelt.
        /// </summary>
        public static string Delta_dE_Hunter {
            get {
                return ResourceManager.GetString("Delta dE_Hunter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Delta Audi2000CarParts ähnelt.
        /// </summary>
        public static string Delta_DeltaAudi2000CarParts {
            // This key has a "Delta " prefix, while DeltaAudi2000CarParts further down uses
            // "DeltaAudi2000CarParts" without a space. The two are separate entries with separate
            // text.
            get {
                return ResourceManager.GetString("Delta DeltaAudi2000CarParts", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Delta Audi2000MaxCarParts ähnelt.
        /// </summary>
        public static string Delta_DeltaAudi2000MaxCarParts {
            get {
                return ResourceManager.GetString("Delta DeltaAudi2000MaxCarParts", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Delta Audi2000MaxPaintBatches ähnelt.
        /// </summary>
        public static string Delta_DeltaAudi2000MaxPaintBatches {
            get {
                return ResourceManager.GetString("Delta DeltaAudi2000MaxPaintBatches", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Delta Audi2000MeanCarParts ähnelt.
        /// </summary>
        public static string Delta_DeltaAudi2000MeanCarParts {
            get {
                return ResourceManager.GetString("Delta DeltaAudi2000MeanCarParts", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Delta Audi2000MeanPaintBatches ähnelt.
        /// </summary>
        public static string Delta_DeltaAudi2000MeanPaintBatches {
            get {
                return ResourceManager.GetString("Delta DeltaAudi2000MeanPaintBatches", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Delta Audi2000PaintBatches ähnelt.
        /// </summary>
        public static string Delta_DeltaAudi2000PaintBatches {
            get {
                return ResourceManager.GetString("Delta DeltaAudi2000PaintBatches", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Delta BrillianceIndex ähnelt.
        /// </summary>
        public static string Delta_DeltaBrillianceIndex {
            get {
                return ResourceManager.GetString("Delta DeltaBrillianceIndex", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Delta CCmc ähnelt.
        /// </summary>
        public static string Delta_DeltaCCmc {
            get {
                return ResourceManager.GetString("Delta DeltaCCmc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Delta CGe ähnelt.
        /// </summary>
        public static string Delta_DeltaCGe {
            get {
                return ResourceManager.GetString("Delta DeltaCGe", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die DeltaColorStrengthRALLETEC ähnelt.
        /// </summary>
        public static string Delta_DeltaColorStrengthRALLETEC {
            get {
                return ResourceManager.GetString("Delta DeltaColorStrengthRALLETEC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die DeltaColorStrengthDIN ähnelt.
        /// </summary>
        public static string Delta_DeltaColorStrengthDIN {
            get {
                return ResourceManager.GetString("Delta DeltaColorStrengthDIN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die DeltaColorStrengthGall ähnelt.
        /// </summary>
        public static string Delta_DeltaColorStrengthGall {
            get {
                return ResourceManager.GetString("Delta DeltaColorStrengthGall", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die DeltaColorStrengthLambdaMax ähnelt.
        /// </summary>
        public static string Delta_DeltaColorStrengthLambdaMax {
            get {
                return ResourceManager.GetString("Delta DeltaColorStrengthLambdaMax", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die DeltaColorStrengthLambdaUser ähnelt.
        /// </summary>
        public static string Delta_DeltaColorStrengthLambdaUser {
            get {
                return ResourceManager.GetString("Delta DeltaColorStrengthLambdaUser", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die DeltaColorStrengthSUM ähnelt.
        /// </summary>
        public static string Delta_DeltaColorStrengthSUM {
            get {
                return ResourceManager.GetString("Delta DeltaColorStrengthSUM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die DeltaColorStrengthWSUM ähnelt.
        /// </summary>
        public static string Delta_DeltaColorStrengthWSUM {
            get {
                return ResourceManager.GetString("Delta DeltaColorStrengthWSUM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die DeltaColorStrengthX ähnelt.
        /// </summary>
        public static string Delta_DeltaColorStrengthX {
            get {
                return ResourceManager.GetString("Delta DeltaColorStrengthX", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die DeltaColorStrengthY ähnelt.
        /// </summary>
        public static string Delta_DeltaColorStrengthY {
            get {
                return ResourceManager.GetString("Delta DeltaColorStrengthY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die DeltaColorStrengthZ ähnelt.
        /// </summary>
        public static string Delta_DeltaColorStrengthZ {
            get {
                return ResourceManager.GetString("Delta DeltaColorStrengthZ", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Delta Cprime ähnelt.
        /// </summary>
        public static string Delta_DeltaCprime {
            get {
                return ResourceManager.GetString("Delta DeltaCprime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Delta CprimeE00 ähnelt.
        /// </summary>
        public static string Delta_DeltaCprimeE00 {
            get {
                return ResourceManager.GetString("Delta DeltaCprimeE00", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Delta-Dichte DensityANSI_E ähnelt.
        /// </summary>
        public static string Delta_DeltaDensityANSI_E {
            // The Delta_DeltaDensity... keys here and the Delta_Density... keys below are distinct
            // entries, even where the suffix matches. Examples are ANSI_T, ISO_T and IsoT.
            get {
                return ResourceManager.GetString("Delta DeltaDensityANSI_E", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die DeltaDensityANSI_T ähnelt.
        /// </summary>
        public static string Delta_DeltaDensityANSI_T {
            get {
                return ResourceManager.GetString("Delta DeltaDensityANSI_T", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die DensityDIN ähnelt.
        /// </summary>
        public static string Delta_DeltaDensityDIN {
            get {
                return ResourceManager.GetString("Delta DeltaDensityDIN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die DensityISO_E ähnelt.
        /// </summary>
        public static string Delta_DeltaDensityISO_E {
            // Both "Delta DeltaDensityISO_E" and "Delta DeltaDensityIsoE" exist. Because lookups
            // are case-sensitive and the underscore is significant, the two keys never resolve to
            // the same entry.
            get {
                return ResourceManager.GetString("Delta DeltaDensityISO_E", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die DensityISO_T ähnelt.
        /// </summary>
        public static string Delta_DeltaDensityISO_T {
            get {
                return ResourceManager.GetString("Delta DeltaDensityISO_T", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die DeltaDensityIsoE ähnelt.
        /// </summary>
        public static string Delta_DeltaDensityIsoE {
            get {
                return ResourceManager.GetString("Delta DeltaDensityIsoE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Isotopische T-Dichte Delta ähnelt.
        /// </summary>
        public static string Delta_DeltaDensityIsoT {
            get {
                return ResourceManager.GetString("Delta DeltaDensityIsoT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die DeltaDensityLambdaMax ähnelt.
        /// </summary>
        public static string Delta_DeltaDensityLambdaMax {
            get {
                return ResourceManager.GetString("Delta DeltaDensityLambdaMax", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Delta-Punktzunahme ähnelt.
        /// </summary>
        public static string Delta_DeltaDotGain {
            get {
                return ResourceManager.GetString("Delta DeltaDotGain", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die DeltaGloss ähnelt.
        /// </summary>
        public static string Delta_DeltaGloss {
            get {
                return ResourceManager.GetString("Delta DeltaGloss", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Delta HCmc ähnelt.
        /// </summary>
        public static string Delta_DeltaHCmc {
            get {
                return ResourceManager.GetString("Delta DeltaHCmc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Delta Hprime ähnelt.
        /// </summary>
        public static string Delta_DeltaHprime {
            get {
                return ResourceManager.GetString("Delta DeltaHprime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die I HprimeE00 von Delta ähnelt.
        /// </summary>
        public static string Delta_DeltaHprimeE00 {
            get {
                return ResourceManager.GetString("Delta DeltaHprimeE00", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Delta LCmc ähnelt.
        /// </summary>
        public static string Delta_DeltaLCmc {
            get {
                return ResourceManager.GetString("Delta DeltaLCmc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Delta Lprime ähnelt.
        /// </summary>
        public static string Delta_DeltaLprime {
            get {
                return ResourceManager.GetString("Delta DeltaLprime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Delta LprimeE00 ähnelt.
        /// </summary>
        public static string Delta_DeltaLprimeE00 {
            get {
                return ResourceManager.GetString("Delta DeltaLprimeE00", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die DeltaSpotColorToneValue ähnelt.
        /// </summary>
        public static string Delta_DeltaSpotColorToneValue {
            get {
                return ResourceManager.GetString("Delta DeltaSpotColorToneValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die DeltaStrengthBaseRALLETEC ähnelt.
        /// </summary>
        public static string Delta_DeltaStrengthBaseRALLETEC {
            get {
                return ResourceManager.GetString("Delta DeltaStrengthBaseRALLETEC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die DeltaStrengthBaseDIN ähnelt.
        /// </summary>
        public static string Delta_DeltaStrengthBaseDIN {
            get {
                return ResourceManager.GetString("Delta DeltaStrengthBaseDIN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die DeltaStrengthBaseGall ähnelt.
        /// </summary>
        public static string Delta_DeltaStrengthBaseGall {
            get {
                return ResourceManager.GetString("Delta DeltaStrengthBaseGall", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die DeltaStrengthBaseLambdaMax ähnelt.
        /// </summary>
        public static string Delta_DeltaStrengthBaseLambdaMax {
            get {
                return ResourceManager.GetString("Delta DeltaStrengthBaseLambdaMax", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die DeltaStrengthBaseLambdaUser ähnelt.
        /// </summary>
        public static string Delta_DeltaStrengthBaseLambdaUser {
            get {
                return ResourceManager.GetString("Delta DeltaStrengthBaseLambdaUser", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die DeltaStrengthBaseSUM ähnelt.
        /// </summary>
        public static string Delta_DeltaStrengthBaseSUM {
            get {
                return ResourceManager.GetString("Delta DeltaStrengthBaseSUM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die DeltaStrengthBaseWSUM ähnelt.
        /// </summary>
        public static string Delta_DeltaStrengthBaseWSUM {
            get {
                return ResourceManager.GetString("Delta DeltaStrengthBaseWSUM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die DeltaStrengthBaseX ähnelt.
        /// </summary>
        public static string Delta_DeltaStrengthBaseX {
            get {
                return ResourceManager.GetString("Delta DeltaStrengthBaseX", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die DeltaStrengthBaseY ähnelt.
        /// </summary>
        public static string Delta_DeltaStrengthBaseY {
            get {
                return ResourceManager.GetString("Delta DeltaStrengthBaseY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die DeltaStrengthBaseZ ähnelt.
        /// </summary>
        public static string Delta_DeltaStrengthBaseZ {
            get {
                return ResourceManager.GetString("Delta DeltaStrengthBaseZ", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Delta Tvi ähnelt.
        /// </summary>
        public static string Delta_DeltaTvi {
            // "Delta DeltaTvi" and "Delta TVI" differ in case and wording. They are separate keys,
            // so each needs its own translation.
            get {
                return ResourceManager.GetString("Delta DeltaTvi", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Delta Deltax ähnelt.
        /// </summary>
        public static string Delta_Deltax {
            get {
                return ResourceManager.GetString("Delta Deltax", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die DeltaxGe ähnelt.
        /// </summary>
        public static string Delta_DeltaxGe {
            get {
                return ResourceManager.GetString("Delta DeltaxGe", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Delta Deltay ähnelt.
        /// </summary>
        public static string Delta_Deltay {
            get {
                return ResourceManager.GetString("Delta Deltay", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die DeltayGe ähnelt.
        /// </summary>
        public static string Delta_DeltayGe {
            get {
                return ResourceManager.GetString("Delta DeltayGe", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die DeltaYyGe ähnelt.
        /// </summary>
        public static string Delta_DeltaYyGe {
            get {
                return ResourceManager.GetString("Delta DeltaYyGe", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Density_ANSI_T ähnelt.
        /// </summary>
        public static string Delta_Density_ANSI_T {
            // The "_Filter" keys below pair with the plain density keys. Each pair has two entries
            // that must both be present.
            get {
                return ResourceManager.GetString("Delta Density_ANSI_T", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Density_ANSI_T_Filter ähnelt.
        /// </summary>
        public static string Delta_Density_ANSI_T_Filter {
            get {
                return ResourceManager.GetString("Delta Density_ANSI_T_Filter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Density_DIN ähnelt.
        /// </summary>
        public static string Delta_Density_DIN {
            get {
                return ResourceManager.GetString("Delta Density_DIN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Density_DIN_Filter ähnelt.
        /// </summary>
        public static string Delta_Density_DIN_Filter {
            get {
                return ResourceManager.GetString("Delta Density_DIN_Filter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Density_ISO_T ähnelt.
        /// </summary>
        public static string Delta_Density_ISO_T {
            get {
                return ResourceManager.GetString("Delta Density_ISO_T", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Density_ISO_T_Filter ähnelt.
        /// </summary>
        public static string Delta_Density_ISO_T_Filter {
            get {
                return ResourceManager.GetString("Delta Density_ISO_T_Filter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die DensityIsoE ähnelt.
        /// </summary>
        public static string Delta_DensityIsoE {
            get {
                return ResourceManager.GetString("Delta DensityIsoE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die DensityIsoT ähnelt.
        /// </summary>
        public static string Delta_DensityIsoT {
            get {
                return ResourceManager.GetString("Delta DensityIsoT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die DensityLambdaMax ähnelt.
        /// </summary>
        public static string Delta_DensityLambdaMax {
            get {
                return ResourceManager.GetString("Delta DensityLambdaMax", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Delta dH ähnelt.
        /// </summary>
        public static string Delta_dH {
            get {
                return ResourceManager.GetString("Delta dH", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Delta DIN6175_2 ähnelt.
        /// </summary>
        public static string Delta_DIN6175_2 {
            get {
                return ResourceManager.GetString("Delta DIN6175_2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Delta DIN6175_2_paintout ähnelt.
        /// </summary>
        public static string Delta_DIN6175_2_paintout {
            get {
                return ResourceManager.GetString("Delta DIN6175_2_paintout", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Delta dL ähnelt.
        /// </summary>
        public static string Delta_dL {
            get {
                return ResourceManager.GetString("Delta dL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die dL_Hunter ähnelt.
        /// </summary>
        public static string Delta_dL_Hunter {
            get {
                return ResourceManager.GetString("Delta dL_Hunter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Delta &quot;dot gain&quot; (Punktzunahme) ähnelt.
        /// </summary>
        public static string Delta_dotGain {
            // "Delta dotGain" is separate from "Delta DeltaDotGain". Both keys need entries.
            get {
                return ResourceManager.GetString("Delta dotGain", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die delta dX ähnelt.
        /// </summary>
        public static string Delta_dX {
            get {
                return ResourceManager.GetString("Delta dX", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die delta dY ähnelt.
        /// </summary>
        public static string Delta_dY {
            get {
                return ResourceManager.GetString("Delta dY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die delta dZ ähnelt.
        /// </summary>
        public static string Delta_dZ {
            get {
                return ResourceManager.GetString("Delta dZ", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Delta E + Kontrast ähnelt.
        /// </summary>
        public static string DELTA_E_AND_CONTRAST {
            // This key and DELTA_E_ONLY use the upper-case underscore style. They are not the same
            // entries as the "Delta dE" style keys above.
            get {
                return ResourceManager.GetString("DELTA_E_AND_CONTRAST", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Delta E ähnelt.
        /// </summary>
        public static string DELTA_E_ONLY {
            get {
                return ResourceManager.GetString("DELTA_E_ONLY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die E 00 (delta) ähnelt.
        /// </summary>
        public static string Delta_E00 {
            get {
                return ResourceManager.GetString("Delta E00", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die E 94 (delta) ähnelt.
        /// </summary>
        public static string Delta_E94 {
            get {
                return ResourceManager.GetString("Delta E94", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die delta ECmc ähnelt.
        /// </summary>
        public static string Delta_ECmc {
            get {
                return ResourceManager.GetString("Delta ECmc", resourceCulture);
            }
        }
        
        /// <summary>
        ///    Sucht eine lokalisierte Zeichenfolge, die Delta FMC-2 ähnelt.
        /// </summary>
        public static string Delta_FMC2 {
            // The property name has no hyphen and neither does the key "Delta FMC2". Only the
            // displayed text contains one.
            get {
                return ResourceManager.GetString("Delta FMC2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Delta GreyScaleISO  ähnelt.
        /// </summary>
        public static string Delta_GreyScaleISO {
            // The lookup uses "Delta GreyScaleISO" without trailing whitespace, whatever the
            // displayed text holds.
            get {
                return ResourceManager.GetString("Delta GreyScaleISO", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Delta h bewertet ähnelt.
        /// </summary>
        public static string Delta_hAssessment {
            get {
                return ResourceManager.GetString("Delta hAssessment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Delta hAssessmentShort ähnelt.
        /// </summary>
        public static string Delta_hAssessmentShort {
            // This is a separate short-form key. Callers choose between it and "Delta
            // hAssessment", so both must be present.
            get {
                return ResourceManager.GetString("Delta hAssessmentShort", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Delta IndexOfMetamerism1 ähnelt.
        /// </summary>
        public static string Delta_IndexOfMetamerism1 {
            get {
                return ResourceManager.GetString("Delta IndexOfMetamerism1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die delta IndexOfMetamerism2 ähnelt.
        /// </summary>
        public static string Delta_IndexOfMetamerism2 {
            get {
                return ResourceManager.GetString("Delta IndexOfMetamerism2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Delta IndexOfMetamerism bewertet ähnelt.
        /// </summary>
        public static string Delta_IndexOfMetamerism3 {
            // The three IndexOfMetamerism keys differ only by their trailing digit. Each must be
            // present on its own.
            get {
                return ResourceManager.GetString("Delta IndexOfMetamerism3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Delta L bewertet ähnelt.
        /// </summary>
        public static string Delta_LAssessment {
            get {
                return ResourceManager.GetString("Delta LAssessment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die MidToneSpread ähnelt.
        /// </summary>
        public static string Delta_MidToneSpread {
            get {
                return ResourceManager.GetString("Delta MidToneSpread", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Delta Deckvermögen ähnelt.
        /// </summary>
        public static string DELTA_OPACITY {
            // The upper-case keys DELTA_OPACITY, DELTA_PREDICTED, DELTA_SAMPLE and the
            // DELTA_TRANSPARENCY ones keep the underscore style, and the key equals the property
            // name.
            get {
                return ResourceManager.GetString("DELTA_OPACITY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Delta vorhergesagt ähnelt.
        /// </summary>
        public static string DELTA_PREDICTED {
            get {
                return ResourceManager.GetString("DELTA_PREDICTED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Delta sample ähnelt.
        /// </summary>
        public static string DELTA_SAMPLE {
            get {
                return ResourceManager.GetString("DELTA_SAMPLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Delta Smartmatch Correction ähnelt.
        /// </summary>
        public static string Delta_SmartmatchCorrection {
            get {
                return ResourceManager.GetString("Delta SmartmatchCorrection", resourceCulture);
            }
        }
        
        /// <summary>
        ///    Sucht eine lokalisierte Zeichenfolge, die Delta Smartmatch Delta ähnelt.
        /// </summary>
        public static string Delta_SmartmatchDelta {
            get {
                return ResourceManager.GetString("Delta SmartmatchDelta", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Delta Smartmatch Undertone Delta ähnelt.
        /// </summary>
        public static string Delta_SmartmatchUndertoneDelta {
            get {
                return ResourceManager.GetString("Delta SmartmatchUndertoneDelta", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Delta Smartmatch Undertone Level ähnelt.
        /// </summary>
        public static string Delta_SmartmatchUndertoneLevel {
            get {
                return ResourceManager.GetString("Delta SmartmatchUndertoneLevel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Delta SpotColorToneValue ähnelt.
        /// </summary>
        public static string Delta_SpotColorToneValue {
            get {
                return ResourceManager.GetString("Delta SpotColorToneValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Delta SpotColorToneValueIncrease ähnelt.
        /// </summary>
        public static string Delta_SpotColorToneValueIncrease {
            get {
                return ResourceManager.GetString("Delta SpotColorToneValueIncrease", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Delta StainingScaleRatingIso105A04 ähnelt.
        /// </summary>
        public static string Delta_StainingScaleRatingIso105A04 {
            // The key contains the full identifier, including its digits. Any change to those
            // digits must be mirrored in the resource file.
            get {
                return ResourceManager.GetString("Delta StainingScaleRatingIso105A04", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Delta StrengthBaseRALLETEC ähnelt.
        /// </summary>
        public static string Delta_StrengthBaseRALLETEC {
            get {
                return ResourceManager.GetString("Delta StrengthBaseRALLETEC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Delta StrengthBaseDIN ähnelt.
        /// </summary>
        public static string Delta_StrengthBaseDIN {
            get {
                return ResourceManager.GetString("Delta StrengthBaseDIN", resourceCulture);
            }
        }
        
        /// <summary>
        ///    Sucht eine lokalisierte Zeichenfolge, die Delta StrengthBaseGall ähnelt.
        /// </summary>
        public static string Delta_StrengthBaseGall {
            get {
                return ResourceManager.GetString("Delta StrengthBaseGall", resourceCulture);
            }
        }
        
        /// <summary>
        ///    Sucht eine lokalisierte Zeichenfolge, die Delta StrengthBaseLambdaMax ähnelt.
        /// </summary>
        public static string Delta_StrengthBaseLambdaMax {
            get {
                return ResourceManager.GetString("Delta StrengthBaseLambdaMax", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Delta StrengthBaseLambdaUser ähnelt.
        /// </summary>
        public static string Delta_StrengthBaseLambdaUser {
            get {
                return ResourceManager.GetString("Delta StrengthBaseLambdaUser", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Delta StrengthBaseSUM ähnelt.
        /// </summary>
        public static string Delta_StrengthBaseSUM {
            get {
                return ResourceManager.GetString("Delta StrengthBaseSUM", resourceCulture);
            }
        }
        
        /// <summary>
        ///    Sucht eine lokalisierte Zeichenfolge, die Delta StrengthBaseWSUM ähnelt.
        /// </summary>
        public static string Delta_StrengthBaseWSUM {
            get {
                return ResourceManager.GetString("Delta StrengthBaseWSUM", resourceCulture);
            }
        }
        
        /// <summary>
        ///    Sucht eine lokalisierte Zeichenfolge, die Delta StrengthBaseX ähnelt.
        /// </summary>
        public static string Delta_StrengthBaseX {
            get {
                return ResourceManager.GetString("Delta StrengthBaseX", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Delta StrengthBaseY ähnelt.
        /// </summary>
        public static string Delta_StrengthBaseY {
            get {
                return ResourceManager.GetString("Delta StrengthBaseY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Delta StärkeBase Z ähnelt.
        /// </summary>
        public static string Delta_StrengthBaseZ {
            get {
                return ResourceManager.GetString("Delta StrengthBaseZ", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Delta SurfaceTemperature ähnelt.
        /// </summary>
        public static string Delta_SurfaceTemperature {
            get {
                return ResourceManager.GetString("Delta SurfaceTemperature", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Delta SValue ähnelt.
        /// </summary>
        public static string Delta_SValue {
            get {
                return ResourceManager.GetString("Delta SValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Delta ToneSpread ähnelt.
        /// </summary>
        public static string Delta_ToneSpread {
            get {
                return ResourceManager.GetString("Delta ToneSpread", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Delta Transparenz ähnelt.
        /// </summary>
        public static string DELTA_TRANSPARENCY {
            get {
                return ResourceManager.GetString("DELTA_TRANSPARENCY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Delta Transparenz DIN53147 ähnelt.
        /// </summary>
        public static string DELTA_TRANSPARENCY_DIN53147 {
            // DELTA_TRANSPARENCY_DIN53147 is a separate entry from DELTA_TRANSPARENCY. It does not
            // fall back to it.
            get {
                return ResourceManager.GetString("DELTA_TRANSPARENCY_DIN53147", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Delta TVI ähnelt.
        /// </summary>
        public static string Delta_TVI {
            get {
                return ResourceManager.GetString("Delta TVI", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Delta WavelengthMaxAbsorption ähnelt.
        /// </summary>
        public static string Delta_WavelengthMaxAbsorption {
            get {
                return ResourceManager.GetString("Delta WavelengthMaxAbsorption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Delta XYZ ähnelt.
        /// </summary>
        public static string Delta_XYZ {
            get {
                return ResourceManager.GetString("Delta XYZ", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Compensates for illuminants having nonuniform chromatic dispersive effects ähnelt.
        /// </summary>
        public static string DeltaA99Description {
            // Each DeltaXXDescription key pairs with a DeltaXXLabel key: A99, B99, C94 and C99.
            // Adding a parameter means adding both entries.
            get {
                return ResourceManager.GetString("DeltaA99Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die A99 LL ähnelt.
        /// </summary>
        public static string DeltaA99Label {
            get {
                return ResourceManager.GetString("DeltaA99Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Audi2000 CarParts ähnelt.
        /// </summary>
        public static string DeltaAudi2000CarParts {
            // These Audi2000 keys have no "Delta " prefix. They are separate from the
            // Delta_DeltaAudi2000 keys above.
            get {
                return ResourceManager.GetString("DeltaAudi2000CarParts", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Audi2000 MaxCarParts ähnelt.
        /// </summary>
        public static string DeltaAudi2000MaxCarParts {
            get {
                return ResourceManager.GetString("DeltaAudi2000MaxCarParts", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Audi2000 MaxPaintBatches ähnelt.
        /// </summary>
        public static string DeltaAudi2000MaxPaintBatches {
            get {
                return ResourceManager.GetString("DeltaAudi2000MaxPaintBatches", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Audi2000 MeanCarParts ähnelt.
        /// </summary>
        public static string DeltaAudi2000MeanCarParts {
            get {
                return ResourceManager.GetString("DeltaAudi2000MeanCarParts", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Audi2000 MeanPaintBatches ähnelt.
        /// </summary>
        public static string DeltaAudi2000MeanPaintBatches {
            get {
                return ResourceManager.GetString("DeltaAudi2000MeanPaintBatches", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Audi2000 PaintBatches ähnelt.
        /// </summary>
        public static string DeltaAudi2000PaintBatches {
            get {
                return ResourceManager.GetString("DeltaAudi2000PaintBatches", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Compensates for surface characteristics having non-uniform lightness effects at different reflexions ähnelt.
        /// </summary>
        public static string DeltaB99Description {
            get {
                return ResourceManager.GetString("DeltaB99Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die B99 LL ähnelt.
        /// </summary>
        public static string DeltaB99Label {
            get {
                return ResourceManager.GetString("DeltaB99Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Compensates for non-uniform chromatic effects of surface characteristics at different reflexions ähnelt.
        /// </summary>
        public static string DeltaC94Description {
            get {
                return ResourceManager.GetString("DeltaC94Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die C94 LL ähnelt.
        /// </summary>
        public static string DeltaC94Label {
            get {
                return ResourceManager.GetString("DeltaC94Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Compensates for nonuniform chromatic effects of the illuminants ähnelt.
        /// </summary>
        public static string DeltaC99Description {
            get {
                return ResourceManager.GetString("DeltaC99Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die C99 LL ähnelt.
        /// </summary>
        public static string DeltaC99Label {
            get {
                return ResourceManager.GetString("DeltaC99Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Ch ähnelt.
        /// </summary>
        public static string DeltaCh {
            get {
                return ResourceManager.GetString("DeltaCh", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Chroma ähnelt.
        /// </summary>
        public static string DeltaChromaIndexAbbreviation {
            get {
                return ResourceManager.GetString("DeltaChromaIndexAbbreviation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Chroma index ähnelt.
        /// </summary>
        public static string DeltaChromaIndexTooltip {
            get {
                return ResourceManager.GetString("DeltaChromaIndexTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Applies a weighting function based on the chroma of the standard ähnelt.
        /// </summary>
        public static string DeltaCmcParameterCDescription {
            // The CmcParameter Description and Label keys form pairs for C and L. A label without
            // a matching description returns null for the missing one.
            get {
                return ResourceManager.GetString("DeltaCmcParameterCDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die C (CMC) ähnelt.
        /// </summary>
        public static string DeltaCmcParameterCLabel {
            get {
                return ResourceManager.GetString("DeltaCmcParameterCLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Applies a weighting function dependant on the lightness of the standard ähnelt.
        /// </summary>
        public static string DeltaCmcParameterLDescription {
            get {
                return ResourceManager.GetString("DeltaCmcParameterLDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die L (CMC) ähnelt.
        /// </summary>
        public static string DeltaCmcParameterLLabel {
            get {
                return ResourceManager.GetString("DeltaCmcParameterLLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Delta Tonstärke ähnelt.
        /// </summary>
        public static string DeltaColorStrength {
            // This key is distinct from DELTA_COLOR_STRENGTH above, even where the displayed text
            // matches.
            get {
                return ResourceManager.GetString("DeltaColorStrength", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Delta-Daten ähnelt.
        /// </summary>
        public static string DeltaData {
            get {
                return ResourceManager.GetString("DeltaData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Delta-Dichte ähnelt.
        /// </summary>
        public static string DeltaDensity {
            get {
                return ResourceManager.GetString("DeltaDensity", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Von: ähnelt.
        /// </summary>
        public static string DeltaDensityManual {
            // The key name suggests a manual density value, but the text is a short caption ending
            // in a colon. Callers append a value after it.
            get {
                return ResourceManager.GetString("DeltaDensityManual", resourceCulture);
            }
        }
    }
}
#pragma warning restore 1591
