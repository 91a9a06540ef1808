/*
 * Export targets with explicit values, so reordering keeps them stable.
 */
namespace Selratia.Library.Backend.Abstractions.Enums;

public enum ExportTypeEnum
{
    File = 0,
    Database = 1,
    WebService = 2
}
