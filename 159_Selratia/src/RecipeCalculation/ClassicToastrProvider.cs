/*
 * Shows toast requests as message boxes through MessageBoxHelper, choosing the box by message
 * type. The asynchronous progress members return tasks that are already complete and display
 * nothing.
 */
using System;
using System.Threading.Tasks;
using Selratia.Domain.Constants;
using Selratia.Ui.Message.Windows;
using Selratia.Ui.Toastr;

namespace Selratia.RecipeCalculation
{
    public class ClassicToastrProvider : IToastProvider
    {
        public void CreateToastr(string message, string title, ToastModel.ToastrTypeEnum type,
            ToastModel.ToastrMessageTypeEnum messageType, Exception exception = null)
        {
            // The box depends only on messageType. Success has no box of its own and is shown as
            // information, the same as ToastInfo.
            switch (messageType)
            {
                case ToastModel.ToastrMessageTypeEnum.ToastInfo:
                    MessageBoxHelper.Instance.Information(message);
                    break;
                case ToastModel.ToastrMessageTypeEnum.ToastSuccess:
                    MessageBoxHelper.Instance.Information(message);
                    break;
                case ToastModel.ToastrMessageTypeEnum.ToastWarning:
                    MessageBoxHelper.Instance.Warning(message);
                    break;
                case ToastModel.ToastrMessageTypeEnum.ToastError:
                    MessageBoxHelper.Instance.Error(message);
                    break;
                default:
                    // Any value outside the four handled types, such as an undefined integer cast
                    // to the enum, throws instead of being ignored.
                    throw new ArgumentOutOfRangeException(nameof(messageType), messageType, null);
            }
        }

        public Task<Guid> CreateToastrAsync(string message, string title, ToastModel.ToastrTypeEnum type,
            ToastModel.ToastrMessageTypeEnum messageType, int progressMax, int progressValue, Action onCancelAction = null)
        {
           // The task is already finished, so awaiting callers continue at once, and no progress
           // toast exists to update later.
           return Task.FromResult(Guid.Empty);
        }
        public Task UpdateToastrProgressAsync(Guid toastId, string message, int progressMax, int progressValue)
        {
            return Task.CompletedTask;
        }
    }
}
