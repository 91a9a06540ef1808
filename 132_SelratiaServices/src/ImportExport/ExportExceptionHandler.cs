/*
 * Waits on a list of export tasks and rethrows the first failure in a form callers can tell apart:
 * the two domain validation exceptions are recreated with their message, and anything else is
 * wrapped in a plain Exception.
 */
using Selratia.Domain.Interfaces.Services.ImportExport;

namespace Selratia.Services.ImportExport;

public class ExportExceptionHandler : IExportExceptionHandler
{
    public async Task AwaitAllTaskOrHandleExceptionAsync(List<Task> taskList)
    {
        // wait until either there is an exception...
        var taskWithException = await Task.WhenAny(taskList);
        // WhenAny returns the first task to finish, whether it succeeded, faulted or was canceled;
        // an empty list makes it throw ArgumentException.
        if (taskWithException.Status == TaskStatus.Faulted)       // ...if yes: throw exception
        {
            if (taskWithException.Exception?.InnerExceptions != null && taskWithException.Exception.InnerExceptions.Count > 0)
            {
                // Only the first inner exception is inspected, and its type must match exactly, so
                // subclasses fall into the generic branch.
                if (taskWithException.Exception.InnerExceptions[0].GetType() == typeof(Domain.ImportExport.SelectedCansNotValidException))
                {
                    // The new instance carries only the message, not the original stack trace.
                    throw new Domain.ImportExport.SelectedCansNotValidException(taskWithException.Exception.InnerExceptions[0].Message);
                }
                else if (taskWithException.Exception.InnerExceptions[0].GetType() == typeof(Domain.ImportExport.ProductFolderStructureNotValidException))
                {
                    throw new Domain.ImportExport.ProductFolderStructureNotValidException(taskWithException.Exception.InnerExceptions[0].Message);
                }
                else
                {
                    throw new Exception(taskWithException.Exception.InnerExceptions[0].Message, taskWithException.Exception.InnerExceptions[0]);
                }
            }
            // Reached only when the faulted task's AggregateException has no inner exceptions.
            if (taskWithException.Exception != null)
            {
                if (taskWithException.Exception.GetType() == typeof(Domain.ImportExport.SelectedCansNotValidException))
                {
                    throw new Domain.ImportExport.SelectedCansNotValidException(taskWithException.Exception.Message);
                }
                else if (taskWithException.Exception.GetType() == typeof(Domain.ImportExport.ProductFolderStructureNotValidException))
                {
                    throw new Domain.ImportExport.ProductFolderStructureNotValidException(taskWithException.Exception.Message);
                }
                else
                {
                    throw new Exception(taskWithException.Exception.Message, taskWithException.Exception);
                }
            }
            else
            {
                throw new Exception("Export failed");
            }
        }
        else            // ... if no: wait longer until all tasks are finished
        {
            // Tasks that fault after the first one finished are not mapped here; awaiting WhenAll
            // rethrows one of their exceptions unchanged, and a canceled first task also ends up
            // here.
            await Task.WhenAll(taskList);
        }
    }
}
