/*
 * Writes the recipes of a folder tree into one export, framed by header and footer text that comes
 * from running an XSLT over an empty ExportRecipeDS. The path-based overloads clear the configured
 * export file, fall back to the configured templates, set three export options and append header,
 * then folder recipes, then footer. The stream overload follows the same header, folders, footer
 * order against caller-supplied streams. Both count the exported recipes and return -1 when no
 * folder exports any.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Runtime.CompilerServices;
using System.Xml.XPath;
using System.Xml.Xsl;
using Selratia.Domain;
using Selratia.Biz.Datasets;
using Selratia.Biz.LocalSettings.Windows;
using Selratia.Domain.Constants;
using Selratia.Library.Backend.Abstractions.Interfaces;
using Selratia.XSLT;


namespace Selratia.ImportExportUI
{
    /// <summary>
    /// Exports the recipes of a set of folders into a single export file, framed by an optional header and footer created from XSLT templates.
    /// </summary>
    public class RecipeExportPerFolder
    {

        /// <summary>
        /// Shared by every overload for the folder lookup and the recipe serialisation.
        /// </summary>
        private readonly ImporterExporter importerExporter = new();

        public long ExportRecipesPerFolder(string folderPath, string headerXslt, string footerXslt, string delimiter = ":")
        {
            // Only the first character of delimiter is passed as the separator, so "::" acts as
            // ":" and an empty delimiter throws IndexOutOfRangeException.
            FolderDS foldersAndSubFolders = importerExporter.GetFoldersAndSubFolders(folderPath,
                delimiter[0].ToString(CultureInfo.InvariantCulture));
            return ExportRecipesPerFolder(foldersAndSubFolders, headerXslt, footerXslt);
        }

        /// <summary>
        /// Exports the recipes per folder.
        /// </summary>
        /// <param name="foldersAndSubfolders">The folders and subfolders.</param>
        /// <param name="overrideInfoMessageBox">Replaces the info message box.</param>
        /// <param name="overrideErrorWithMessage">Replaces the error message.</param>
        /// <param name="exportFileStream">The stream the export is written to.</param>
        /// <param name="exportStyleSheetStreamProducer">The style sheet used for the recipes.</param>
        /// <param name="exportRecipeHeaderXsltStream">The header XSLT.</param>
        /// <param name="exportRecipeFooterXsltStream">The footer XSLT.</param>
        /// <returns>long.</returns>
        public long ExportRecipesPerFolder(FolderDS foldersAndSubfolders, OverrideInfoMessageBox overrideInfoMessageBox, OverrideErrorWithMessage overrideErrorWithMessage, Stream exportFileStream, Stream exportStyleSheetStreamProducer, Stream exportRecipeHeaderXsltStream, Stream exportRecipeFooterXsltStream)
        {
            #region HEADER

            // The header must reach exportFileStream before any recipe; a null header stream
            // writes nothing.
            AppendIfExists(exportRecipeHeaderXsltStream, exportFileStream);

            #endregion

            #region FOLDERS

            // -1 means nothing was exported; it turns into 0 only at the first folder exporting at
            // least one recipe, so folders exporting 0, 2 and 5 give 7, while all zeros leave -1.
            long result = -1;

            foreach (FolderDS.FolderRow row in foldersAndSubfolders.Folder)
            {
                // Folders whose result set is null or empty are skipped.
                ResultDS resultDS = BusinessLayer.Results.GetResultByFolder(row.Folder_OID);
                if (resultDS != null && resultDS.Result.Count != 0)
                {
                    // Every folder writes into the same exportFileStream, so recipes follow one
                    // another between header and footer.
                    int exportedRecipes = importerExporter.RecipeToXml(resultDS,
                        foldersAndSubfolders,
                        true,
                        false,
                        EXPORT_TYPE.PER_LAB_DATA,
                        overrideInfoMessageBox,
                        overrideErrorWithMessage,
                        exportFileStream,
                        exportStyleSheetStreamProducer,
                        null,
                        null,
                        true
                        );
                    if (exportedRecipes > 0)
                    {
                        if (result == -1)
                        {
                            result = 0;
                        }

                        result += exportedRecipes;
                    }
                }
            }


            #endregion

            #region FOOTER

            // The footer is written last, even when no recipe was exported.
            AppendIfExists(exportRecipeFooterXsltStream, exportFileStream);

            #endregion

            return result;
        }




        public long ExportRecipesPerFolder(FolderDS foldersAndSubfolders, string headerXslt, string footerXslt)
        {
            // Throws when no export file is configured; otherwise the old file is deleted so the
            // appends below start from an empty file.
            ArgumentException.ThrowIfNullOrWhiteSpace(UserSettings.Instance.ExportFile);
            File.Delete(UserSettings.Instance.ExportFile);

            #region HEADER

            // A header path that is empty or not on disk is replaced by the configured template;
            // if that one is missing too, AppendIfExists writes nothing.
            if (string.IsNullOrEmpty(headerXslt) || !File.Exists(headerXslt))
            {
                headerXslt = UserSettings.Instance.ExportRecipeHeaderXslt;
            }

            AppendIfExists(headerXslt);

            #endregion

            #region FOLDERS

            // These values are set on the shared UserSettings instance and stay changed after the
            // export returns.
            UserSettings.Instance.ExportIgnoreDoublets = true;
            UserSettings.Instance.ExportIncludeProductionDetails = false;
            UserSettings.Instance.ExportType = 0;

            // Runs between header and footer so the recipes land in the middle of the file.
            long result = RecipesPerFolderToExportFile(foldersAndSubfolders);

            #endregion

            #region FOOTER

            // Same fallback as for the header: an unusable path is swapped for the configured
            // footer template.
            if (string.IsNullOrEmpty(footerXslt) || !File.Exists(footerXslt))
            {
                footerXslt = UserSettings.Instance.ExportRecipeFooterXslt;
            }

            AppendIfExists(footerXslt);

            #endregion

            return result;
        }

        /// <summary>
        /// Silently skips templates that are unset or not on disk.
        /// </summary>
        private void AppendIfExists(string xslt)
        {
            if (string.IsNullOrEmpty(xslt) || !File.Exists(xslt))
            {
                return;
            }

            // creates file based on xslt template
            using (FileStream xsltFileStream = new FileStream(xslt, FileMode.Open, FileAccess.Read, FileShare.Read, 4096, FileOptions.Asynchronous))
            using (FileStream resultStream = new FileStream(UserSettings.Instance.ExportFile, FileMode.Append, FileAccess.Write, FileShare.Write, 4096, FileOptions.Asynchronous))
            {
                AppendIfExists(xsltFileStream, resultStream);
            }
        }

        private void AppendIfExists(Stream xsltStream, Stream exportFileStream)
        {
            if (xsltStream == null)
            {
                return;
            }

            // The template is run over a new, empty ExportRecipeDS, so the output comes from the
            // template alone.
            DataSetXSLTransformer transformer = new DataSetXSLTransformer();
            transformer.Load(xsltStream);

            ExportRecipeDS resultDS = new ExportRecipeDS();
            transformer.Transform(resultDS, exportFileStream);
        }

        private long RecipesPerFolderToExportFile(FolderDS foldersAndSubfolders)
        {
            // Same -1 convention as the stream overload: -1 until some folder exports at least one
            // recipe.
            long result = -1;

            foreach (FolderDS.FolderRow row in foldersAndSubfolders.Folder)
            {
                ResultDS resultDS = BusinessLayer.Results.GetResultByFolder(row.Folder_OID);
                if (resultDS != null && resultDS.Result.Count != 0)
                {
                    // FileMode.Append keeps the header and earlier folders instead of overwriting
                    // them.
                    int exportedRecipes = importerExporter.RecipeToXml(resultDS, foldersAndSubfolders, false, FileMode.Append);
                    if (exportedRecipes > 0)
                    {
                        if (result == -1)
                        {
                            result = 0;
                        }

                        result += exportedRecipes;
                    }
                }
            }

            return result;
        }
    }
}
