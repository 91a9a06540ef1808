/*
 * Prints a report from a file path, returning a bool and an out message.
 */
namespace Selratia.Ui.Interfaces;

public interface IPdfDialog
{
    bool PrintReport(string filePath, out string message);
}
