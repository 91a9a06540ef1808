/*
 * Describes the two backup file kinds, a .cbak backup and a .bacpac data-tier application, as
 * fixed instances behind a private constructor, so they can be compared by reference. It builds
 * open-file dialog filters from them and maps a file name back to its kind.
 */
using System;
using System.Text;
using Selratia.Localization.Abstractions;

namespace Selratia.Database;

public class BackupFileType
{
    private const string ColibriBackupFileExtension = ".cbak";
    private const string BacPacFileExtension        = ".bacpac";

    public static readonly BackupFileType ColibriBackup = new(ColibriBackupFileExtension);
    public static readonly BackupFileType BacPacDataTierApplication = new(BacPacFileExtension);

    private BackupFileType(string fileExtension)
    {
        this.FileExtension = fileExtension;
    }

    public string FileExtension
    {
        get;
    }

    public string? Filter
    {
        get
        {
            // For .cbak this gives "(.cbak)|*.cbak".
            return $"({this.FileExtension})|*{this.FileExtension}";
        }
    }

    public bool IsBacPac()
    {
        return this == BacPacDataTierApplication;
    }

    public override string ToString()
    {
        return this.FileExtension;
    }

    /// <summary>
    /// Each type adds "&lt;localized label&gt; &lt;filter&gt;|" and the final pipe is removed, so
    /// two types give "label (.cbak)|*.cbak|label (.bacpac)|*.bacpac". At least one type is needed:
    /// with none, Remove is called with start -1 and throws ArgumentOutOfRangeException.
    /// </summary>
    public static string GetCombinedFileSelectionFilter(params BackupFileType[] types)
    {
        StringBuilder combinedFilter = new();
        foreach (var t in types)
        {
            combinedFilter.Append($"{LiteralsResx.BACKUP_FILES} {t.Filter}|");
        }

        combinedFilter.Remove(combinedFilter.Length - 1, 1); // remove ending '|'
        return combinedFilter.ToString();
    }

    private static bool IsBacPac(string fileName)
    {
        return fileName?.Contains(BacPacDataTierApplication.FileExtension) ?? false;
    }

    private static bool IsCbak(string fileName)
    {
        return fileName?.Contains(ColibriBackup.FileExtension) ?? false;
    }

    /// <summary>
    /// Throws when the name matches no known extension, quoting the name, or "?" for null.
    /// </summary>
    public static BackupFileType GetFromFileName(string? fileName)
    {
        var result = GetFromFileNameOrDefault(fileName);
        if (result == null)
        {
            throw new
                Exception("Unknown file extension for backup: '" + (fileName ?? "?") + "'");
        }

        return result;
    }

    /// <summary>
    /// Matching looks for the extension anywhere in the name, case-sensitively, and checks .bacpac
    /// first, so "a.cbak.bacpac" counts as BacPac. A null name, or one matching neither extension,
    /// gives null.
    /// </summary>
    public static BackupFileType? GetFromFileNameOrDefault(string? fileName)
    {
        if (IsBacPac(fileName ?? ""))
        {
            return BacPacDataTierApplication;
        }

        if (IsCbak(fileName ?? ""))
        {
            return ColibriBackup;
        }

        return null;
    }
}
