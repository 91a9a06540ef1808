namespace Selratia.Domain.Constants;

/// <summary>
/// Specifies the mode for handling imports between existing ingredients in the database and those in the import file.
/// The mode determines how imports are handled if ingredients already exist in the database or not. Ingredients of the
/// import file are compared with those in the database based on the ingredient name in the database (the first row of the Excel file).
/// The names must be strictly identical for an import to be considered as such.
/// </summary>
public enum IMPORT_OPTIONS
{
    /// <summary>
    /// All ingredients that do not exist in the database are imported; if an ingredient already exists, it is updated.
    /// </summary>
    IMPORT_NEW_UPDATE_EXISTING,

    /// <summary>
    /// Existing ingredients in the database are not updated.; only mixing formulas for new ingredients are imported.
    /// </summary>
    IMPORT_ONLY,

    /// <summary>
    /// Only ingredients in the database are updated; ingredients that do not exist in the database are skipped.
    /// </summary>
    UPDATE_ONLY,

    /// <summary>
    /// Ingredients that do not exist in the database are imported independently from a possible different name of an existing ingredient.
    /// Note: If an ingredient with an identical name (i.e., the ingredient name in the database corresponds to a name given in the imported spreadsheet) already exists in the database,
    /// the ingredient from the import file will be added with the same name and then the import will continue in “normal” mode—”IMPORT_NEW_UPDATE_EXISTING”.
    /// <para>
    /// Existing ingredients in the database are updated with a new ingredient ID upon upload. The new mixing formula content is imported as well and added to the shipped mixing
    /// formulas in the database.
    /// </para>
    /// </summary>
    FORCE_IMPORT,

    // CmdLineController combines the command-line recipe import's folder flags into one value
    IgpSelected = 0x100, SubFoldersSelected = 0x200, FolderStructureSelected = 0x400,
}
