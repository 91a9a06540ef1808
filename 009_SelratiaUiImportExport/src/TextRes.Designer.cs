namespace Selratia.Ui.ImportExport {
    using System;
    
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "18.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class TextRes {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal TextRes() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Colibri.Ui.ImportExport.TextRes", typeof(TextRes).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string AddFolderToGrid {
            get {
                return ResourceManager.GetString("AddFolderToGrid", resourceCulture);
            }
        }
        
        internal static string AddRecipeToGrid {
            get {
                return ResourceManager.GetString("AddRecipeToGrid", resourceCulture);
            }
        }
        
        internal static string CleanupRecipes {
            get {
                return ResourceManager.GetString("CleanupRecipes", resourceCulture);
            }
        }
        
        internal static string Collection {
            get {
                return ResourceManager.GetString("Collection", resourceCulture);
            }
        }
        
        internal static string CollectRecipe {
            get {
                return ResourceManager.GetString("CollectRecipe", resourceCulture);
            }
        }
        
        internal static string BelvitoShop {
            get {
                return ResourceManager.GetString("BelvitoShop", resourceCulture);
            }
        }
        
        internal static string CouldNotFindFollowingCans {
            get {
                return ResourceManager.GetString("CouldNotFindFollowingCans", resourceCulture);
            }
        }
        
        internal static string CsvFilter {
            get {
                return ResourceManager.GetString("CsvFilter", resourceCulture);
            }
        }
        
        internal static string Selvera {
            get {
                return ResourceManager.GetString("Selvera", resourceCulture);
            }
        }
        
        internal static string DataGroup {
            get {
                return ResourceManager.GetString("DataGroup", resourceCulture);
            }
        }
        
        internal static string ErrorDetails {
            get {
                return ResourceManager.GetString("ErrorDetails", resourceCulture);
            }
        }
        
        internal static string ExportFailed {
            get {
                return ResourceManager.GetString("ExportFailed", resourceCulture);
            }
        }
        
        internal static string ExportWasCanceled {
            get {
                return ResourceManager.GetString("ExportWasCanceled", resourceCulture);
            }
        }
        
        internal static string FinishedLoadingRecipes {
            get {
                return ResourceManager.GetString("FinishedLoadingRecipes", resourceCulture);
            }
        }
        
        internal static string Folder {
            get {
                return ResourceManager.GetString("Folder", resourceCulture);
            }
        }
        
        internal static string Hero {
            get {
                return ResourceManager.GetString("Hero", resourceCulture);
            }
        }
        
        internal static string IdentifyProductsAndSubproductsForRecipe {
            get {
                return ResourceManager.GetString("IdentifyProductsAndSubproductsForRecipe", resourceCulture);
            }
        }
        
        internal static string InvalidRecipesNotExported {
            get {
                return ResourceManager.GetString("InvalidRecipesNotExported", resourceCulture);
            }
        }
        
        internal static string Italtinto {
            get {
                return ResourceManager.GetString("Italtinto", resourceCulture);
            }
        }
        
        internal static string Largo {
            get {
                return ResourceManager.GetString("Largo", resourceCulture);
            }
        }
        
        internal static string LastCurrentTransformItem {
            get {
                return ResourceManager.GetString("LastCurrentTransformItem", resourceCulture);
            }
        }
        
        internal static string LastCurrentWriteItem {
            get {
                return ResourceManager.GetString("LastCurrentWriteItem", resourceCulture);
            }
        }
        
        internal static string LastErrorMessage {
            get {
                return ResourceManager.GetString("LastErrorMessage", resourceCulture);
            }
        }
        
        internal static string LoadingFolderStructureFromDb {
            get {
                return ResourceManager.GetString("LoadingFolderStructureFromDb", resourceCulture);
            }
        }
        
        internal static string LoadingRecipesFromDb {
            get {
                return ResourceManager.GetString("LoadingRecipesFromDb", resourceCulture);
            }
        }
        
        internal static string Lrc {
            get {
                return ResourceManager.GetString("Lrc", resourceCulture);
            }
        }
        
        internal static string Lrf {
            get {
                return ResourceManager.GetString("Lrf", resourceCulture);
            }
        }
        
        internal static string Lrp {
            get {
                return ResourceManager.GetString("Lrp", resourceCulture);
            }
        }
        
        internal static string Mdbfdt {
            get {
                return ResourceManager.GetString("Mdbfdt", resourceCulture);
            }
        }
        
        internal static string Mdbunv {
            get {
                return ResourceManager.GetString("Mdbunv", resourceCulture);
            }
        }
        
        internal static string NoCansFoundException {
            get {
                return ResourceManager.GetString("NoCansFoundException", resourceCulture);
            }
        }
        
        internal static string NoExportableRecipeFound {
            get {
                return ResourceManager.GetString("NoExportableRecipeFound", resourceCulture);
            }
        }
        
        internal static string NoExportableRecipeSelected {
            get {
                return ResourceManager.GetString("NoExportableRecipeSelected", resourceCulture);
            }
        }
        
        internal static string NoExportFormat {
            get {
                return ResourceManager.GetString("NoExportFormat", resourceCulture);
            }
        }
        
        internal static string NoRecipesSelected {
            get {
                return ResourceManager.GetString("NoRecipesSelected", resourceCulture);
            }
        }
        
        internal static string Of {
            get {
                return ResourceManager.GetString("Of", resourceCulture);
            }
        }
        
        internal static string OverWriteCollections {
            get {
                return ResourceManager.GetString("OverWriteCollections", resourceCulture);
            }
        }
        
        internal static string OverWriteSubProducts {
            get {
                return ResourceManager.GetString("OverWriteSubProducts", resourceCulture);
            }
        }
        
        internal static string OverWriteSystems {
            get {
                return ResourceManager.GetString("OverWriteSystems", resourceCulture);
            }
        }
        
        internal static string PrismaPro {
            get {
                return ResourceManager.GetString("PrismaPro", resourceCulture);
            }
        }
        
        internal static string ProFilter {
            get {
                return ResourceManager.GetString("ProFilter", resourceCulture);
            }
        }
        
        internal static string Progress {
            get {
                return ResourceManager.GetString("Progress", resourceCulture);
            }
        }
        
        internal static string RecipesSameColorantSetException {
            get {
                return ResourceManager.GetString("RecipesSameColorantSetException", resourceCulture);
            }
        }
        
        internal static string RecipesSuccessfullyExported {
            get {
                return ResourceManager.GetString("RecipesSuccessfullyExported", resourceCulture);
            }
        }
        
        internal static string ScanningForExportableRecipes {
            get {
                return ResourceManager.GetString("ScanningForExportableRecipes", resourceCulture);
            }
        }
        
        internal static string ScanningForProductsAndSubproducts1 {
            get {
                return ResourceManager.GetString("ScanningForProductsAndSubproducts1", resourceCulture);
            }
        }
        
        internal static string ScanningForProductsAndSubproducts2 {
            get {
                return ResourceManager.GetString("ScanningForProductsAndSubproducts2", resourceCulture);
            }
        }
        
        internal static string SdfFilter {
            get {
                return ResourceManager.GetString("SdfFilter", resourceCulture);
            }
        }
        
        internal static string SelectedCansNotValid {
            get {
                return ResourceManager.GetString("SelectedCansNotValid", resourceCulture);
            }
        }
        
        internal static string SelectRecipes {
            get {
                return ResourceManager.GetString("SelectRecipes", resourceCulture);
            }
        }
        
        internal static string SetProductsAndSubproductsDone {
            get {
                return ResourceManager.GetString("SetProductsAndSubproductsDone", resourceCulture);
            }
        }
        
        internal static string Settings {
            get {
                return ResourceManager.GetString("Settings", resourceCulture);
            }
        }
        
        internal static string SubProduct {
            get {
                return ResourceManager.GetString("SubProduct", resourceCulture);
            }
        }
        
        internal static string System {
            get {
                return ResourceManager.GetString("System", resourceCulture);
            }
        }
        
        internal static string WrongFolderStructureException {
            get {
                return ResourceManager.GetString("WrongFolderStructureException", resourceCulture);
            }
        }
        
        internal static string XlsmFilter {
            get {
                return ResourceManager.GetString("XlsmFilter", resourceCulture);
            }
        }
        
        internal static string XlsxFilter {
            get {
                return ResourceManager.GetString("XlsxFilter", resourceCulture);
            }
        }
        
        internal static string Alralio {
            get {
                return ResourceManager.GetString("Alralio", resourceCulture);
            }
        }
    }
}
