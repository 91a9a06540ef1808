/*
 * Supplies the full log file name and the base logs path.
 */
namespace Selratia.Emeas.Ui.Forms.Interfaces;

public interface IEmeasLogFilePathProvider
{
    string GetLogFullFilename();
    string GetBaseLogsPath();
}
