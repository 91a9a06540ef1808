/*
 * Shows an error message box through the shared MessageBoxHelper instance.
 */
using Selratia.Emeas.Ui.Forms.Interfaces;
using Selratia.Ui.Message.Windows;

namespace Selratia.Ui.Forms.Services;

public class ErrorMessageDisplayer : IErrorMessageDisplayer
{
    public void ShowError(string errorMessage)
    {
        MessageBoxHelper.Instance.Error(errorMessage);
    }
}
