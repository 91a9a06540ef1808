namespace Selratia.Domain.Constants;

/// <summary>
/// Where a recipe export goes (the user settings' export type): a file, a database table or a
/// web service; NONE writes nothing and PER_LAB_DATA is the per-folder lab data export. File and
/// Recipe are older names of FILE, Database and DB_TABLE of DATABASE.
/// </summary>
public enum EXPORT_TYPE
{
    FILE = 0,
    DATABASE = 1,
    WEB_SERVICE = 2,
    NONE = 3,
    PER_LAB_DATA = 4,
    File = FILE,
    Recipe = FILE,
    Database = DATABASE,
    DB_TABLE = DATABASE
}
