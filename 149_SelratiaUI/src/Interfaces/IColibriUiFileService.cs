/*
 * Selecting a file yields a factory for a Stream rather than an open stream; saving takes a stream
 * factory, a file name and a filter, and returns Task<bool>.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Selratia.Domain.Constants;

namespace Selratia.Ui.Interfaces
{
    public interface IColibriUiFileService
    {
        Task<Func<Stream>> SelectFileAsync(IMainViewModel mainViewModel, FileDialogFilter fileFilter);

        Task<bool> SaveFileAsync(IMainViewModel mainViewModel, FileDialogFilter fileFilter, string fileName, Func<Stream> fileStreamProvider);
    }
}
