/*
 * Backs a modal dialog that edits one AniloxRoller entity in place. Initialize stores the entity,
 * raises change notifications for every bound property and restores AutoGenerateName from the
 * user's saved editor settings. Each editable property writes straight through to the entity and
 * does nothing while no entity is set. Changes to the id, line values or units, and volume values
 * or units reassign Name to itself. When auto-generation is on, that makes the Name setter replace
 * the name with the entity's ConvenienceDisplayName. GetAniloxRoller hands back the same edited
 * instance.
 */
using System;
using System.Collections.Generic;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.Modal;
using ObriLin.Core;
using ObriLin.Core.Serialization;

namespace Selratia.Ui.AniloxRollerEditor.ViewModels;

public class EditAniloxRollerViewModel : RamphastosViewModel, IModalDialogViewModel
{
    private readonly IObjectFactory objectFactory;
    private bool autoGenerateName;

    public EditAniloxRollerViewModel(IObjectFactory objectFactory)
    {
        this.objectFactory = objectFactory;
        WatchPropertyChanges = false;
    }


    /// <summary>
    /// Null until Initialize, during which getters fall back to null, 0, default units or the
    /// current time.
    /// </summary>
    AniloxRoller AniloxRoller { get; set; }

    [RamphastosWatchOnClient]
    public bool AutoGenerateName
    {
        get => autoGenerateName;
        set
        {
            // Reassigning Name right after the flag changes regenerates the name at once when the
            // flag turns on, and keeps the current name when it turns off. The choice is then
            // stored in the user's editor settings so the next Initialize restores it.
            SetValue(ref autoGenerateName, value);
            Name = AniloxRoller?.Name;
            var userState = objectFactory.Create<IUserState>();
            userState.AniloxRollerEditorSettings.AutoGenerateName = value;
        }
    }

    [RamphastosWatchOnClient]
    public string? Id
    {
        get => AniloxRoller?.Id;
        set
        {
            if (AniloxRoller == null)
                return;

            AniloxRoller.Id = value;
            OnPropertyChanged();
            Name = AniloxRoller.Name;
        }
    }

    [RamphastosWatchOnClient]
    public string? Name
    {
        get => AniloxRoller?.Name;
        set
        {
            if (AniloxRoller == null)
                return;

            // With auto-generation on, the incoming value is ignored; if the client types "X", the
            // name stays ConvenienceDisplayName.
            AniloxRoller.Name = AutoGenerateName ? AniloxRoller.ConvenienceDisplayName : value;
            OnPropertyChanged();
        }
    }

    [RamphastosWatchOnClient]
    public string? Supplier
    {
        get => AniloxRoller?.Supplier;
        set
        {
            if (AniloxRoller == null)
                return;

            AniloxRoller.Supplier = value;
            OnPropertyChanged();
        }
    }

    [RamphastosWatchOnClient]
    public string? SupplierId
    {
        get => AniloxRoller?.SupplierId;
        set
        {
            if (AniloxRoller == null)
                return;

            AniloxRoller.SupplierId = value;
            OnPropertyChanged();
        }
    }
    
    [RamphastosWatchOnClient]
    public RollerLinesUnit.RollerLinesUnitEnum LinesUnitEnum
    {
        // Without an entity the default unit's enum is reported, just as numeric values report 0.
        get => AniloxRoller?.LinesUnitEnum ?? RollerLinesUnit.Default().Enum;
        set
        {
            if (AniloxRoller == null)
                return;

            AniloxRoller.LinesUnitEnum = value;
            OnPropertyChanged();
            // LinesInUserUnits is re-announced so the client rereads the value in the newly chosen
            // unit.
            OnPropertyChanged(nameof(LinesInUserUnits));
            Name = AniloxRoller.Name;
        }
    }

    [RamphastosWatchOnClient]
    public double LinesInUserUnits
    {
        get => AniloxRoller?.LinesInUserUnits ?? 0;
        set
        {
            if (AniloxRoller == null)
                return;

            AniloxRoller.LinesInUserUnits = value;
            // The unit is re-announced as well, so the client refreshes both fields after a value
            // change.
            OnPropertyChanged(nameof(LinesUnitEnum));
            OnPropertyChanged();
            Name = AniloxRoller.Name;
        }
    }

