/*
 * Three import file kinds numbered 0 to 2, with None last at 2.
 */
namespace Selratia.Domain.Constants;

public enum IMPORT_FILE_TYPE
{
    Standard,
    Job,
    None,
}
