/*
 * Backs a modal dialog in which the user ticks entries from a list. Initialize must run before
 * either command, because it sets the title, the selection models, the full sample list and the
 * callback. OkCommand passes the Oids of the ticked entries, together with the unchanged sample
 * list, to that callback and then raises Close. CloseCommand only raises Close. The tick state
 * itself lives in the injected MultipleSelectionViewModel.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Selratia.Domain.DbEntities.SampleAggregate;

using Selratia.Framework.Architecture;

using Selratia.Ui.MultipleSelection.Models;
using Selratia.Ui.MultipleSelection.ViewModels;
using Selratia.Ui.Modal;
using Selratia.Ui.Modal.ViewModels;

using ObriLin.Core.Commands;

namespace Selratia.Ui.SampleSelection.ViewModels;

public class SampleSelectionViewModel : AbstractModalWithSubViewModel, IClosableModalDialogViewModel
{
    public SampleSelectionViewModel(MultipleSelectionViewModel multipleSelectionViewModel)
    {
        MultipleSelectionViewModel = multipleSelectionViewModel;
    }
    public void Initialize(string newTitle, List<SelectionModel> selectionModels, IList<AbstractSample> newAllAbstractSamples, Action<IList<Guid>, IList<AbstractSample>> newOkAction)
    {
        // Check throws when the list is null or empty or the callback is null; the title and the
        // sample list are not checked, so null is stored for either.
        Check.ArgumentListIsNotNullOrEmpty(selectionModels, nameof(selectionModels), nameof(Initialize));
        Check.ArgumentNullCheck(newOkAction, nameof(newOkAction), nameof(Initialize));
        Title = newTitle;
        abstractSamples = newAllAbstractSamples;
        okAction = newOkAction;
        MultipleSelectionViewModel.Initialize(selectionModels);
    }
    
    #region ClosableModalViewModel overrides

    public bool ModalModeActive => true;

    #endregion

    public event Action Close;

    #region Properties

    private string title;
    private Action<IList<Guid>, IList<AbstractSample>> okAction;
    private MultipleSelectionViewModel multipleSelectionViewModel;
    private IList<AbstractSample> abstractSamples;

    public string Title
    {
        get => title;
        private set => SetValue(ref title, value, nameof(Title));
    }

    public MultipleSelectionViewModel MultipleSelectionViewModel
    {
        get => multipleSelectionViewModel;
        private set => SetValue(ref multipleSelectionViewModel, value, nameof(MultipleSelectionViewModel));
    }

    #endregion

    #region Commands

    [RamphastosCommand]
    public void OkCommand()
    {
        // Oids keep the order of the models: three models with the first and third ticked give a
        // list of two Oids, first then third.
        var oids = multipleSelectionViewModel.SelectionModels.Where(s => s.IsSelected).Select(t => t.Oid).ToList();
        okAction.Invoke(oids, abstractSamples);
        OnClose();
    }

    [RamphastosCommand]
    public void CloseCommand()
    {
        OnClose();
    }

    private void OnClose()
    {
        // With no subscriber, closing does nothing.
        Close?.Invoke();
    }

    #endregion
}
