/*
 * Holds the state of a modal submit dialog with a name, a label text and an error message, each
 * raising change notification through SetValue. SubmitCommand raises OnSubmit for its listeners,
 * and any exception a handler throws is caught and passed with the logger to
 * ShowErrorAndLogDetails instead of leaving the command.
 */
using System;
using Selratia.Domain.Constants;
using Selratia.Domain.Events;
using Selratia.Domain.Interfaces.Services;
using Selratia.Ui.Modal;
using Selratia.Framework.Interfaces;
using ObriLin.Core.Commands;

namespace Selratia.Ui.Library.ViewModels;

public class ChangeNameViewModel : ColibriViewModel, IModalSubmitDialogViewModel
{
    private readonly IColibriLoggerSingleton logger;
    private string name;
    private string nameLabelText;
    private string errorMessage;
    private RamphastosVoidCommand submitCommand;

    public ChangeNameViewModel(IColibriLoggerSingleton logger)
    {
        this.logger = logger;
    }

    public string Name
    {
        get => name;
        set => SetValue(ref name, value);
    }

    public string NameLabelText
    {
        get => nameLabelText;
        set => SetValue(ref nameLabelText, value);
    }

    public string ErrorMessage
    {
        get => errorMessage;
        set => SetValue(ref errorMessage, value);
    }

    /// <summary>
    /// Always true, so the dialog reports itself as modal.
    /// </summary>
    public bool ModalModeActive => true;

    public event SubmitEventHandler OnSubmit;

    /// <summary>
    /// Created on first access and cached in submitCommand; with no OnSubmit subscribers the
    /// command does nothing.
    /// </summary>
    public RamphastosVoidCommand SubmitCommand => submitCommand ?? CreateCommand(ref submitCommand, () =>
    {
        try
        {
            OnSubmit?.Invoke(new SubmitEventArgs());
        }
        catch (Exception exception)
        {
            ShowErrorAndLogDetails(logger, exception, ColibriModule.ColibriModuleEnum.Ui, nameof(SubmitCommand));
        }
    }, nameof(SubmitCommand));
}
