namespace Selratia.Services.Legacy.ColorHubExporters
{
    using System;
    
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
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
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Colibri.Services.Legacy.ColorHubExporters.TextRes", typeof(TextRes).Assembly);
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
        
        /// <summary>
        /// Looks up a localized string similar to {0} ({1}) added to grid now.
        /// </summary>
        internal static string AddFolderToGrid {
            get {
                return ResourceManager.GetString("AddFolderToGrid", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to {0} added to grid now.
        /// </summary>
        internal static string AddRecipeToGrid {
            get {
                return ResourceManager.GetString("AddRecipeToGrid", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Removing invalid recipes...
        /// </summary>
        internal static string CleanupRecipes {
            get {
                return ResourceManager.GetString("CleanupRecipes", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Collection.
        /// </summary>
        internal static string Collection {
            get {
                return ResourceManager.GetString("Collection", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Collecting recipe ....
        /// </summary>
        internal static string CollectRecipe {
            get {
                return ResourceManager.GetString("CollectRecipe", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to belvito-shop.
        /// </summary>
        internal static string BelvitoShop {
            get {
                return ResourceManager.GetString("BelvitoShop", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to The following can(s) for this recipe could not be found.&lt;br&gt;You have to add the can(s) to the export job. {0} {1} Should the recipe be exported without the can(s)?.
        /// </summary>
        internal static string CouldNotFindFollowingCans {
            get {
                return ResourceManager.GetString("CouldNotFindFollowingCans", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to   Csv files (*.csv)|*.csv.
        /// </summary>
        internal static string CsvFilter {
            get {
                return ResourceManager.GetString("CsvFilter", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to selvera.
        /// </summary>
        internal static string Selvera {
            get {
                return ResourceManager.GetString("Selvera", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Group.
        /// </summary>
        internal static string DataGroup {
            get {
                return ResourceManager.GetString("DataGroup", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Error Details:.
        /// </summary>
        internal static string ErrorDetails {
            get {
                return ResourceManager.GetString("ErrorDetails", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Export failed.
        /// </summary>
        internal static string ExportFailed {
            get {
                return ResourceManager.GetString("ExportFailed", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Export was canceled.
        /// </summary>
        internal static string ExportWasCanceled {
            get {
                return ResourceManager.GetString("ExportWasCanceled", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Recipes loaded.
        /// </summary>
        internal static string FinishedLoadingRecipes {
            get {
                return ResourceManager.GetString("FinishedLoadingRecipes", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Folder.
        /// </summary>
        internal static string Folder {
            get {
                return ResourceManager.GetString("Folder", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Hero.
        /// </summary>
        internal static string Hero {
            get {
                return ResourceManager.GetString("Hero", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Checking if product and subproduct exist for recipe....
        /// </summary>
        internal static string IdentifyProductsAndSubproductsForRecipe {
            get {
                return ResourceManager.GetString("IdentifyProductsAndSubproductsForRecipe", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to The recipe could not be exported because:&lt;br&gt;it is an invalid recipe,&lt;br&gt;or you have to add the can(s) to the export job, {0} {1} {0} Should the recipe be exported without the can(s)?.
        /// </summary>
        internal static string InvalidRecipesNotExported {
            get {
                return ResourceManager.GetString("InvalidRecipesNotExported", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Italtinto.
        /// </summary>
        internal static string Italtinto {
            get {
                return ResourceManager.GetString("Italtinto", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Largo.
        /// </summary>
        internal static string Largo {
            get {
                return ResourceManager.GetString("Largo", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Current Transform Item.
        /// </summary>
        internal static string LastCurrentTransformItem {
            get {
                return ResourceManager.GetString("LastCurrentTransformItem", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Current Write Item.
        /// </summary>
        internal static string LastCurrentWriteItem {
            get {
                return ResourceManager.GetString("LastCurrentWriteItem", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Error Details:.
        /// </summary>
        internal static string LastErrorMessage {
            get {
                return ResourceManager.GetString("LastErrorMessage", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Loading folder structures from DB..
        /// </summary>
        internal static string LoadingFolderStructureFromDb {
            get {
                return ResourceManager.GetString("LoadingFolderStructureFromDb", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Loading recipes from DB ....
        /// </summary>
        internal static string LoadingRecipesFromDb {
            get {
                return ResourceManager.GetString("LoadingRecipesFromDb", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Lrc.
        /// </summary>
        internal static string Lrc {
            get {
                return ResourceManager.GetString("Lrc", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Lrf.
        /// </summary>
        internal static string Lrf {
            get {
                return ResourceManager.GetString("Lrf", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Lrp.
        /// </summary>
        internal static string Lrp {
            get {
                return ResourceManager.GetString("Lrp", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to The database file {0} is in a wrong format.   Make sure, it is an Access 2000 or higher database..
        /// </summary>
        internal static string Mdbfdt {
            get {
                return ResourceManager.GetString("Mdbfdt", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to The Colibri 2.x database {0} does not work with Colibri 3.0/4.0 software! To make the database work prpoerly with Colibri 3.0/4.0, the formulas need to be recalculated.
        ///  We will remove the unversionized recipes from DB, which means they won&apos;t show up in recipe grid at all.
        /// &lt;br&gt;Click &lt;b&gt;Yes&lt;/b&gt; to move and convert %SYSTEM% database and recalculate all formulas.
        /// &lt;br&gt;This may take a significant amount of time, depending on how many recipes there are in the database.
        /// &lt;br&gt;Click &lt;b&gt;No&lt;/b&gt; to not move the  %SYSTEM% database. (using LEGACY database).
        /// &lt;b&gt;Note:&lt;/b&gt; Clicking No will force Colibri [4.x] to use the (old) %SYSTEM% database
        /// in [4.x] folder, instead of the one in Colibri 4.0 [4.x] folder this legacy database contains incorrect formulas, and need to be recalculated using Colibri 2.x.
        /// &lt;br&gt;The  %SYSTEM% database is version unaware.
        /// .
        /// </summary>
        internal static string Mdbunv {
            get {
                return ResourceManager.GetString("Mdbunv", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to No cans were found.
        /// </summary>
        internal static string NoCansFoundException {
            get {
                return ResourceManager.GetString("NoCansFoundException", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to No Recipes found in any of the selected Folders..
        /// </summary>
        internal static string NoExportableRecipeFound {
            get {
                return ResourceManager.GetString("NoExportableRecipeFound", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Please select at least one recipe..
        /// </summary>
        internal static string NoExportableRecipeSelected {
            get {
                return ResourceManager.GetString("NoExportableRecipeSelected", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to No data was exported..
        /// </summary>
        internal static string NoExportFormat {
            get {
                return ResourceManager.GetString("NoExportFormat", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Please select at least one recipe..
        /// </summary>
        internal static string NoRecipesSelected {
            get {
                return ResourceManager.GetString("NoRecipesSelected", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to of.
        /// </summary>
        internal static string Of {
            get {
                return ResourceManager.GetString("Of", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Collection.
        /// </summary>
        internal static string OverWriteCollections {
            get {
                return ResourceManager.GetString("OverWriteCollections", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Sub Product.
        /// </summary>
        internal static string OverWriteSubProducts {
            get {
                return ResourceManager.GetString("OverWriteSubProducts", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to System.
        /// </summary>
        internal static string OverWriteSystems {
            get {
                return ResourceManager.GetString("OverWriteSystems", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to PrismaPro.
        /// </summary>
        internal static string PrismaPro {
            get {
                return ResourceManager.GetString("PrismaPro", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Sdf files (*.sdf)|*.sdf.
        /// </summary>
        internal static string ProFilter {
            get {
                return ResourceManager.GetString("ProFilter", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Progress.
        /// </summary>
        internal static string Progress {
            get {
                return ResourceManager.GetString("Progress", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Recipes cannot be exported because they use the same set of colorants: {0}.
        /// </summary>
        internal static string RecipesSameColorantSetException {
            get {
                return ResourceManager.GetString("RecipesSameColorantSetException", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to {0} recipes successfully exported..
        /// </summary>
        internal static string RecipesSuccessfullyExported {
            get {
                return ResourceManager.GetString("RecipesSuccessfullyExported", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Scanning for exportable Recipes ....
        /// </summary>
        internal static string ScanningForExportableRecipes {
            get {
                return ResourceManager.GetString("ScanningForExportableRecipes", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Product ,.
        /// </summary>
        internal static string ScanningForProductsAndSubproducts1 {
            get {
                return ResourceManager.GetString("ScanningForProductsAndSubproducts1", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Subproduct.
        /// </summary>
        internal static string ScanningForProductsAndSubproducts2 {
            get {
                return ResourceManager.GetString("ScanningForProductsAndSubproducts2", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Sdf files (*.sdf)|*.sdf.
        /// </summary>
        internal static string SdfFilter {
            get {
                return ResourceManager.GetString("SdfFilter", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to {0} of the selected recipe&apos;s cans are not valid (have not been colorimetered)..
        /// </summary>
        internal static string SelectedCansNotValid {
            get {
                return ResourceManager.GetString("SelectedCansNotValid", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Select all recipes from the Folder {0}.
        /// </summary>
        internal static string SelectRecipes {
            get {
                return ResourceManager.GetString("SelectRecipes", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Set Products and Subproducts done.
        /// </summary>
        internal static string SetProductsAndSubproductsDone {
            get {
                return ResourceManager.GetString("SetProductsAndSubproductsDone", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to Settings.
        /// </summary>
        internal static string Settings {
            get {
                return ResourceManager.GetString("Settings", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to {0} is not a valid Sub Productname..
        /// </summary>
        internal static string SubProduct {
            get {
                return ResourceManager.GetString("SubProduct", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to {0} is not a valid Systemname..
        /// </summary>
        internal static string System {
            get {
                return ResourceManager.GetString("System", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to The folderstructure of the database could not be read by the export-tool we removed the unversionized recipes from DB, which means they won&apos;t show up in recipe grid at all..
        /// </summary>
        internal static string WrongFolderStructureException {
            get {
                return ResourceManager.GetString("WrongFolderStructureException", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to   Xlsx files (*.xlsx)|*.xlsx.
        /// </summary>
        internal static string XlsFilter {
            get {
                return ResourceManager.GetString("XlsFilter", resourceCulture);
            }
        }
        
        /// <summary>
        /// Looks up a localized string similar to alralio.
        /// </summary>
        internal static string Alralio {
            get {
                return ResourceManager.GetString("Alralio", resourceCulture);
            }
        }
    }
}
