namespace Selratia.Localization.Abstractions {
    public partial class LiteralsResx {
        
        /// <summary>
        ///   Looks up a localized string similar to Enable/disable contrast optimization.
        /// </summary>
        public static string MixedEnableDisableContrastOptimization {
            get {
                return ResourceManager.GetString("MixedEnableDisableContrastOptimization", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Geometry.
        /// </summary>
        public static string MixedGeometry {
            get {
                return ResourceManager.GetString("MixedGeometry", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Model.
        /// </summary>
        public static string MixedModel {
            get {
                return ResourceManager.GetString("MixedModel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to MODE.
        /// </summary>
        public static string MODE {
            get {
                return ResourceManager.GetString("MODE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Model.
        /// </summary>
        public static string Model {
            get {
                return ResourceManager.GetString("Model", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Modified.
        /// </summary>
        public static string MODIFICATION_DATE {
            get {
                return ResourceManager.GetString("MODIFICATION_DATE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Modified (local).
        /// </summary>
        public static string MODIFICATION_DATE_LONG {
            get {
                return ResourceManager.GetString("MODIFICATION_DATE_LONG", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Modify.
        /// </summary>
        public static string MODIFY {
            get {
                return ResourceManager.GetString("MODIFY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to More than 9 pigments to correct.
        /// </summary>
        public static string MORE_THAN_9_PIGMENTS_TO_CORRECT {
            get {
                return ResourceManager.GetString("MORE_THAN_9_PIGMENTS_TO_CORRECT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Recipe contains more than two additional Ingredients.
        /// </summary>
        public static string MORE_THAN_TWO_ADDITIONAL_INGREDIENTS {
            get {
                return ResourceManager.GetString("MORE_THAN_TWO_ADDITIONAL_INGREDIENTS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to There are more obligatory colorants than calibration samples.
        /// </summary>
        public static string MoreColorantsThanCalibrationSamples {
            get {
                return ResourceManager.GetString("MoreColorantsThanCalibrationSamples", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to More than one black ingredient detected ({0}) but no default black defined.
        /// </summary>
        public static string MoreThanOneBlackIngredientDetected0ButNoDefaultBlackDefined {
            get {
                return ResourceManager.GetString("MoreThanOneBlackIngredientDetected0ButNoDefaultBlackDefined", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to We found more than one Pricelist for the current Pricelist User Group.
        /// </summary>
        public static string MoreThanOnePriceListFoundForCurrentPriceListUserGroup {
            get {
                return ResourceManager.GetString("MoreThanOnePriceListFoundForCurrentPriceListUserGroup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to More than one product matches the current recipe { 0 }.
        /// </summary>
        public static string MoreThanOneProductMatchesTheCurrentRecipe {
            get {
                return ResourceManager.GetString("MoreThanOneProductMatchesTheCurrentRecipe", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to More than one white ingredient detected ({0}) but no default white defined.
        /// </summary>
        public static string MoreThanOneWhiteIngredientDetected0ButNoDefaultWhiteDefined {
            get {
                return ResourceManager.GetString("MoreThanOneWhiteIngredientDetected0ButNoDefaultWhiteDefined", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Move folder.
        /// </summary>
        public static string MoveFolder {
            get {
                return ResourceManager.GetString("MoveFolder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Do you really want to move the folder &quot;{0}&quot; into &quot;{1}&quot;?.
        /// </summary>
        public static string MoveFolderMessage {
            get {
                return ResourceManager.GetString("MoveFolderMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to much.
        /// </summary>
        public static string MUCH {
            get {
                return ResourceManager.GetString("MUCH", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Multi Angle.
        /// </summary>
        public static string MultiAngle {
            get {
                return ResourceManager.GetString("MultiAngle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Multi Angle 3 Circular.
        /// </summary>
        public static string MultiAngle_3_Circular {
            get {
                return ResourceManager.GetString("MultiAngle 3 Circular", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Multi Angle 4 Circular.
        /// </summary>
        public static string MultiAngle_4_Circular {
            get {
                return ResourceManager.GetString("MultiAngle 4 Circular", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Multi Angle 5 Planar.
        /// </summary>
        public static string MultiAngle_5_Planar {
            get {
                return ResourceManager.GetString("MultiAngle 5 Planar", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Multiangle is allowed.
        /// </summary>
        public static string MULTIANGLE_ALLOWED {
            get {
                return ResourceManager.GetString("MULTIANGLE_ALLOWED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Multiflux 128 flux.
        /// </summary>
        public static string MULTIFLUX_128FLUX {
            get {
                return ResourceManager.GetString("MULTIFLUX_128FLUX", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Multiflux 16 flux.
        /// </summary>
        public static string MULTIFLUX_16FLUX {
            get {
                return ResourceManager.GetString("MULTIFLUX_16FLUX", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Multiflux 32 flux.
        /// </summary>
        public static string MULTIFLUX_32FLUX {
            get {
                return ResourceManager.GetString("MULTIFLUX_32FLUX", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Multiflux is allowed .
        /// </summary>
        public static string MULTIFLUX_ALLOWED {
            get {
                return ResourceManager.GetString("MULTIFLUX_ALLOWED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Multi-Job Card.
        /// </summary>
        public static string MultiJobScorecard {
            get {
                return ResourceManager.GetString("MultiJobScorecard", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Multiple breakdown level.
        /// </summary>
        public static string MULTIPLE_BREAKDOWN_LEVEL {
            get {
                return ResourceManager.GetString("MULTIPLE_BREAKDOWN_LEVEL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to More than one fixed leftover recipe matched the recipe.
        ///You found an eLIS Bug.
        ///Please contact support..
        /// </summary>
        public static string MULTIPLE_FIXED_LEFTOVERS_INFO {
            get {
                return ResourceManager.GetString("MULTIPLE_FIXED_LEFTOVERS_INFO", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to More than one job for the requested method found.
        /// </summary>
        public static string MULTIPLE_JOBS_FOR_METHOD_FOUND {
            get {
                return ResourceManager.GetString("MULTIPLE_JOBS_FOR_METHOD_FOUND", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to To enable adding multiple samples, select only one or zero sample.You have selected {0} samples..
        /// </summary>
        public static string MULTIPLE_SAMPLES_SELECTED {
            get {
                return ResourceManager.GetString("MULTIPLE_SAMPLES_SELECTED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to More than one Spectrum condition not possible with SPM.
        /// </summary>
        public static string MULTIPLE_SPECTRUM_CONDITIONS {
            get {
                return ResourceManager.GetString("MULTIPLE_SPECTRUM_CONDITIONS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Multiple colorant sets.
        /// </summary>
        public static string MultipleColorantSets {
            get {
                return ResourceManager.GetString("MultipleColorantSets", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Multiple measurements for condition: {0}.
        /// </summary>
        public static string MultipleMeasurementsForCondition0 {
            get {
                return ResourceManager.GetString("MultipleMeasurementsForCondition0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Multi-standard mode.
        /// </summary>
        public static string multiStandardSamplesCheckEdit {
            get {
                return ResourceManager.GetString("multiStandardSamplesCheckEdit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &amp;must be greater than 0.
        /// </summary>
        public static string MUST_BE_GREATER_0 {
            get {
                return ResourceManager.GetString("MUST_BE_GREATER_0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to must be greater or equal than 0.
        /// </summary>
        public static string MUST_BE_GREATER_EQUAL_0 {
            get {
                return ResourceManager.GetString("MUST_BE_GREATER_EQUAL_0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to must be input.
        /// </summary>
        public static string MUST_BE_INPUT {
            get {
                return ResourceManager.GetString("MUST_BE_INPUT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to must be numeric.
        /// </summary>
        public static string MUST_BE_NUMERIC {
            get {
                return ResourceManager.GetString("MUST_BE_NUMERIC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You must include a recipe type.
        /// </summary>
        public static string MUST_INCLUDE_RECIPE_TYPE {
            get {
                return ResourceManager.GetString("MUST_INCLUDE_RECIPE_TYPE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You must use a unique {0} name.
        /// </summary>
        public static string MUST_USE_UNIQUE_NAME {
            get {
                return ResourceManager.GetString("MUST_USE_UNIQUE_NAME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You must use a unique recipe name.
        /// </summary>
        public static string MUST_USE_UNIQUE_RECIPE_NAME {
            get {
                return ResourceManager.GetString("MUST_USE_UNIQUE_RECIPE_NAME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Account.
        /// </summary>
        public static string MyAccount {
            get {
                return ResourceManager.GetString("MyAccount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Name.
        /// </summary>
        public static string NAME {
            get {
                return ResourceManager.GetString("NAME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Another {0} with name &quot;{{1}}&quot; already exist.
        /// </summary>
        public static string NAME_ALREADY_EXIST {
            get {
                return ResourceManager.GetString("NAME_ALREADY_EXIST", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The name already exists in another workpad.
        /// </summary>
        public static string NAME_ALREADY_EXIST_OTHER_GROUP {
            get {
                return ResourceManager.GetString("NAME_ALREADY_EXIST_OTHER_GROUP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Name exists already.
        /// </summary>
        public static string NAME_EXISTS {
            get {
                return ResourceManager.GetString("NAME_EXISTS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The name already exists in this folder.
        /// </summary>
        public static string NAME_EXISTS_IN_FOLDER {
            get {
                return ResourceManager.GetString("NAME_EXISTS_IN_FOLDER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You must enter a name..
        /// </summary>
        public static string NAME_MISSING {
            get {
                return ResourceManager.GetString("NAME_MISSING", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Same {0} name already exists. You must use unique names..
        /// </summary>
        public static string NameAlreadyExists {
            get {
                return ResourceManager.GetString("NameAlreadyExists", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You must enter a valid name..
        /// </summary>
        public static string NAMEING_MISSING {
            get {
                return ResourceManager.GetString("NAMEING_MISSING", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Name is mandatory and must be filled.
        /// </summary>
        public static string NameIsMandatoryAndMustBeFilled {
            get {
                return ResourceManager.GetString("NameIsMandatoryAndMustBeFilled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Name must be filled.
        /// </summary>
        public static string NameMustBeFilled {
            get {
                return ResourceManager.GetString("NameMustBeFilled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The {0} does not contain sample name parts compatible with &quot;Recipes&quot;, the autonaming feature will not work..
        /// </summary>
        public static string NamingSchema0NotCompatibleForRecipes {
            get {
                return ResourceManager.GetString("NamingSchema0NotCompatibleForRecipes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The {0} does not contain sample name parts compatible with &quot;Scan Mode&quot; &quot;Automatic&quot;, the autonaming feature will not work..
        /// </summary>
        public static string NamingSchema0NotCompatibleWithScanMode {
            get {
                return ResourceManager.GetString("NamingSchema0NotCompatibleWithScanMode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Need black spectrum.
        /// </summary>
        public static string NEED_BLACK_SPECTRUM {
            get {
                return ResourceManager.GetString("NEED_BLACK_SPECTRUM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Need white and black substrate.
        /// </summary>
        public static string NEED_BLACK_WHITE_SUBSTRATE {
            get {
                return ResourceManager.GetString("NEED_BLACK_WHITE_SUBSTRATE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The pigment database needs update.
        /// </summary>
        public static string NEED_DATABASE_UPDATE {
            get {
                return ResourceManager.GetString("NEED_DATABASE_UPDATE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Some pigments are missing in the target département database. Would you like to update your local database first?.
        /// </summary>
        public static string NEED_DATABASE_UPDATE_INFO {
            get {
                return ResourceManager.GetString("NEED_DATABASE_UPDATE_INFO", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Need optical data for binder.
        /// </summary>
        public static string NEED_OPTICAL_DATA_FOR_BINDER {
            get {
                return ResourceManager.GetString("NEED_OPTICAL_DATA_FOR_BINDER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The recipe needs recalculation. Please use the &apos;Recalculate Recipe&apos; menu option.
        /// </summary>
        public static string NEED_RECALCULATION {
            get {
                return ResourceManager.GetString("NEED_RECALCULATION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Spectrum is required..
        /// </summary>
        public static string NEED_SPECTRUM {
            get {
                return ResourceManager.GetString("NEED_SPECTRUM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The substrate effect coefficient is equal to zero. In this case the formulation can not be calculated..
        /// </summary>
        public static string NEFF_IS_ZERO {
            get {
                return ResourceManager.GetString("NEFF_IS_ZERO", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Neither default White nor default Black defined.
        /// </summary>
        public static string NeitherDefaultWhiteNorDefaultBlackDefined {
            get {
                return ResourceManager.GetString("NeitherDefaultWhiteNorDefaultBlackDefined", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Never.
        /// </summary>
        public static string NEVER {
            get {
                return ResourceManager.GetString("NEVER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New Additive.
        /// </summary>
        public static string NEW_ADDITIVE {
            get {
                return ResourceManager.GetString("NEW_ADDITIVE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Application name.
        /// </summary>
        public static string NEW_APPLICATION_NAME {
            get {
                return ResourceManager.GetString("NEW_APPLICATION_NAME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New Binder.
        /// </summary>
        public static string NEW_BINDER {
            get {
                return ResourceManager.GetString("NEW_BINDER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New Brand.
        /// </summary>
        public static string NEW_BRAND {
            get {
                return ResourceManager.GetString("NEW_BRAND", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New brand folder.
        /// </summary>
        public static string NEW_BRAND_FOLDER {
            get {
                return ResourceManager.GetString("NEW_BRAND_FOLDER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New Calibration substrate folder.
        /// </summary>
        public static string NEW_CALIBRATION_SUBSTRATE_FOLDER {
            get {
                return ResourceManager.GetString("NEW_CALIBRATION_SUBSTRATE_FOLDER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New can folder.
        /// </summary>
        public static string NEW_CAN_FOLDER {
            get {
                return ResourceManager.GetString("NEW_CAN_FOLDER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New Catalog Folder.
        /// </summary>
        public static string NEW_CATALOG_FOLDER {
            get {
                return ResourceManager.GetString("NEW_CATALOG_FOLDER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New Colorant.
        /// </summary>
        public static string NEW_COLORANT {
            get {
                return ResourceManager.GetString("NEW_COLORANT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New Colorantset folder.
        /// </summary>
        public static string NEW_COLORANT_SET_FOLDER {
            get {
                return ResourceManager.GetString("NEW_COLORANT_SET_FOLDER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enter a name and description. Choose the optical models and the substrate..
        /// </summary>
        public static string NEW_COLORANT_SET_STEP1 {
            get {
                return ResourceManager.GetString("NEW_COLORANT_SET_STEP1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Assign the Optical data for the bases and colorants..
        /// </summary>
        public static string NEW_COLORANT_SET_STEP2 {
            get {
                return ResourceManager.GetString("NEW_COLORANT_SET_STEP2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Choose colorant recipe calculation engine settings..
        /// </summary>
        public static string NEW_COLORANT_SET_STEP3 {
            get {
                return ResourceManager.GetString("NEW_COLORANT_SET_STEP3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New Default Binder.
        /// </summary>
        public static string NEW_DEFAULT_BINDER {
            get {
                return ResourceManager.GetString("NEW_DEFAULT_BINDER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New Default Black.
        /// </summary>
        public static string NEW_DEFAULT_BLACK {
            get {
                return ResourceManager.GetString("NEW_DEFAULT_BLACK", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New Default White.
        /// </summary>
        public static string NEW_DEFAULT_WHITE {
            get {
                return ResourceManager.GetString("NEW_DEFAULT_WHITE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New effect.
        /// </summary>
        public static string NEW_EFFECT {
            get {
                return ResourceManager.GetString("NEW_EFFECT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New Folder.
        /// </summary>
        public static string NEW_FOLDER {
            get {
                return ResourceManager.GetString("NEW_FOLDER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New Group.
        /// </summary>
        public static string NEW_GROUP {
            get {
                return ResourceManager.GetString("NEW_GROUP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New Key.
        /// </summary>
        public static string NEW_KEY {
            get {
                return ResourceManager.GetString("NEW_KEY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &lt;New Leftover&gt;.
        /// </summary>
        public static string NEW_LEFTOVER {
            get {
                return ResourceManager.GetString("NEW_LEFTOVER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New master standard is allowed.
        /// </summary>
        public static string NEW_MASTERSTANDARD_ALLOWED {
            get {
                return ResourceManager.GetString("NEW_MASTERSTANDARD_ALLOWED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New master standard from default is allowed.
        /// </summary>
        public static string NEW_MASTERSTANDARD_FROM_DEFAULT_ALLOWED {
            get {
                return ResourceManager.GetString("NEW_MASTERSTANDARD_FROM_DEFAULT_ALLOWED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New master standard from template is allowed.
        /// </summary>
        public static string NEW_MASTERSTANDARD_FROM_TEMPLATE_ALLOWED {
            get {
                return ResourceManager.GetString("NEW_MASTERSTANDARD_FROM_TEMPLATE_ALLOWED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New AdditiveGroup.
        /// </summary>
        public static string NEW_OPTION {
            get {
                return ResourceManager.GetString("NEW_OPTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New Order.
        /// </summary>
        public static string NEW_ORDER {
            get {
                return ResourceManager.GetString("NEW_ORDER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New order.
        /// </summary>
        public static string NEW_ORDER_TOOLTIP {
            get {
                return ResourceManager.GetString("NEW_ORDER_TOOLTIP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New production data folder.
        /// </summary>
        public static string NEW_PRODUCTION_DATA_FOLDER {
            get {
                return ResourceManager.GetString("NEW_PRODUCTION_DATA_FOLDER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New QC Job Folder.
        /// </summary>
        public static string NEW_QC_JOB_FOLDER {
            get {
                return ResourceManager.GetString("NEW_QC_JOB_FOLDER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New QC Method.
        /// </summary>
        public static string NEW_QC_METHOD {
            get {
                return ResourceManager.GetString("NEW_QC_METHOD", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New QC Method Folder.
        /// </summary>
        public static string NEW_QC_METHOD_FOLDER {
            get {
                return ResourceManager.GetString("NEW_QC_METHOD_FOLDER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New QC Template.
        /// </summary>
        public static string NEW_QC_TEMPLATE {
            get {
                return ResourceManager.GetString("NEW_QC_TEMPLATE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New Recipe.
        /// </summary>
        public static string NEW_RECIPE {
            get {
                return ResourceManager.GetString("NEW_RECIPE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New recipe folder.
        /// </summary>
        public static string NEW_RECIPE_FOLDER {
            get {
                return ResourceManager.GetString("NEW_RECIPE_FOLDER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New Report template folder.
        /// </summary>
        public static string NEW_REPORT_TEMPLATE_FOLDER {
            get {
                return ResourceManager.GetString("NEW_REPORT_TEMPLATE_FOLDER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New standard folder.
        /// </summary>
        public static string NEW_STANDARD_FOLDER {
            get {
                return ResourceManager.GetString("NEW_STANDARD_FOLDER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New Standard Template folder.
        /// </summary>
        public static string NEW_STANDARD_TEMPLATE_FOLDER {
            get {
                return ResourceManager.GetString("NEW_STANDARD_TEMPLATE_FOLDER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New Substrate folder.
        /// </summary>
        public static string NEW_SUBSTRATE_FOLDER {
            get {
                return ResourceManager.GetString("NEW_SUBSTRATE_FOLDER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New template.
        /// </summary>
        public static string NEW_TEMPLATE {
            get {
                return ResourceManager.GetString("NEW_TEMPLATE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New Template folder.
        /// </summary>
        public static string NEW_TEMPLATE_FOLDER {
            get {
                return ResourceManager.GetString("NEW_TEMPLATE_FOLDER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New White &amp; Black.
        /// </summary>
        public static string NEW_WHITE_BLACK {
            get {
                return ResourceManager.GetString("NEW_WHITE_BLACK", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New {0}.
        /// </summary>
        public static string New0 {
            get {
                return ResourceManager.GetString("New0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New {0} folder.
        /// </summary>
        public static string New0Folder {
            get {
                return ResourceManager.GetString("New0Folder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New {0} from Template.
        /// </summary>
        public static string New0FromTemplate {
            get {
                return ResourceManager.GetString("New0FromTemplate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New {0} name.
        /// </summary>
        public static string New0Name {
            get {
                return ResourceManager.GetString("New0Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New {0} report.
        /// </summary>
        public static string New0Report {
            get {
                return ResourceManager.GetString("New0Report", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New {0} template.
        /// </summary>
        public static string New0Template {
            get {
                return ResourceManager.GetString("New0Template", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New {0} template folder.
        /// </summary>
        public static string New0TemplateFolder {
            get {
                return ResourceManager.GetString("New0TemplateFolder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New advanced {0} report.
        /// </summary>
        public static string NewAdvanced0Report {
            get {
                return ResourceManager.GetString("NewAdvanced0Report", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New advanced QC report.
        /// </summary>
        public static string NewAdvancedQCReport {
            get {
                return ResourceManager.GetString("NewAdvancedQCReport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New advanced recipe report template.
        /// </summary>
        public static string NewAdvancedRecipeReportTemplate {
            get {
                return ResourceManager.GetString("NewAdvancedRecipeReportTemplate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New advanced standard report.
        /// </summary>
        public static string NewAdvancedStandardReport {
            get {
                return ResourceManager.GetString("NewAdvancedStandardReport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New Calibration substrate.
        /// </summary>
        public static string NewCalibrationSubstrate {
            get {
                return ResourceManager.GetString("NewCalibrationSubstrate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New Can.
        /// </summary>
        public static string NewCan {
            get {
                return ResourceManager.GetString("NewCan", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New Colorant set.
        /// </summary>
        public static string NewColorantSet {
            get {
                return ResourceManager.GetString("NewColorantSet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New color chart...
        /// </summary>
        public static string NewColorChart {
            get {
                return ResourceManager.GetString("NewColorChart", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New color chart folder...
        /// </summary>
        public static string NewColorChartFolder {
            get {
                return ResourceManager.GetString("NewColorChartFolder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New colormatch template...
        /// </summary>
        public static string NewColormatchTemplate {
            get {
                return ResourceManager.GetString("NewColormatchTemplate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New color quality.
        /// </summary>
        public static string NewColorQuality {
            get {
                return ResourceManager.GetString("NewColorQuality", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New color quality folder.
        /// </summary>
        public static string NewColorQualityFolder {
            get {
                return ResourceManager.GetString("NewColorQualityFolder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New color quality from recipe.
        /// </summary>
        public static string NewColorQualityFromRecipe {
            get {
                return ResourceManager.GetString("NewColorQualityFromRecipe", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New color quality from sample.
        /// </summary>
        public static string NewColorQualityFromSample {
            get {
                return ResourceManager.GetString("NewColorQualityFromSample", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New color quality from template.
        /// </summary>
        public static string NewColorQualityFromTemplate {
            get {
                return ResourceManager.GetString("NewColorQualityFromTemplate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New color quality report template.
        /// </summary>
        public static string NewColorQualityReportTemplate {
            get {
                return ResourceManager.GetString("NewColorQualityReportTemplate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New color quality template.
        /// </summary>
        public static string NewColorQualityTemplate {
            get {
                return ResourceManager.GetString("NewColorQualityTemplate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New color quality template folder.
        /// </summary>
        public static string NewColorQualityTemplateFolder {
            get {
                return ResourceManager.GetString("NewColorQualityTemplateFolder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New color quality template from template.
        /// </summary>
        public static string NewColorQualityTemplateFromTemplate {
            get {
                return ResourceManager.GetString("NewColorQualityTemplateFromTemplate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New color quality template wizard.
        /// </summary>
        public static string NewColorQualityTemplateWizard {
            get {
                return ResourceManager.GetString("NewColorQualityTemplateWizard", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New color quality wizard.
        /// </summary>
        public static string NewColorQualityWizard {
            get {
                return ResourceManager.GetString("NewColorQualityWizard", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New ink match ticket...
        /// </summary>
        public static string NewInkMatchTicket {
            get {
                return ResourceManager.GetString("NewInkMatchTicket", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New job limit.
        /// </summary>
        public static string NewJobLimit {
            get {
                return ResourceManager.GetString("NewJobLimit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New Limit.
        /// </summary>
        public static string NewLimit {
            get {
                return ResourceManager.GetString("NewLimit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New measurement.
        /// </summary>
        public static string NewMeasurement {
            get {
                return ResourceManager.GetString("NewMeasurement", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sample measurements are only available in a &apos;Measure&apos; job. Please open a measure job and load the desired recipe to this job..
        /// </summary>
        public static string NewMeasurementInMeasurementsAreaAvailable {
            get {
                return ResourceManager.GetString("NewMeasurementInMeasurementsAreaAvailable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New name.
        /// </summary>
        public static string NewName {
            get {
                return ResourceManager.GetString("NewName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New password and confirmation doesn´t match.
        /// </summary>
        public static string NewPasswordAndConfirmationDoesNotMatch {
            get {
                return ResourceManager.GetString("NewPasswordAndConfirmationDoesNotMatch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New password can not be empty.
        /// </summary>
        public static string NewPasswordCannotBeEmpty {
            get {
                return ResourceManager.GetString("NewPasswordCannotBeEmpty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New product template...
        /// </summary>
        public static string NewProductTemplate {
            get {
                return ResourceManager.GetString("NewProductTemplate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New product template folder...
        /// </summary>
        public static string NewProductTemplateFolder {
            get {
                return ResourceManager.GetString("NewProductTemplateFolder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New QC Job.
        /// </summary>
        public static string NewQCJob {
            get {
                return ResourceManager.GetString("NewQCJob", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New QC Job from Template.
        /// </summary>
        public static string NewQCJobFromTemplate {
            get {
                return ResourceManager.GetString("NewQCJobFromTemplate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New QC report.
        /// </summary>
        public static string NewQCReport {
            get {
                return ResourceManager.GetString("NewQCReport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New QC Template.
        /// </summary>
        public static string NewQCTemplate {
            get {
                return ResourceManager.GetString("NewQCTemplate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New Recipe.
        /// </summary>
        public static string NewRecipe {
            get {
                return ResourceManager.GetString("NewRecipe", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New Recipe from Template.
        /// </summary>
        public static string NewRecipeFromTemplate {
            get {
                return ResourceManager.GetString("NewRecipeFromTemplate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New recipe report template.
        /// </summary>
        public static string NewRecipeReportTemplate {
            get {
                return ResourceManager.GetString("NewRecipeReportTemplate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New Standard.
        /// </summary>
        public static string NewStandard {
            get {
                return ResourceManager.GetString("NewStandard", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New Standard from Template.
        /// </summary>
        public static string NewStandardFromTemplate {
            get {
                return ResourceManager.GetString("NewStandardFromTemplate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New standard report.
        /// </summary>
        public static string NewStandardReport {
            get {
                return ResourceManager.GetString("NewStandardReport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New Standard Template.
        /// </summary>
        public static string NewStandardTemplate {
            get {
                return ResourceManager.GetString("NewStandardTemplate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New substrate.
        /// </summary>
        public static string NewSubstrate {
            get {
                return ResourceManager.GetString("NewSubstrate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Next.
        /// </summary>
        public static string Next {
            get {
                return ResourceManager.GetString("Next", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Do you want to start the next reading?.
        /// </summary>
        public static string NEXT_READING {
            get {
                return ResourceManager.GetString("NEXT_READING", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to There are more {0}.  Do you want to continue?.
        /// </summary>
        public static string NEXT_SAMPLE {
            get {
                return ResourceManager.GetString("NEXT_SAMPLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Do you want to continue with new sample?.
        /// </summary>
        public static string NextRecipe {
            get {
                return ResourceManager.GetString("NextRecipe", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} files have been removed.
        /// </summary>
        public static string NFilesRemoved {
            get {
                return ResourceManager.GetString("NFilesRemoved", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} {1} Files selected.
        /// </summary>
        public static string NFilesSelected {
            get {
                return ResourceManager.GetString("NFilesSelected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No.
        /// </summary>
        public static string NO {
            get {
                return ResourceManager.GetString("NO", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You selected a gray pigment, but there are no gray or white additives to choose.
        /// </summary>
        public static string NO_ADDITIVES_TO_CHOOSE {
            get {
                return ResourceManager.GetString("NO_ADDITIVES_TO_CHOOSE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No answer from QSIS.
        /// </summary>
        public static string NO_ANSWER_FROM_QSIS {
            get {
                return ResourceManager.GetString("NO_ANSWER_FROM_QSIS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No answer from SAP.
        /// </summary>
        public static string NO_ANSWER_FROM_SAP {
            get {
                return ResourceManager.GetString("NO_ANSWER_FROM_SAP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No Batch correction.
        /// </summary>
        public static string NO_BATCH_CORRECTION {
            get {
                return ResourceManager.GetString("NO_BATCH_CORRECTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to There is no binder defined in colorant set..
        /// </summary>
        public static string NO_BINDER_DEFINED {
            get {
                return ResourceManager.GetString("NO_BINDER_DEFINED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No binder or leftover has been selected..
        /// </summary>
        public static string NO_BINDER_OR_LEFTOVER_SELECTED {
            get {
                return ResourceManager.GetString("NO_BINDER_OR_LEFTOVER_SELECTED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to There are no calibration samples..
        /// </summary>
        public static string NO_CALIBRATION_SAMPLES {
            get {
                return ResourceManager.GetString("NO_CALIBRATION_SAMPLES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No colorant set opened.
        ///Open a colorant set and activate engine.
        ///Or refresh the screen..
        /// </summary>
        public static string NO_COLORANT_SET_OPENED {
            get {
                return ResourceManager.GetString("NO_COLORANT_SET_OPENED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No Colorantset..
        /// </summary>
        public static string NO_COLORANTSET {
            get {
                return ResourceManager.GetString("NO_COLORANTSET", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No compatible measurement available..
        /// </summary>
        public static string NO_COMPATIBLE_MEASUREMENT {
            get {
                return ResourceManager.GetString("NO_COMPATIBLE_MEASUREMENT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No compatible measurement available for this job to calibrate with..
        /// </summary>
        public static string NO_COMPATIBLE_MEASUREMENT_FOR_JOB {
            get {
                return ResourceManager.GetString("NO_COMPATIBLE_MEASUREMENT_FOR_JOB", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No composition.
        /// </summary>
        public static string NO_COMPOSITION {
            get {
                return ResourceManager.GetString("NO_COMPOSITION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No corrected recipe found.
        /// </summary>
        public static string NO_CORRECTED_RECIPE_FOUND {
            get {
                return ResourceManager.GetString("NO_CORRECTED_RECIPE_FOUND", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No correction has been calculated, no data send.
        /// </summary>
        public static string NO_CORRECTION_HAS_BEEN_CALC_NO_SENT {
            get {
                return ResourceManager.GetString("NO_CORRECTION_HAS_BEEN_CALC_NO_SENT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No data send..
        /// </summary>
        public static string NO_DATA {
            get {
                return ResourceManager.GetString("NO_DATA", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No data send..
        /// </summary>
        public static string NO_DATA_SEND {
            get {
                return ResourceManager.GetString("NO_DATA_SEND", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You failed to specify a default binder..
        /// </summary>
        public static string NO_DEFAULT_BINDER_SPECIFIED {
            get {
                return ResourceManager.GetString("NO_DEFAULT_BINDER_SPECIFIED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No default template found in folder.
        ///There is no default template set in this folder.
        ///In order to import colors please select one default template..
        /// </summary>
        public static string NO_DEFAULT_TEMPLATE_FOUND {
            get {
                return ResourceManager.GetString("NO_DEFAULT_TEMPLATE_FOUND", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No dispenser machine.
        /// </summary>
        public static string NO_DISPENSERMACHINE {
            get {
                return ResourceManager.GetString("NO_DISPENSERMACHINE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You need the Microsoft .NET Framework to continue..
        /// </summary>
        public static string NO_DOTNETFRAMEWORK {
            get {
                return ResourceManager.GetString("NO_DOTNETFRAMEWORK", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No default EMail client available. For this feature you need a working EMail client. If you have already an EMail client, try to sent the EMail to your EMailclient.&lt;br /&gt;If you do not own an EMail client you can easily create an send the EMail from the Colibri User Profile.
        /// </summary>
        public static string NO_EMAIL_CLIENT {
            get {
                return ResourceManager.GetString("NO_EMAIL_CLIENT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No database for enterprise export defined. Please open the Edit DHP XML File.
        ///Contact your company´s IT support..
        /// </summary>
        public static string NO_ENTERPRISE_EXPORT_DATABASE_DEFINED {
            get {
                return ResourceManager.GetString("NO_ENTERPRISE_EXPORT_DATABASE_DEFINED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No password for enterprise export database defined. Please open the Edit DHP XML File.
        ///Contact your company´s IT support..
        /// </summary>
        public static string NO_ENTERPRISE_EXPORT_DATABASE_PASSWORD_DEFINED {
            get {
                return ResourceManager.GetString("NO_ENTERPRISE_EXPORT_DATABASE_PASSWORD_DEFINED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No username for enterprise export database defined. Please open the Edit DHP XML File.
        ///Contact your company´s IT support..
        /// </summary>
        public static string NO_ENTERPRISE_EXPORT_DATABASE_USER_DEFINED {
            get {
                return ResourceManager.GetString("NO_ENTERPRISE_EXPORT_DATABASE_USER_DEFINED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &gt;No server for enterprise export defined. Please open the Edit DHP XML File.
        ///Contact your company´s IT support..
        /// </summary>
        public static string NO_ENTERPRISE_EXPORT_SERVER_DEFINED {
            get {
                return ResourceManager.GetString("NO_ENTERPRISE_EXPORT_SERVER_DEFINED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No server url for enterprise export defined. Please open the Edit DHP XML File.
        ///Contact your company´s IT support..
        /// </summary>
        public static string NO_ENTERPRISE_EXPORT_WEBSERVICE_URL_DEFINED {
            get {
                return ResourceManager.GetString("NO_ENTERPRISE_EXPORT_WEBSERVICE_URL_DEFINED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No color recipe found..
        /// </summary>
        public static string NO_EXPERT_SYSTEM_DATA {
            get {
                return ResourceManager.GetString("NO_EXPERT_SYSTEM_DATA", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No export database for enterprise export defined. Please open the Edit DHP XML File.
        ///Contact your company´s IT support..
        /// </summary>
        public static string NO_EXPORDATABASE_DEFINED {
            get {
                return ResourceManager.GetString("NO_EXPORDATABASE_DEFINED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No export stylesheet for enterprise export defined. Please open the Edit DHP XML File.
        ///Contact your company´s IT support..
        /// </summary>
        public static string NO_EXPORT_STYLESHEET_DEFINED {
            get {
                return ResourceManager.GetString("NO_EXPORT_STYLESHEET_DEFINED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No export file for enterprise export defined. Please open the Edit DHP XML File.
        ///Contact your company´s IT support..
        /// </summary>
        public static string NO_EXPORTFILE_DEFINED {
            get {
                return ResourceManager.GetString("NO_EXPORTFILE_DEFINED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No folder selected..
        /// </summary>
        public static string NO_FOLDER_SELECTED {
            get {
                return ResourceManager.GetString("NO_FOLDER_SELECTED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No optical data could be found..
        /// </summary>
        public static string NO_GOOD_OPTICAL_DATA_AVAILABLE {
            get {
                return ResourceManager.GetString("NO_GOOD_OPTICAL_DATA_AVAILABLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No optical data for 3 flux could be found, please use the 2 flux engine..
        /// </summary>
        public static string NO_GOOD_OPTICAL_DATA_AVAILABLE_3FLUX {
            get {
                return ResourceManager.GetString("NO_GOOD_OPTICAL_DATA_AVAILABLE_3FLUX", resourceCulture);
            }
        }
    }
}
