namespace Selratia.Localization.Abstractions {
    using System;
    
    
    public partial class LiteralsResx {
        
        /// <summary>
        ///   Looks up a localized string similar to No good optical data available for multi flux.
        /// </summary>
        public static string NO_GOOD_OPTICAL_DATA_AVAILABLE_MULTIFLUX {
            get {
                return ResourceManager.GetString("NO_GOOD_OPTICAL_DATA_AVAILABLE_MULTIFLUX", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No good substrate....
        /// </summary>
        public static string NO_GOOD_SUBSTRATE {
            get {
                return ResourceManager.GetString("NO_GOOD_SUBSTRATE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No group.
        /// </summary>
        public static string NO_GROUP {
            get {
                return ResourceManager.GetString("NO_GROUP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No group selected...
        /// </summary>
        public static string NO_GROUP_SELECTED {
            get {
                return ResourceManager.GetString("NO_GROUP_SELECTED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Help.
        /// </summary>
        public static string NO_HELP {
            get {
                return ResourceManager.GetString("NO_HELP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No illuminant or observer defined...cannot import.
        /// </summary>
        public static string NO_ILLUMINANT_OR_OBSERVER_DEFINED_CANNOT_IMPORT {
            get {
                return ResourceManager.GetString("NO_ILLUMINANT_OR_OBSERVER_DEFINED_CANNOT_IMPORT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No illuminant or observer defined...using default..
        /// </summary>
        public static string NO_ILLUMINANT_OR_OBSERVER_DEFINED_USE_DEFAULT {
            get {
                return ResourceManager.GetString("NO_ILLUMINANT_OR_OBSERVER_DEFINED_USE_DEFAULT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to no stylesheet defined for import.
        /// </summary>
        public static string NO_IMPORT_STYLESHEET_DEFINED {
            get {
                return ResourceManager.GetString("NO_IMPORT_STYLESHEET_DEFINED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No file defined.
        /// </summary>
        public static string NO_IMPORTFILE_DEFINED {
            get {
                return ResourceManager.GetString("NO_IMPORTFILE_DEFINED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No import type selected.
        /// </summary>
        public static string NO_IMPORTTYPE_SELECTED {
            get {
                return ResourceManager.GetString("NO_IMPORTTYPE_SELECTED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No ingredient for MultiselectPrefilled.
        /// </summary>
        public static string NO_INGREDIENT_FOR_PREFILLED {
            get {
                return ResourceManager.GetString("NO_INGREDIENT_FOR_PREFILLED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No ingredient selection for ingredient deletion....
        /// </summary>
        public static string NO_INGREDIENT_SELECTION_FOR_DELETION {
            get {
                return ResourceManager.GetString("NO_INGREDIENT_SELECTION_FOR_DELETION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No ingredient selection for ingredient paste....
        /// </summary>
        public static string NO_INGREDIENT_SELECTION_FOR_PASTE {
            get {
                return ResourceManager.GetString("NO_INGREDIENT_SELECTION_FOR_PASTE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No ingredients to paste.
        /// </summary>
        public static string NO_INGREDIENTS_TO_PASTE {
            get {
                return ResourceManager.GetString("NO_INGREDIENTS_TO_PASTE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No initial recipe with sessionId found.
        /// </summary>
        public static string NO_INITIAL_RECIPE_WITH_SESSIONID_FOUND {
            get {
                return ResourceManager.GetString("NO_INITIAL_RECIPE_WITH_SESSIONID_FOUND", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No instrument configured.
        /// </summary>
        public static string NO_INSTRUMENT_CONFIGURED {
            get {
                return ResourceManager.GetString("NO_INSTRUMENT_CONFIGURED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to no leftover pigment.
        /// </summary>
        public static string NO_LEFTOVER_PIGMENT {
            get {
                return ResourceManager.GetString("NO_LEFTOVER_PIGMENT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No machines.
        /// </summary>
        public static string NO_MACHINES {
            get {
                return ResourceManager.GetString("NO_MACHINES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to no mapping file defined.
        /// </summary>
        public static string NO_MAPPING_FILE_DEFINED {
            get {
                return ResourceManager.GetString("NO_MAPPING_FILE_DEFINED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No matching material found....
        /// </summary>
        public static string NO_MATERIAL_FOUND {
            get {
                return ResourceManager.GetString("NO_MATERIAL_FOUND", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to no more than 3 subtemplates possible.
        /// </summary>
        public static string NO_MORE_THAN_3_SUBTEMPLATES {
            get {
                return ResourceManager.GetString("NO_MORE_THAN_3_SUBTEMPLATES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to no multi flux optical data available.
        /// </summary>
        public static string NO_MULTI_FLUX_OPTICAL_DATA_AVAILABLE {
            get {
                return ResourceManager.GetString("NO_MULTI_FLUX_OPTICAL_DATA_AVAILABLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No name.
        /// </summary>
        public static string NO_NAME {
            get {
                return ResourceManager.GetString("NO_NAME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No negative values.
        /// </summary>
        public static string NO_NEGATIVE_VALUES {
            get {
                return ResourceManager.GetString("NO_NEGATIVE_VALUES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No of recipes not found in CxF file.
        /// </summary>
        public static string NO_OF_RECIPES_NOT_FOUND_IN_CXF_FILE {
            get {
                return ResourceManager.GetString("NO_OF_RECIPES_NOT_FOUND_IN_CXF_FILE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No of recipes with invalid colorants.
        /// </summary>
        public static string NO_OF_RECIPES_WITH_INVALID_COLORANTS {
            get {
                return ResourceManager.GetString("NO_OF_RECIPES_WITH_INVALID_COLORANTS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No of recipes without spectrum.
        /// </summary>
        public static string NO_OF_RECIPES_WITHOUT_SPECTRUM {
            get {
                return ResourceManager.GetString("NO_OF_RECIPES_WITHOUT_SPECTRUM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to no option selected.
        /// </summary>
        public static string NO_OPTION_SELECTED {
            get {
                return ResourceManager.GetString("NO_OPTION_SELECTED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No order found....
        /// </summary>
        public static string NO_ORDER_FOUND {
            get {
                return ResourceManager.GetString("NO_ORDER_FOUND", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No physical sample available.
        /// </summary>
        public static string NO_PHYSICAL_SAMPLE_AVAILABLE {
            get {
                return ResourceManager.GetString("NO_PHYSICAL_SAMPLE_AVAILABLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to <No pigment defined>.
        /// </summary>
        public static string NO_PIGMENT {
            get {
                return ResourceManager.GetString("NO_PIGMENT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No printer defined....
        /// </summary>
        public static string NO_PRINTER_DEFINED {
            get {
                return ResourceManager.GetString("NO_PRINTER_DEFINED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to no product code defined.
        /// </summary>
        public static string NO_PRODUCT_CODE_DEFINED {
            get {
                return ResourceManager.GetString("NO_PRODUCT_CODE_DEFINED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No recipe found.
        /// </summary>
        public static string NO_RECIPE_FOUND {
            get {
                return ResourceManager.GetString("NO_RECIPE_FOUND", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No recipe generated.
        /// </summary>
        public static string NO_RECIPE_GENERATED {
            get {
                return ResourceManager.GetString("NO_RECIPE_GENERATED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No recipe has been calculated for this request.
        /// </summary>
        public static string NO_RECIPE_HAS_BEEN_CALCULATED_FOR_THIS_REQUEST {
            get {
                return ResourceManager.GetString("NO_RECIPE_HAS_BEEN_CALCULATED_FOR_THIS_REQUEST", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No recipe name.
        /// </summary>
        public static string NO_RECIPE_NAME {
            get {
                return ResourceManager.GetString("NO_RECIPE_NAME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No recipe available - color space and/or white reference mismatch.
        /// </summary>
        public static string NO_RECIPE_OR_CS_MISMATCH {
            get {
                return ResourceManager.GetString("NO_RECIPE_OR_CS_MISMATCH", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No recipe has a given OID....
        /// </summary>
        public static string NO_RECIPE_WITH_OID {
            get {
                return ResourceManager.GetString("NO_RECIPE_WITH_OID", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No recipe within the limits.
        /// </summary>
        public static string NO_RECIPE_WITHIN_THE_LIMITS {
            get {
                return ResourceManager.GetString("NO_RECIPE_WITHIN_THE_LIMITS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to no redirection url defined for session.
        /// </summary>
        public static string NO_REDIRECTION_URL_DEFINED_FOR_SESSION {
            get {
                return ResourceManager.GetString("NO_REDIRECTION_URL_DEFINED_FOR_SESSION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No reflectance measurement.
        /// </summary>
        public static string NO_REFLECTANCE_MEASUREMENT {
            get {
                return ResourceManager.GetString("NO_REFLECTANCE_MEASUREMENT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No request for sessionId.
        /// </summary>
        public static string NO_REQUEST_FOR_SESSIONID {
            get {
                return ResourceManager.GetString("NO_REQUEST_FOR_SESSIONID", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No role.
        /// </summary>
        public static string NO_ROLE {
            get {
                return ResourceManager.GetString("NO_ROLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No sample found... retry after FLOGIC has sent data to database.
        /// </summary>
        public static string NO_SAMPLE_FOUND_RETRY_AFTER_FLOGIC_SENT_DATA {
            get {
                return ResourceManager.GetString("NO_SAMPLE_FOUND_RETRY_AFTER_FLOGIC_SENT_DATA", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No sample selected.
        /// </summary>
        public static string NO_SAMPLE_SELECTED {
            get {
                return ResourceManager.GetString("NO_SAMPLE_SELECTED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No samples added.
        /// </summary>
        public static string NO_SAMPLES_ADDED {
            get {
                return ResourceManager.GetString("NO_SAMPLES_ADDED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No samples for calculation.
        /// </summary>
        public static string NO_SAMPLES_FOR_CALCULATION {
            get {
                return ResourceManager.GetString("NO_SAMPLES_FOR_CALCULATION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No samples selected for calculation.
        /// </summary>
        public static string NO_SAMPLES_SELECTED_FOR_CALCULATION {
            get {
                return ResourceManager.GetString("NO_SAMPLES_SELECTED_FOR_CALCULATION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No sessionId available... CalcConnect might not be configured.
        /// </summary>
        public static string NO_SESSIONID_AVAILABLE {
            get {
                return ResourceManager.GetString("NO_SESSIONID_AVAILABLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No slot for measurement.
        /// </summary>
        public static string NO_SLOT_FOR_MEASUREMENT {
            get {
                return ResourceManager.GetString("NO_SLOT_FOR_MEASUREMENT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to no spectro configured.
        /// </summary>
        public static string NO_SPECTRO_CONFIGURED {
            get {
                return ResourceManager.GetString("NO_SPECTRO_CONFIGURED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No spectrometer defined.
        /// </summary>
        public static string NO_SPECTROMETER_DEFINED {
            get {
                return ResourceManager.GetString("NO_SPECTROMETER_DEFINED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No spectrum in standard....
        /// </summary>
        public static string NO_SPECTRUM_IN_STANDARD {
            get {
                return ResourceManager.GetString("NO_SPECTRUM_IN_STANDARD", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No spectrum in standard, using target spectrum....
        /// </summary>
        public static string NO_SPECTRUM_IN_STANDARD_USE_TARGET {
            get {
                return ResourceManager.GetString("NO_SPECTRUM_IN_STANDARD_USE_TARGET", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to no standard and no physical sample.
        /// </summary>
        public static string NO_STANDARD_AND_NO_PHYSICAL_SAMPLE {
            get {
                return ResourceManager.GetString("NO_STANDARD_AND_NO_PHYSICAL_SAMPLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No standard defined (in source color space)....
        /// </summary>
        public static string NO_STANDARD_DEFINED_IN_SOURCE {
            get {
                return ResourceManager.GetString("NO_STANDARD_DEFINED_IN_SOURCE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No standard found....
        /// </summary>
        public static string NO_STANDARD_FOUND {
            get {
                return ResourceManager.GetString("NO_STANDARD_FOUND", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No standard name.
        /// </summary>
        public static string NO_STANDARD_NAME {
            get {
                return ResourceManager.GetString("NO_STANDARD_NAME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No subindustry selected.
        /// </summary>
        public static string NO_SUBINDUSTRY_SELECTED {
            get {
                return ResourceManager.GetString("NO_SUBINDUSTRY_SELECTED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No substrate.
        /// </summary>
        public static string NO_SUBSTRATE {
            get {
                return ResourceManager.GetString("NO_SUBSTRATE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No substrate folder selected.
        /// </summary>
        public static string NO_SUBSTRATE_FOLDER_SELECTED {
            get {
                return ResourceManager.GetString("NO_SUBSTRATE_FOLDER_SELECTED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No substrate found....
        /// </summary>
        public static string NO_SUBSTRATE_FOUND {
            get {
                return ResourceManager.GetString("NO_SUBSTRATE_FOUND", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No substrate selected.
        /// </summary>
        public static string NO_SUBSTRATE_SELECTED {
            get {
                return ResourceManager.GetString("NO_SUBSTRATE_SELECTED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No target folder selected....
        /// </summary>
        public static string NO_TARGET_FOLDER {
            get {
                return ResourceManager.GetString("NO_TARGET_FOLDER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No target spectrum.
        /// </summary>
        public static string NO_TARGET_SPECTRUM {
            get {
                return ResourceManager.GetString("NO_TARGET_SPECTRUM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No template defined to print from method: &apos;{0}&apos;.
        /// </summary>
        public static string NO_TEMPLATE_DEFINED_FOR_METHOD {
            get {
                return ResourceManager.GetString("NO_TEMPLATE_DEFINED_FOR_METHOD", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No template name.
        /// </summary>
        public static string NO_TEMPLATE_NAME {
            get {
                return ResourceManager.GetString("NO_TEMPLATE_NAME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No transmission measurement.
        /// </summary>
        public static string NO_TRANSMISSION_MEASUREMENT {
            get {
                return ResourceManager.GetString("NO_TRANSMISSION_MEASUREMENT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No update available.
        /// </summary>
        public static string NO_UPDATE_AVAILABLE {
            get {
                return ResourceManager.GetString("NO_UPDATE_AVAILABLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to no URL defined in config.xml.
        /// </summary>
        public static string NO_URL_DEFINED_IN_WEBCONFIG {
            get {
                return ResourceManager.GetString("NO_URL_DEFINED_IN_WEBCONFIG", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No userId.
        /// </summary>
        public static string NO_USERID {
            get {
                return ResourceManager.GetString("NO_USERID", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No valid folder.
        /// </summary>
        public static string NO_VALID_FOLDER {
            get {
                return ResourceManager.GetString("NO_VALID_FOLDER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to VCredist.
        /// </summary>
        public static string NO_VCREDIST {
            get {
                return ResourceManager.GetString("NO_VCREDIST", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No webservice accessible....
        /// </summary>
        public static string NO_WEBSERVICE_ACCESSIBLE {
            get {
                return ResourceManager.GetString("NO_WEBSERVICE_ACCESSIBLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to no webservice URL defined for session.
        /// </summary>
        public static string NO_WEBSERVICE_URL_DEFINED_FOR_SESSION {
            get {
                return ResourceManager.GetString("NO_WEBSERVICE_URL_DEFINED_FOR_SESSION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No &apos;{0}&apos; defined in source....
        /// </summary>
        public static string No0DefinedInSource {
            get {
                return ResourceManager.GetString("No0DefinedInSource", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No '{0}' found....
        /// </summary>
        public static string No0Found {
            get {
                return ResourceManager.GetString("No0Found", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The ingredient does not have an assigned measurement yet. Do you wish to proceed and assign a measurement to the ingredient?.
        /// </summary>
        public static string NoAssignedMeasurement {
            get {
                return ResourceManager.GetString("NoAssignedMeasurement", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No batch correction - NEW.
        /// </summary>
        public static string NoBatchCorrectionNew {
            get {
                return ResourceManager.GetString("NoBatchCorrectionNew", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No binder or leftover pigment defined.
        /// </summary>
        public static string NoBinderOrLeftover {
            get {
                return ResourceManager.GetString("NoBinderOrLeftover", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No can sizes defined.
        /// </summary>
        public static string NoCanSizesDefined {
            get {
                return ResourceManager.GetString("NoCanSizesDefined", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No chart.
        /// </summary>
        public static string NoChart {
            get {
                return ResourceManager.GetString("NoChart", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No collection found....
        /// </summary>
        public static string NoCollectionFound {
            get {
                return ResourceManager.GetString("NoCollectionFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No collection selected....
        /// </summary>
        public static string NoCollectionSelected {
            get {
                return ResourceManager.GetString("NoCollectionSelected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No colorant set.
        /// </summary>
        public static string NoColorantSet {
            get {
                return ResourceManager.GetString("NoColorantSet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No colorant set available in ifsx file....
        /// </summary>
        public static string NoColorantSetAvailableInIfsxFile {
            get {
                return ResourceManager.GetString("NoColorantSetAvailableInIfsxFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No colorant set found.
        /// </summary>
        public static string NoColorantSetFound {
            get {
                return ResourceManager.GetString("NoColorantSetFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No colorant set spectrum conditions for filter({0}).
        /// </summary>
        public static string NoColorantSetSpectrumConditionsForFilter0 {
            get {
                return ResourceManager.GetString("NoColorantSetSpectrumConditionsForFilter0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No colorant set yet, save and try again..
        /// </summary>
        public static string NoColorantSetYetSaveAndTryAgain {
            get {
                return ResourceManager.GetString("NoColorantSetYetSaveAndTryAgain", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No condition.
        /// </summary>
        public static string NoCondition {
            get {
                return ResourceManager.GetString("NoCondition", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No condition defined.
        /// </summary>
        public static string NoConditionDefined {
            get {
                return ResourceManager.GetString("NoConditionDefined", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No correction without can.
        /// </summary>
        public static string NoCorrectionWithoutCan {
            get {
                return ResourceManager.GetString("NoCorrectionWithoutCan", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No delta.
        /// </summary>
        public static string NoDelta {
            get {
                return ResourceManager.GetString("NoDelta", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No element selected....
        /// </summary>
        public static string NoElementSelected {
            get {
                return ResourceManager.GetString("NoElementSelected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No folder to remove....
        /// </summary>
        public static string NoFolderToRemove {
            get {
                return ResourceManager.GetString("NoFolderToRemove", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No free product code....
        /// </summary>
        public static string NoFreeProductCode {
            get {
                return ResourceManager.GetString("NoFreeProductCode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No license.
        /// </summary>
        public static string NoLicense {
            get {
                return ResourceManager.GetString("NoLicense", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No limit.
        /// </summary>
        public static string NoLimit {
            get {
                return ResourceManager.GetString("NoLimit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No margin.
        /// </summary>
        public static string NoMargin {
            get {
                return ResourceManager.GetString("NoMargin", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No match.
        /// </summary>
        public static string NoMatch {
            get {
                return ResourceManager.GetString("NoMatch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No matching can found.
        /// </summary>
        public static string NoMatchingCanFound {
            get {
                return ResourceManager.GetString("NoMatchingCanFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No measurement.
        /// </summary>
        public static string NoMeasurement {
            get {
                return ResourceManager.GetString("NoMeasurement", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to no measurement for condition({0}).
        /// </summary>
        public static string NoMeasurementForCondition0 {
            get {
                return ResourceManager.GetString("NoMeasurementForCondition0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No measurements... No sequence got added to job.
        /// </summary>
        public static string NoMeasurementsNoSequenceGotAddedToJob {
            get {
                return ResourceManager.GetString("NoMeasurementsNoSequenceGotAddedToJob", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Nominal.
        /// </summary>
        public static string Nominal {
            get {
                return ResourceManager.GetString("Nominal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Nominal.
        /// </summary>
        public static string NominalISO126472 {
            get {
                return ResourceManager.GetString("NominalISO126472", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Non Woven Fabric.
        /// </summary>
        public static string NON_WOVEN_FABRIC {
            get {
                return ResourceManager.GetString("NON_WOVEN_FABRIC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to None.
        /// </summary>
        public static string NONE {
            get {
                return ResourceManager.GetString("NONE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Non-Periodic.
        /// </summary>
        public static string NonPeriodic {
            get {
                return ResourceManager.GetString("NonPeriodic", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No. of pages.
        /// </summary>
        public static string NoOfPages {
            get {
                return ResourceManager.GetString("NoOfPages", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No parent found for Id: &apos;{0}&apos;.
        /// </summary>
        public static string NoParentFoundForId {
            get {
                return ResourceManager.GetString("NoParentFoundForId", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No pastes defined.
        /// </summary>
        public static string NoPastesDefined {
            get {
                return ResourceManager.GetString("NoPastesDefined", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No permission to view or use color qualities.
        /// </summary>
        public static string NoPermissionToViewUseColorQualities {
            get {
                return ResourceManager.GetString("NoPermissionToViewUseColorQualities", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No permission to view or use patches and/or charts.
        /// </summary>
        public static string NoPermissionToViewUsePatchesCharts {
            get {
                return ResourceManager.GetString("NoPermissionToViewUsePatchesCharts", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No permission to view or use product templates.
        /// </summary>
        public static string NoPermissionToViewUseProductTemplates {
            get {
                return ResourceManager.GetString("NoPermissionToViewUseProductTemplates", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No price groups defined.
        /// </summary>
        public static string NoPriceGroupsDefined {
            get {
                return ResourceManager.GetString("NoPriceGroupsDefined", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No price list found for current price list user group.
        /// </summary>
        public static string NoPriceListFoundForCurrentPriceListUserGroup {
            get {
                return ResourceManager.GetString("NoPriceListFoundForCurrentPriceListUserGroup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No product matches the current recipe.
        /// </summary>
        public static string NoProductMatchesTheCurrentRecipe {
            get {
                return ResourceManager.GetString("NoProductMatchesTheCurrentRecipe", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No product(s) defined for selected pricelist.
        /// </summary>
        public static string NoProductsDefinedForPricelist {
            get {
                return ResourceManager.GetString("NoProductsDefinedForPricelist", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No product template found.
        /// </summary>
        public static string NoProductTemplateFound {
            get {
                return ResourceManager.GetString("NoProductTemplateFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No recipe name schema defined in &apos;{0}&apos;-recipe name schema&apos;.
        /// </summary>
        public static string NoRecipeNameSchemaDefinedInRecipeNameSchema {
            get {
                return ResourceManager.GetString("NoRecipeNameSchemaDefinedInRecipeNameSchema", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No recipes available on sample.
        /// </summary>
        public static string NoRecipesAvailableOnSample {
            get {
                return ResourceManager.GetString("NoRecipesAvailableOnSample", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No recipes selected.
        /// </summary>
        public static string NoRecipesSelected {
            get {
                return ResourceManager.GetString("NoRecipesSelected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No response.
        /// </summary>
        public static string NoResponse {
            get {
                return ResourceManager.GetString("NoResponse", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Normal.
        /// </summary>
        public static string Normal {
            get {
                return ResourceManager.GetString("Normal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No sample available.
        /// </summary>
        public static string NoSampleAvailable {
            get {
                return ResourceManager.GetString("NoSampleAvailable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No samples found....
        /// </summary>
        public static string NoSamplesFound {
            get {
                return ResourceManager.GetString("NoSamplesFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No sample(s) to replace.
        /// </summary>
        public static string NoSamplesToReplace {
            get {
                return ResourceManager.GetString("NoSamplesToReplace", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No search results.
        /// </summary>
        public static string NoSearchResults {
            get {
                return ResourceManager.GetString("NoSearchResults", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No selection.
        /// </summary>
        public static string NoSelection {
            get {
                return ResourceManager.GetString("NoSelection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No source file selected.
        /// </summary>
        public static string NoSourceFileSelected {
            get {
                return ResourceManager.GetString("NoSourceFileSelected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No spectrometer selected.
        /// </summary>
        public static string NoSpectrometerSelected {
            get {
                return ResourceManager.GetString("NoSpectrometerSelected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No standard folder selected....
        /// </summary>
        public static string NoStandardFolderSelected {
            get {
                return ResourceManager.GetString("NoStandardFolderSelected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No standards selected.
        /// </summary>
        public static string NoStandardsSelected {
            get {
                return ResourceManager.GetString("NoStandardsSelected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No database to sync with selected... skipping table database sync.
        /// </summary>
        public static string NoSyncDatabase {
            get {
                return ResourceManager.GetString("NoSyncDatabase", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No sync framework available... skipping database..
        /// </summary>
        public static string NoSyncFramework {
            get {
                return ResourceManager.GetString("NoSyncFramework", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to not allowed to set value to absolute...it is a batch..
        /// </summary>
        public static string NOT_ALLOWED_ABSOLUTE_BATCH {
            get {
                return ResourceManager.GetString("NOT_ALLOWED_ABSOLUTE_BATCH", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Not allowed to remove, you would lack a color quality...
        /// </summary>
        public static string NOT_ALLOWED_TO_REMOVE {
            get {
                return ResourceManager.GetString("NOT_ALLOWED_TO_REMOVE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to not applicable.
        /// </summary>
        public static string NOT_APPLICABLE {
            get {
                return ResourceManager.GetString("NOT_APPLICABLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Not applicable, measurement parameters...please close and reopen menu.
        /// </summary>
        public static string NOT_APPLICABLE_MEAS_PARAMS {
            get {
                return ResourceManager.GetString("NOT_APPLICABLE_MEAS_PARAMS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to not connected.
        /// </summary>
        public static string NOT_CONNECTED {
            get {
                return ResourceManager.GetString("NOT_CONNECTED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Not enough different samples available.
        /// </summary>
        public static string NOT_ENOUGH_DIFFERENT_SAMPLES {
            get {
                return ResourceManager.GetString("NOT_ENOUGH_DIFFERENT_SAMPLES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Not enough permissions - color quality permission required...
        /// </summary>
        public static string NOT_ENOUGH_PERMISSIONS {
            get {
                return ResourceManager.GetString("NOT_ENOUGH_PERMISSIONS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Not enough permissions for manual input in measurement.
        /// </summary>
        public static string NOT_ENOUGH_PERMISSIONS_EMEAS {
            get {
                return ResourceManager.GetString("NOT_ENOUGH_PERMISSIONS_EMEAS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to NOT IMPORTED.
        /// </summary>
        public static string NOT_IMPORTED {
            get {
                return ResourceManager.GetString("NOT_IMPORTED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to not possible, web access blocked for this function!.
        /// </summary>
        public static string NOT_POSSIBLE_WEB_ACCESS {
            get {
                return ResourceManager.GetString("NOT_POSSIBLE_WEB_ACCESS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Not allowed, recipe unlock sequence failed.
        /// </summary>
        public static string NOT_RECIPE_UNLOCK_SEQUENCE_ALLOWED {
            get {
                return ResourceManager.GetString("NOT_RECIPE_UNLOCK_SEQUENCE_ALLOWED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Not root folder...
        /// </summary>
        public static string NOT_ROOT_FOLDER {
            get {
                return ResourceManager.GetString("NOT_ROOT_FOLDER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Not all Groups allowed.
        /// </summary>
        public static string NotAllGroupsAllowed {
            get {
                return ResourceManager.GetString("NotAllGroupsAllowed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to GROUP_AIRFLOW is not part of the group of the selected instrument. The instrument might not reply to the call of an optimizer that needs measurements. Please check the configuration of the stabilizer.
        /// </summary>
        public static string NotAllGroupsAllowedMessage {
            get {
                return ResourceManager.GetString("NotAllGroupsAllowedMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to { &quot;0&quot;} are not part of the group of the selected instrument. The instrument might not reply to the call of an optimizer that needs measurements. Please check the configuration of the stabilizer..
        /// </summary>
        public static string NotAllGroupsAllowedMessageMulti {
            get {
                return ResourceManager.GetString("NotAllGroupsAllowedMessageMulti", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to not allowed.
        /// </summary>
        public static string NotAllowed {
            get {
                return ResourceManager.GetString("NotAllowed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No target folder selected..
        /// </summary>
        public static string NoTargetFolderSelected {
            get {
                return ResourceManager.GetString("NoTargetFolderSelected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Not available.
        /// </summary>
        public static string NotAvailable {
            get {
                return ResourceManager.GetString("NotAvailable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Not enough data for ({0}).
        /// </summary>
        public static string NotEnoughDataFor0 {
            get {
                return ResourceManager.GetString("NotEnoughDataFor0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to not enough measurements for this type of sequence available....
        /// </summary>
        public static string NotEnoughMeasurements {
            get {
                return ResourceManager.GetString("NotEnoughMeasurements", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Not enough Permissions for backup or restore of a BACPAC.
        /// </summary>
        public static string NotEnoughPermissionsForBacPacRestore {
            get {
                return ResourceManager.GetString("NotEnoughPermissionsForBacPacRestore", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to not enough privileges.
        /// </summary>
        public static string NotEnoughPrivileges {
            get {
                return ResourceManager.GetString("NotEnoughPrivileges", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Not found.
        /// </summary>
        public static string NotFound {
            get {
                return ResourceManager.GetString("NotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Nothing to dispense...
        /// </summary>
        public static string NOTHING_TO_DISPENSE {
            get {
                return ResourceManager.GetString("NOTHING_TO_DISPENSE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to nothing to be saved.
        /// </summary>
        public static string NothingToBeSaved {
            get {
                return ResourceManager.GetString("NothingToBeSaved", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to nothing to do.
        /// </summary>
        public static string NothingToDo {
            get {
                return ResourceManager.GetString("NothingToDo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to noticable.
        /// </summary>
        public static string NOTICABLE {
            get {
                return ResourceManager.GetString("NOTICABLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Brands.
        /// </summary>
        public static string NOTIFY_BRANDS {
            get {
                return ResourceManager.GetString("NOTIFY_BRANDS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed.
        /// </summary>
        public static string NOTIFY_FAILED {
            get {
                return ResourceManager.GetString("NOTIFY_FAILED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Job ID.
        /// </summary>
        public static string NOTIFY_JOB_ID {
            get {
                return ResourceManager.GetString("NOTIFY_JOB_ID", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Job name.
        /// </summary>
        public static string NOTIFY_JOB_NAME {
            get {
                return ResourceManager.GetString("NOTIFY_JOB_NAME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Lifecycle status of test piece.
        /// </summary>
        public static string NOTIFY_LIFECYCLE_STATUS {
            get {
                return ResourceManager.GetString("NOTIFY_LIFECYCLE_STATUS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Link.
        /// </summary>
        public static string NOTIFY_LINK {
            get {
                return ResourceManager.GetString("NOTIFY_LINK", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Link to job list.
        /// </summary>
        public static string NOTIFY_LINK_JOB_LIST {
            get {
                return ResourceManager.GetString("NOTIFY_LINK_JOB_LIST", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Passed / Failed status of test piece.
        /// </summary>
        public static string NOTIFY_PASSED_FAILED_STATUS {
            get {
                return ResourceManager.GetString("NOTIFY_PASSED_FAILED_STATUS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Success.
        /// </summary>
        public static string NOTIFY_SUCCESS {
            get {
                return ResourceManager.GetString("NOTIFY_SUCCESS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Not supported.
        /// </summary>
        public static string NotSupported {
            get {
                return ResourceManager.GetString("NotSupported", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ({0}) recipes with result code greater than 50: &apos;Some additional calculations apply. Please check the result info field for details of the individual problems&apos;.
        /// </summary>
        public static string NRecipesWithResultCodeGreaterThan50Warning {
            get {
                return ResourceManager.GetString("NRecipesWithResultCodeGreaterThan50Warning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Number.
        /// </summary>
        public static string NUMBER {
            get {
                return ResourceManager.GetString("NUMBER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Number of Cans.
        /// </summary>
        public static string NUMBER_OF_CANS {
            get {
                return ResourceManager.GetString("NUMBER_OF_CANS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to # Recipes.
        /// </summary>
        public static string NUMBER_OF_RECIPES {
            get {
                return ResourceManager.GetString("NUMBER_OF_RECIPES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Number of Standards.
        /// </summary>
        public static string NUMBER_OF_STANDARDS {
            get {
                return ResourceManager.GetString("NUMBER_OF_STANDARDS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Number of &apos;{0}&apos;.
        /// </summary>
        public static string NumberOf0 {
            get {
                return ResourceManager.GetString("NumberOf0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to number of clusters ({0}), cannot be larger than number of standards({1}).
        /// </summary>
        public static string NumberOfClusters0CannotBeLargerThanNumberOf12 {
            get {
                return ResourceManager.GetString("NumberOfClusters0CannotBeLargerThanNumberOf12", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Number of clusters cannot be larger than number of standards!.
        /// </summary>
        public static string NumberOfClustersCannotBeLargerThanNumberOfStandards {
            get {
                return ResourceManager.GetString("NumberOfClustersCannotBeLargerThanNumberOfStandards", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Number of Failed Measurements.
        /// </summary>
        public static string NumberOfFailedMeasurements {
            get {
                return ResourceManager.GetString("NumberOfFailedMeasurements", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Number of failed sequences.
        /// </summary>
        public static string NumberOfFailedSequences {
            get {
                return ResourceManager.GetString("NumberOfFailedSequences", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to number of measurements.
        /// </summary>
        public static string NumberOfMeasurements {
            get {
                return ResourceManager.GetString("NumberOfMeasurements", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Number of Passed Measurements.
        /// </summary>
        public static string NumberOfPassedMeasurements {
            get {
                return ResourceManager.GetString("NumberOfPassedMeasurements", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Number of passed sequences.
        /// </summary>
        public static string NumberOfPassedSequences {
            get {
                return ResourceManager.GetString("NumberOfPassedSequences", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Number of Produced Cans.
        /// </summary>
        public static string NumberOfProducedCans {
            get {
                return ResourceManager.GetString("NumberOfProducedCans", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Number Of Qc Jobs.
        /// </summary>
        public static string NumberOfQcJobs {
            get {
                return ResourceManager.GetString("NumberOfQcJobs", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Number of spectra: ({0}), first value: ({1}).
        /// </summary>
        public static string NumberOfSpectraAndFirstValue {
            get {
                return ResourceManager.GetString("NumberOfSpectraAndFirstValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to N.
        /// </summary>
        public static string NumericFormattingDecimalOne {
            get {
                return ResourceManager.GetString("NumericFormattingDecimalOne", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to N2.
        /// </summary>
        public static string NumericFormattingDecimalTwo {
            get {
                return ResourceManager.GetString("NumericFormattingDecimalTwo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to N0.
        /// </summary>
        public static string NumericFormattingFullNumber {
            get {
                return ResourceManager.GetString("NumericFormattingFullNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 3D Object Viewer.
        /// </summary>
        public static string OBJECT_VIEWER_3D {
            get {
                return ResourceManager.GetString("OBJECT_VIEWER_3D", resourceCulture);
            }
        }
    }
}
