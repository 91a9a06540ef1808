/*
 * Routes file selection and saving through the main view model's uploaded files and download file,
 * with no file dialog.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Selratia.Domain.Constants;
using Selratia.Ui.Interfaces;
using ObriLin.Core.Files;

namespace Selratia.Ui.ContextMenu;

public class RamphastosSelratiaUiFileService : IColibriUiFileService
{
    public Task<Func<Stream>> SelectFileAsync(IMainViewModel mainViewModel, FileDialogFilter fileFilter)
    {
        var uploadedFiles =
            mainViewModel.GetUploadedFiles();
        if (uploadedFiles.Count > 1)
        {
            throw new NotImplementedException();
        }

        var file = uploadedFiles.FirstOrDefault();

        // The stream is fetched only when the returned function is invoked, not when the task
        // completes.
        return Task.FromResult<Func<Stream>>(() => file.Filestream);
    }

    public Task<bool> SaveFileAsync(IMainViewModel mainViewModel, FileDialogFilter fileFilter, string fileName,
        Func<Stream> fileStreamProvider)
    {
        // The stream provider is invoked at once, and the file ending is appended to the name
        // directly.
        mainViewModel.SetDownloadFile(new FileLoadResult(fileName + fileFilter.FileEnding, fileStreamProvider()));

        return Task.FromResult(true);
    }
}
