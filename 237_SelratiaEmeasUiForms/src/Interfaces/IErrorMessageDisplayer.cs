/*
 * Shows one error message, given as a string.
 */
namespace Selratia.Emeas.Ui.Forms.Interfaces;

public interface IErrorMessageDisplayer
{
    void ShowError(string errorMessage);
}