    [RamphastosWatchOnClient]
    public string? PrintingPressId
    {
        get => AniloxRoller?.PrintingPressId;
        set
        {
            if (AniloxRoller == null)
                return;

            AniloxRoller.PrintingPressId = value;
            OnPropertyChanged();
        }
    }

    [RamphastosWatchOnClient]
    public int? PrintUnitNumber
    {
        get => AniloxRoller?.PrintUnitNumber;
        set
        {
            if (AniloxRoller == null)
                return;

            AniloxRoller.PrintUnitNumber = value;
            OnPropertyChanged();
        }
    }

    [RamphastosWatchOnClient]
    public RollerVolumeUnit.RollerVolumeUnitEnum VolumeUnitEnum
    {
        get => AniloxRoller?.VolumeUnitEnum ?? RollerVolumeUnit.Default().Enum;
        set
        {
            if (AniloxRoller == null)
                return;

            AniloxRoller.VolumeUnitEnum = value;
            OnPropertyChanged();
            OnPropertyChanged(nameof(VolumeInUserUnits));
            Name = AniloxRoller.Name;
        }
    }

    [RamphastosWatchOnClient]
    public double VolumeInUserUnits
    {
        get => AniloxRoller?.VolumeInUserUnits ?? 0;
        set
        {
            if (AniloxRoller == null)
                return;

            AniloxRoller.VolumeInUserUnits = value;
            OnPropertyChanged(nameof(VolumeUnitEnum));
            OnPropertyChanged();
            Name = AniloxRoller.Name;
        }
    }

    public string? ColibriUser => AniloxRoller?.SelratiaUser;

    /// <summary>
    /// Without an entity both dates report the current UTC time, a new value on each read.
    /// </summary>
    public DateTime CreationDate => AniloxRoller?.CreationDate ?? DateTime.UtcNow;

    public DateTime ModificationDate => AniloxRoller?.ModificationDate ?? DateTime.UtcNow;

    public IList<RollerLinesUnit> AllRollerLinesUnits => RollerLinesUnit.AllRollerLinesUnits;

    public IList<RollerVolumeUnit> AllRollerVolumeUnits => RollerVolumeUnit.AllRollerVolumeUnits;

    /// <summary>
    /// The new entity is bound before notifications are raised, so the client rereads values from
    /// it.
    /// </summary>
    public void Initialize(AniloxRoller newAniloxRoller)
    {
        AniloxRoller = newAniloxRoller;
        OnPropertyChanged(nameof(Name));
        OnPropertyChanged(nameof(Id));
        OnPropertyChanged(nameof(Supplier));
        OnPropertyChanged(nameof(SupplierId));
        OnPropertyChanged(nameof(LinesUnitEnum));
        OnPropertyChanged(nameof(LinesInUserUnits));
        OnPropertyChanged(nameof(PrintingPressId));
        OnPropertyChanged(nameof(PrintUnitNumber));
        OnPropertyChanged(nameof(VolumeUnitEnum));
        OnPropertyChanged(nameof(VolumeInUserUnits));
        OnPropertyChanged(nameof(ColibriUser));
        OnPropertyChanged(nameof(CreationDate));
        OnPropertyChanged(nameof(ModificationDate));
        
        var userState = objectFactory.Create<IUserState>();
        // Runs last because the setter reads the new entity's Name; it also rewrites Name and
        // stores the same flag back into the settings.
        AutoGenerateName = userState.AniloxRollerEditorSettings.AutoGenerateName;
    }

    /// <summary>
    /// Returns the instance edited in place, or null before Initialize.
    /// </summary>
    public AniloxRoller? GetAniloxRoller() => AniloxRoller;

    /// <summary>
    /// Fixed at true for this dialog.
    /// </summary>
    public bool ModalModeActive => true;
}
