/*
 * Maps the program's folder types to file-dialog filter entries. A fixed set of static instances
 * each pairs a file extension with a delegate for its localized display name. Filter joins the two
 * into the pattern string a file dialog expects. TryGetFromFolderType picks the instance for a
 * folder type and a folder-or-file flag, and falls back to Undefined.
 */
using System;
using Selratia.Domain.Localization;
using Selratia.Framework.Architecture;
using Selratia.Localization.Abstractions;

namespace Selratia.Domain.Constants;

/// <summary>
/// The constructor is private, so the static fields below are the only instances and callers can
/// compare filters by reference.
/// </summary>
public class FileDialogFilter
{
    private FileDialogFilter(
        string fileEnding,
        Func<string> displayNameDelegate)
    {
        FileEnding          = fileEnding;
        // A delegate rather than a string delays the resource lookup until Filter is read, so the
        // text is fetched on each read instead of being fixed when the static fields are
        // initialized.
        DisplayNameDelegate = displayNameDelegate;
    }

    public string FileEnding { get; }

    private Func<string> DisplayNameDelegate { get; }

    public string Filter
    {
        // Returns the display name, then the extension in parentheses with a leading star, a pipe,
        // and the bare pattern; for a display name X and Recipe this gives X(*.crcp)|*.crcp.
        // FileEnding must keep its leading dot for the pattern to match files.
        get { return $"{DisplayNameDelegate.Invoke()}(*{FileEnding})|*{FileEnding}"; }
    }

    public static readonly FileDialogFilter Undefined =
        new FileDialogFilter(".undefined", () => LiteralsResx.UNDEFINED);

    public static readonly FileDialogFilter Backing =
        new FileDialogFilter(".csub", () => LiteralsResx.BACKING_FILES);

    public static readonly FileDialogFilter Catalog =
        new FileDialogFilter(".ccat", () => LiteralsResx.CATALOG_FILES);

    public static readonly FileDialogFilter CalibrationBacking =
        new FileDialogFilter(".ccsb", () => LiteralsResx.CALIBRATION_BACKING_FILES);

    public static readonly FileDialogFilter ColorantSet =
        new FileDialogFilter(".ccst", () => LiteralsResx.COLORANTSET_FILES);

    public static readonly FileDialogFilter Recipe =
        new FileDialogFilter(".crcp", () => LiteralsResx.RECIPE_FILES);

    public static readonly FileDialogFilter ColormatchTemplates =
        new FileDialogFilter(".ctpl", () => LiteralsResx.TEMPLATE_FILES);

    /// <summary>
    /// Unlike the others, this name is built by formatting a resource template with a customized
    /// literal, and both parts are looked up on every read.
    /// </summary>
    public static readonly FileDialogFilter Standard =
        new FileDialogFilter(".cstd", () => string.Format(LiteralsResx.Z0Files, CustomizedLiterals.Standard));

    public static readonly FileDialogFilter QcJob =
        new FileDialogFilter(".cqcj", () => LiteralsResx.QC_JOB_FILES);

    public static readonly FileDialogFilter ColorQualityJob =
        new FileDialogFilter(".ccqj", () => LiteralsResx.ColorQualityJobFiles);

    public static readonly FileDialogFilter ColorQualityTemplate =
        new FileDialogFilter(".ccqt", () => LiteralsResx.ColorQualityTemplateFiles);

    public static readonly FileDialogFilter ColorQualityJobFolder = new FileDialogFilter(
        ".ccqjf", () => LiteralsResx.ColorQualityJobFolderFiles);

    public static readonly FileDialogFilter ColorQualityTemplateFolder =
        new FileDialogFilter(".ccqtf", () => LiteralsResx.ColorQualityTemplateFolderFiles);

    public static readonly FileDialogFilter ColorQualityReportTemplate =
        new FileDialogFilter(".ccqrt", () => LiteralsResx.ColorQualityReportTemplateFiles);

    public static readonly FileDialogFilter ColorQualityReportTemplateFolder = new FileDialogFilter(
        ".ccqrtf", () => LiteralsResx.ColorQualityReportTemplateFolderFiles);

    public static readonly FileDialogFilter ProductTemplate =
        new FileDialogFilter(".cpt", () => LiteralsResx.ProductTemplateFiles);

    public static readonly FileDialogFilter ProductTemplateFolder =
        new FileDialogFilter(".cptf", () => LiteralsResx.ProductTemplateFolders);

    /// <summary>
    /// Only the color-quality, report-template, color-quality-template and product-template types
    /// depend on isFolder, choosing the folder extension when it is true; every other type ignores
    /// it.
    /// </summary>
    public static FileDialogFilter TryGetFromFolderType(bool isFolder, FolderType folderType)
    {
        Check.ArgumentNullCheck(folderType, "folderType", "TryGetFromFolderType");

        if (folderType == FolderType.ColorQuality)
        {
            if (isFolder == false)
                return ColorQualityJob;
            return ColorQualityJobFolder;
        }

        if (folderType == FolderType.ColorQualityReportTemplate)
        {
            if (isFolder == false)
                return ColorQualityReportTemplate;
            return ColorQualityReportTemplateFolder;
        }

        if (folderType == FolderType.ColorQualityTemplate)
        {
            if (isFolder == false)
                return ColorQualityTemplate;
            return ColorQualityTemplateFolder;
        }

        if (folderType == FolderType.ProductTemplate)
        {
            if (isFolder == false)
                return ProductTemplate;
            return ProductTemplateFolder;
        }

        if (folderType == FolderType.Backing)
            return Backing;

        if (folderType == FolderType.Catalog)
            return Catalog;

        if (folderType == FolderType.CalibrationBacking)
            return CalibrationBacking;

        if (folderType == FolderType.ColorantSet)
            return ColorantSet;

        if (folderType == FolderType.Result)
            return Recipe;

        if (folderType == FolderType.Template)
            return ColormatchTemplates;

        if (folderType == FolderType.Standard)
            return Standard;

        // Both QC job folder types share the single QcJob filter, so QC job folders and files get
        // the same .cqcj extension.
        if (folderType == FolderType.QcJob ||
            folderType == FolderType.QcJobFolder)
            return QcJob;

        // Any type not matched above yields Undefined rather than null, so callers always get a
        // usable filter once the argument check passes.
        return Undefined;
    }
}
