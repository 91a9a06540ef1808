using System.Collections.Generic;
using System.Threading.Tasks;

namespace Selratia.Domain.Interfaces.Services.ImportExport
{
    /// <summary>
    /// Export exception handler
    /// </summary>
    public interface IExportExceptionHandler
    {
        /// <summary>
        /// Will wait until all tasks are finished and calls handle the exception.
        /// </summary>
        /// <param name="taskList">List of tasks</param>
        /// <returns>Task</returns>
        Task AwaitAllTaskOrHandleExceptionAsync(List<Task> taskList);
    }
}
