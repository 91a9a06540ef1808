/*
 * Shows toast notifications. A synchronous call creates a plain toast that can carry an exception.
 * The async call creates a progress toast, which may take a cancel callback, and returns a Guid.
 * That Guid goes to UpdateToastrProgressAsync with a new message and progress value out of a
 * maximum.
 */
using static Selratia.Domain.Constants.ToastModel;
using System;
using System.Threading.Tasks;

namespace Selratia.Ui.Toastr;

public interface IToastProvider
{
    void CreateToastr(string message, string title, ToastrTypeEnum type, ToastrMessageTypeEnum messageType, Exception exception = null);

    Task<Guid> CreateToastrAsync(string message, string title, ToastrTypeEnum type, ToastrMessageTypeEnum messageType, int progressMax, int progressValue, Action onCancelAction = null);

    Task UpdateToastrProgressAsync(Guid toastId, string message, int progressMax, int progressValue);
}
