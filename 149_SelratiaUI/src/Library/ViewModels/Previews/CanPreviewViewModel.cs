/*
 * Holds the can data shown in a preview and counts its custom properties. The count is 0 when no
 * can is set or when its custom-property collection is null.
 */
using Selratia.Domain.DbEntities.TintingAggregate;
using ObriLin.Core;

namespace Selratia.Ui.Library.ViewModels.Previews;

public class CanPreviewViewModel : RamphastosViewModel
{
    public CanPreviewViewModel()
    {
        WatchPropertyChanges = false;
    }

    #region Properties

    #region SelectedCanData

    private CanData canData;

    public CanData SelectedCanData
    {
        get => canData;
        set => SetValue(ref canData, value);
    }

    #endregion SelectedCanData

    #region CustomPropertiesCount
    public int CustomPropertiesCount => SelectedCanData?.CustomProperties?.Count ?? 0;
    #endregion CustomPropertiesCount

    #endregion Properties
}
