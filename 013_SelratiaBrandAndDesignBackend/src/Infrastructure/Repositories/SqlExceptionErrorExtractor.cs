/*
 * Extracts the duplicated name from a SQL Server duplicate-key message so that UnitOfWork can
 * report it in DuplicatedNameException.
 */
using System.Linq;
using System.Text.RegularExpressions;

namespace Selratia.BrandAndDesign.Backend.Infrastructure.Repositories;

public static class SqlExceptionErrorExtractor
{
    private static readonly Regex DuplicatedNameInFolderRegex = new Regex("(The duplicate key value is \\()([a-zA-Z0-9_\\-]*)(, )([^\\)]*)(\\))");

    public static string TryGetNameOfDuplicatedNameExceptionMessage(string sqlExceptionMessage)
    {
        Match match = DuplicatedNameInFolderRegex.Match(sqlExceptionMessage);
        // Group 4 is the text between ", " and ")". For "(abc, Logo)" it is "Logo", and the result
        // is an empty string when nothing matches.
        var duplicatedName = match.Groups.Values.ElementAtOrDefault(4);
        return duplicatedName?.Value ?? "";
    }
}
