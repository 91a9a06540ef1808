/*
 * Tracks per-item progress for the log panel and rebuilds the progress bar text whenever the
 * current or total item count changes.
 */
using Selratia.Framework.Interfaces;
using Selratia.Localization.Abstractions;

namespace Selratia.Ui.ImportExport.Parent.ViewModels;

public class LogViewModel: LogViewModelBase, IItemStatusLogViewModel
{
    private string itemName;
    private int    maxNumItems;
    private int    currentItem;

    public LogViewModel(IColibriLogger log): base(log)
    {
        ItemName = LiteralsResx.File;
    }

    public string ItemName
    {
        get => itemName;
        // Assigns without a notification or label refresh, so a new name appears only after the
        // next count change.
        set => itemName = value;
    }

    public int MaxNumItems
    {
        get => maxNumItems;
        set
        {
            // Compares before SetValue so the label is rebuilt only on a real change; CurrentItem
            // uses the same pattern.
            var valueChanged = maxNumItems != value;
            SetValue(ref maxNumItems, value);
            if (valueChanged)
            {
                UpdateProgressLabel();
            }
        }
    }

    public int CurrentItem
    {
        get => currentItem;
        set
        {
            var valueChanged = currentItem != value;
            SetValue(ref currentItem, value);
            if (valueChanged)
            {
                UpdateProgressLabel();
            }
        }
    }

    protected override void UpdateProgressLabel()
    {
        // When ProgressMax is zero the percentage becomes a literal "0 %"; otherwise
        // ProgressPercentage is shown with two decimals, so 12.5 appears as "12.50 %".
        ProgressBarText = ProgressMax != 0
            ? $"{ItemName} {CurrentItem} of {MaxNumItems}, {ProgressInfoText} ({ProgressPercentage:F2} %)"
            : $"{ItemName} {CurrentItem} of {MaxNumItems}, {ProgressInfoText} (0 %)";
    }
}
