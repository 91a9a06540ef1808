/*
 * Backs a modal dialog in which the user ticks which recipes to replace. Initialize must run
 * first: it stores the title, the selection list and the confirm callback, and the commands rely
 * on them being set. Toggling one item or all items updates the AllSelected and NoneSelected
 * flags. OK passes the selected oids to the callback and then raises Close, while Cancel only
 * raises Close.
 */
namespace Selratia.Ui.Hub.ViewModels;

using System;
using System.Collections.Generic;
using System.Linq;
using Selratia.Framework.Architecture;
using Selratia.Ui.Hub.Views;
using Selratia.Ui.MultipleSelection.Models;
using Selratia.Ui.Modal;
using ObriLin.Core;
using ObriLin.Core.Commands;

public class ConfirmReplaceRecipesViewModel : ColibriViewModel, IClosableModalDialogViewModel
{
    private string title;
    private List<SelectionModel>? selectionModels;
    private bool allSelected;
    private bool noneSelected;
    private Action<IReadOnlyList<Guid>>? onConfirm;

    public ConfirmReplaceRecipesViewModel() => this.View = new ConfirmReplaceRecipesView();

    public void Initialize(string newTitle, List<SelectionModel> newSelectionModels, Action<IReadOnlyList<Guid>> newOnConfirm)
    {
        // A null or empty list is rejected, so AllSelected and NoneSelected are never both true
        // afterwards.
        Check.ArgumentListIsNotNullOrEmpty(newSelectionModels, nameof(newSelectionModels));
        Check.ArgumentNullCheck(newOnConfirm, nameof(newOnConfirm));

        this.Title = newTitle;
        this.onConfirm = newOnConfirm;
        this.SelectionModels = newSelectionModels;
        this.RecomputeSelectionSummary();
    }

    public bool ModalModeActive => true;

    public event System.Action? Close;

    public string Title
    {
        get => this.title;
        private set => this.SetValue(ref this.title, value);
    }

    public List<SelectionModel>? SelectionModels
    {
        get => this.selectionModels;
        private set => this.SetValue(ref this.selectionModels, value);
    }

    public bool AllSelected
    {
        get => this.allSelected;
        private set => this.SetValue(ref this.allSelected, value);
    }

    public bool NoneSelected
    {
        get => this.noneSelected;
        private set => this.SetValue(ref this.noneSelected, value);
    }

    private void RecomputeSelectionSummary()
    {
        this.AllSelected = this.SelectionModels!.All(s => s.IsSelected);
        this.NoneSelected = this.SelectionModels!.All(s => !s.IsSelected);
    }

    [RamphastosCommand]
    public void Select(Guid oid)
    {
        // An oid that is not in the list is ignored.
        SelectionModel? model = this.SelectionModels!.FirstOrDefault(s => s.Oid == oid);
        if (model == null)
        {
            return;
        }

        model.IsSelected = !model.IsSelected;
        // Items change in place, so the list change is raised by hand for the view to refresh.
        this.OnPropertyChanged(nameof(this.SelectionModels));
        this.RecomputeSelectionSummary();
    }

    [RamphastosCommand]
    public void ToggleSelectAll()
    {
        // If every item is selected, all are cleared; otherwise all become selected. Example: 2 of
        // 3 ticked gives 3 of 3.
        bool selectAll = !this.AllSelected;
        this.SelectionModels!.ForEach(s => s.IsSelected = selectAll);
        this.OnPropertyChanged(nameof(this.SelectionModels));
        this.RecomputeSelectionSummary();
    }

    [RamphastosCommand]
    public void OkCommand()
    {
        IReadOnlyList<Guid> selectedOids = this.SelectionModels!
            .Where(s => s.IsSelected)
            .Select(s => s.Oid)
            .ToList();

        // With nothing ticked the callback receives an empty list. It runs before Close is raised.
        this.onConfirm!.Invoke(selectedOids);
        this.OnClose();
    }

    [RamphastosCommand]
    public void CancelCommand() => this.OnClose();

    private void OnClose() => this.Close?.Invoke();
}
