/*
 * Edits a chart layout in separate fields and writes the edits back only when applied. Update
 * copies the values from a LayoutModel, and any later edit through a setter raises
 * SettingsChanged. ApplyCommand rejects more than 1200 patches. It applies a layout directly when
 * neither dimension shrinks, and asks for confirmation when one does. ApplyChanges writes into the
 * same LayoutModel instance and raises ChangesApplied. Initialize must run before ApplyCommand,
 * because ApplyCommand reads the stored model.
 */
using System;
using System.Collections.Generic;
using static Selratia.Domain.Constants.ToastModel;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Ui.Modal.Models;
using Selratia.Ui.Modal.Services;
using Selratia.Ui.StripChartDefinition.LayoutDefinition.Models;
using ObriLin.Core;
using ObriLin.Core.Checks;
using ObriLin.Core.Commands;
using ObriLin.Core.Files;
using Selratia.Domain.Constants;
using Selratia.Localization.Abstractions;

namespace Selratia.Ui.StripChartDefinition.LayoutDefinition.ViewModels;

public class LayoutDefinitionViewModel
    : ColibriViewModel
{
    private readonly IWhiteLabelService whiteLabelService;
    /// <summary>
    /// Held by reference: ApplyChanges mutates this instance, so any holder of the same object sees
    /// the applied values.
    /// </summary>
    private LayoutModel layoutModel;
    private Action<IList<FileLoadResult>> loadFromCGatsFileAction;
    private Action clearAllPatchesAction;

    private bool chartCannotBeModified;
    private int numberOfRows;
    private int numberOfColumns;
    /// <summary>
    /// Target count of the layout as last loaded by Update. NumberOfTargets instead follows the
    /// pending edits.
    /// </summary>
    private int currentCharNumberOfTargets;
    private double patchWidth;
    private double patchHeight;
    private double rowSpace;
    private double columnSpace;
    private bool settingsChanged;

    public event ApplyChangesEventHandler ChangesApplied;
    public delegate void ApplyChangesEventHandler();

    public LayoutDefinitionViewModel(IWhiteLabelService whiteLabelService)
    {
        this.whiteLabelService = whiteLabelService;
    }

    /// <summary>
    /// The tooltip properties are computed from ChartCannotBeModified, so their changes are raised
    /// by hand before the values are loaded.
    /// </summary>
    public void Initialize(LayoutModel aLayoutModel, Action<IList<FileLoadResult>> newLoadFromCGatsFileAction, Action newClearAllPatchesAction, bool aChartCannotBeModified)
    {
        loadFromCGatsFileAction = newLoadFromCGatsFileAction;
        clearAllPatchesAction = newClearAllPatchesAction;
        ChartCannotBeModified = aChartCannotBeModified;
        OnPropertyChanged(nameof(ChartDimensionCannotBeModifiedToolTip));
        OnPropertyChanged(nameof(ActionNotPossibleToolTip));
        Update(aLayoutModel);
    }

    /// <summary>
    /// A null model throws. SettingsChanged is cleared last, because each setter above sets it to
    /// true.
    /// </summary>
    public void Update(LayoutModel aLayoutModel)
    {
        Check.ArgumentNullCheck(aLayoutModel, nameof(aLayoutModel), "Update");
        layoutModel = aLayoutModel;
        NumberOfRows = layoutModel.NumberOfRows;
        NumberOfColumns = layoutModel.NumberOfColumns;
        // For example, a 4 by 6 layout gives 24.
        CurrentCharNumberOfTargets = NumberOfColumns * NumberOfRows;
        PatchWidth = layoutModel.PatchWidthInMm;
        PatchHeight = layoutModel.PatchHeightInMm;
        RowSpace = layoutModel.RowSpaceInMm;
        ColumnSpace = layoutModel.ColumnSpaceInMm;
        SettingsChanged = false;
    }

    public string ChartDimensionCannotBeModifiedToolTip
    {
        get
        {
            return ChartCannotBeModified ? LiteralsResx.DimensionsCannotBeChangedBecauseJobHasMeasurements : string.Empty;
        }
    }

    public string ActionNotPossibleToolTip
    {
        get
        {
            return ChartCannotBeModified ? LiteralsResx.ActionIsNotPossibleBecauseJobHasMeasurements : string.Empty;
        }
    }
    
    public bool ChartCannotBeModified
    {
        get => chartCannotBeModified;
        private set => SetValue(ref chartCannotBeModified, value);
    }

    public int NumberOfRows
    {
        get => numberOfRows;
        set
        {
            SetValue(ref numberOfRows, value);
            SettingsChanged = true;
            OnPropertyChanged(nameof(NumberOfTargets));
        }
    }

    public int NumberOfColumns
    {
        get => numberOfColumns;
        set
        {
            SetValue(ref numberOfColumns, value);
            SettingsChanged = true;
            OnPropertyChanged(nameof(NumberOfTargets));
        }
    }

    /// <summary>
    /// Recomputed on each read; the row and column setters raise its change notification.
    /// </summary>
    public int NumberOfTargets => numberOfColumns * numberOfRows;

    public int CurrentCharNumberOfTargets
    {
        get => currentCharNumberOfTargets;
        private set => SetValue(ref currentCharNumberOfTargets, value);
    }

    public double PatchWidth
    {
        get => patchWidth;
        set
        {
            SetValue(ref patchWidth, value);
            SettingsChanged = true;
        }
    }

    public double PatchHeight
    {
        get => patchHeight;
        set
        {
            SetValue(ref patchHeight, value);
            SettingsChanged = true;
        }
    }

    public double RowSpace
    {
        get => rowSpace;
        set
        {
            SetValue(ref rowSpace, value);
            SettingsChanged = true;
        }
    }

    public double ColumnSpace
    {
        get => columnSpace;
        set
        {
            SetValue(ref columnSpace, value);
            SettingsChanged = true;
        }
    }

    public bool SettingsChanged
    {
        get => settingsChanged;
        private set => SetValue(ref settingsChanged, value);
    }
    
    /// <summary>
    /// The limit applies to rows times columns. For example, 30 by 40 is 1200 and allowed, while 30
    /// by 41 is 1230 and rejected with an error toast that stays on screen.
    /// </summary>
    [RamphastosCommand]
    public void ApplyCommand()
    {
        if (NumberOfRows * NumberOfColumns > 1200)
        {
            CreateToastr(string.Format(LiteralsResx.MaximumNumberOfPatches0Exceeded, 1200),
                whiteLabelService.JobName(), ToastrTypeEnum.Error, ToastrMessageTypeEnum.FixedOnScreen);
            return;
        }

        // Growing or keeping both dimensions applies at once, for example 10 by 12 to 10 by 14.
        // Shrinking either dimension needs confirmation even when the total grows, for example 10
        // by 12 to 9 by 20. Declining leaves the edits pending, with SettingsChanged still true.
        if (layoutModel.NumberOfRows <= NumberOfRows && layoutModel.NumberOfColumns <= NumberOfColumns)
        {
            ApplyChanges();
            return;
        }

        YesNoDialogSettings settings = CustomDialogUiService.YesNo(LiteralsResx.WARNING, LiteralsResx.DoYouReallyWantToModifyTheCurrentChart,
            result =>
            {
                if (result.MyResponse == YesNoDialogSettings.Yes)
                {
                    ApplyChanges();
                }
            }, false, Domain.Constants.ColibriModule.ColorQuality);

        PushCustomModalDialog(settings);
    }

    /// <summary>
    /// The model is fully updated before ChangesApplied fires, so handlers read the new values.
    /// </summary>
    private void ApplyChanges()
    {
        SettingsChanged = false;

        layoutModel.NumberOfRows = NumberOfRows;
        layoutModel.NumberOfColumns = NumberOfColumns;
        layoutModel.PatchWidthInMm = PatchWidth;
        layoutModel.PatchHeightInMm = PatchHeight;
        layoutModel.RowSpaceInMm = RowSpace;
        layoutModel.ColumnSpaceInMm = ColumnSpace;

        ChangesApplied?.Invoke();
    }

    /// <summary>
    /// The file results go to the owner's delegate unchanged; nothing happens when no delegate was
    /// supplied.
    /// </summary>
    [RamphastosCommand]
    public void OnCgatsFileLoadCommand(IList<FileLoadResult> fileLoadResults)
    {
        loadFromCGatsFileAction?.Invoke(fileLoadResults);
    }

    /// <summary>
    /// Nothing happens when no clear action was supplied.
    /// </summary>
    [RamphastosCommand]
    public void ClearAllPatchesCommand()
    {
        clearAllPatchesAction?.Invoke();
    }
}
