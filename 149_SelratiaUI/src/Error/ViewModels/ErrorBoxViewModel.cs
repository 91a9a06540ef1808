/*
 * Model for a small error box: the message, whether the box shows at all, and optionally the log
 * file path with a command to open it. The constructor hides the box when the message is null,
 * empty or whitespace. Only when showLogFilePath is true does it resolve, through the service
 * locator, the logger helper that supplies the path and the command that opens files.
 */
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Commands;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Ui;
using ObriLin.Core;
using ObriLin.Core.Commands;

namespace Selratia.Ui.Error.ViewModels;

public class ErrorBoxViewModel : RamphastosViewModel
{
    private readonly IOpenFilePathCommand openFilePathCommand;
    private RamphastosVoidCommand openLogCommand = default!;
    private bool showView;
    private bool showLogFilePath;
    private string logFilePath = default!;
    private string message = default!;

    /// <summary>
    /// openFilePathCommand is assigned only when the box was built with showLogFilePath set to
    /// true. The command is created on its first read and passes the current LogFilePath.
    /// </summary>
    public RamphastosVoidCommand OpenLogCommand => openLogCommand ??= CreateCommand(ref openLogCommand, () => { openFilePathCommand.Execute(LogFilePath); });

    /// <summary>
    /// The single-argument form builds a box without a log file path.
    /// </summary>
    public ErrorBoxViewModel(string message) : this(message, false)
    {
    }

    public ErrorBoxViewModel(string message, bool showLogFilePath)
    {
        Message = message;
        if (string.IsNullOrWhiteSpace(message))
        {
            ShowView = false;
        }
        else
        {
            ShowView = true;
        }

        ShowLogFilePath = showLogFilePath;
        if (showLogFilePath)
        {
            ILoggerHelper loggerHelper = ServiceLocator.ObjectFactory.Create<ILoggerHelper>();
            LogFilePath = loggerHelper.GetLoggingFile();
            openFilePathCommand = ServiceLocator.ObjectFactory.Create<IOpenFilePathCommand>();
        }
    }

    public bool ShowView
    {
        get => showView;
        set => SetValue(ref showView, value);
    }

    public bool ShowLogFilePath
    {
        get => showLogFilePath;
        set => SetValue(ref showLogFilePath, value);
    }

    public string LogFilePath
    {
        get => logFilePath;
        set => SetValue(ref logFilePath, value);
    }

    public string Message
    {
        get => message;
        set => SetValue(ref message, value);
    }
}
