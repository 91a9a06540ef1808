/*
 * Declares granting everyone full permissions on a file or a new directory.
 */
namespace Selratia.Domain.WinForms.Interfaces.Services;

public interface IFileService
{
    void GiveFullPermissionToEverybody(string fileName);
    void CreateDirectoryWithFullPermissionToEverybody(string path);
}
