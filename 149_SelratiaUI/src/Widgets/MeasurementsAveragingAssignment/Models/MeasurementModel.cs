/*
 * Observable model for one measurement slot. Factory methods give a slot its id and display name.
 * AffectMeasure fills the slot with a measurement, and ResetAllExceptSelectionState empties it
 * again. Setters go through SetValue for change notification, and a spectrum change also raises
 * IsUndefined.
 */
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Notification;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Localization.Abstractions;

namespace Selratia.Ui.Widgets.MeasurementsAveragingAssignment.Models;

public class MeasurementModel : NotifyingObject
{
    #region Factory methods

    /// <summary>
    /// Target slots keep the caller's id, but their name carries no number.
    /// </summary>
    public static MeasurementModel CreateTargetOverWhiteMeasurementModel(int id) => CreateMeasurementModel(id, LiteralsResx.TARGET + " " + LiteralsResx.OVER_WHITE);
    public static MeasurementModel CreateTargetOverBlackMeasurementModel(int id) => CreateMeasurementModel(id, LiteralsResx.TARGET + " " + LiteralsResx.OVER_BLACK);

    /// <summary>
    /// Both average slots get the fixed id -1, so any lookup by id sees the two averages under the
    /// same value.
    /// </summary>
    public static MeasurementModel CreateOverWhiteAverageMeasurementModel() => CreateMeasurementModel(-1, LiteralsResx.AVERAGE + " " + LiteralsResx.OVER_WHITE);
    public static MeasurementModel CreateOverBlackAverageMeasurementModel() => CreateMeasurementModel(-1, LiteralsResx.AVERAGE + " " + LiteralsResx.OVER_BLACK);
    
    /// <summary>
    /// The id is appended to the name; for example, id 2 gives the over-white text followed by "
    /// 2".
    /// </summary>
    public static MeasurementModel CreateOverWhiteMeasurementModel(int id) => CreateMeasurementModel(id, LiteralsResx.OVER_WHITE + " " + id);
    public static MeasurementModel CreateOverBlackMeasurementModel(int id) => CreateMeasurementModel(id, LiteralsResx.OVER_BLACK + " " + id);

    private static MeasurementModel CreateMeasurementModel(int id, string name)
    {
        return new MeasurementModel
        {
            Id = id,
            Name = name
        };
    }

    #endregion

    #region Public methods

    /// <summary>
    /// Id, Name and IsSelected survive the reset. Oid becomes Guid.Empty rather than null, and the
    /// null spectrum makes IsUndefined true.
    /// </summary>
    public void ResetAllExceptSelectionState()
    {
        ColorPreview = string.Empty;
        Oid = Guid.Empty;
        Spectrum = null;
    }

    public void AffectMeasure(Guid anOid, ISingleMeasurementModel aSingleMeasurementModel, string aColorPreview)
    {
        Oid = anOid;
        Spectrum = aSingleMeasurementModel;
        ColorPreview = aColorPreview;
    }

    #endregion

    #region Id property

    private int id;

    public int Id
    {
        get => id;
        private set => SetValue(ref id, value);
    }

    #endregion

    #region Name property

    private string? name;

    public string? Name
    {
        get => name;
        set => SetValue(ref name, value);
    }

    #endregion

    #region Oid property

    private Guid? oid;

    public Guid? Oid
    {
        get => oid;
        set => SetValue(ref oid, value);
    }

    #endregion

    #region Spectrum property

    private ISingleMeasurementModel? spectrum;

    [DoNotSerializeToUi]
    public ISingleMeasurementModel? Spectrum
    {
        get => spectrum;
        private set
        {
            SetValue(ref spectrum, value);
            // IsUndefined is computed from Spectrum and has no backing field, so its notification
            // must be raised by hand here, or bindings to it would go stale.
            OnPropertyChanged(nameof(IsUndefined));
        }
    }
    #endregion

    #region ColorPreview property

    private string? colorPreview;

    public string? ColorPreview
    {
        get => colorPreview;
        private set => SetValue(ref colorPreview, value);
    }

    #endregion

    #region IsUndefined property

    public bool IsUndefined => Spectrum == null;

    #endregion

    #region IsSelected property

    private bool isSelected;

    public bool IsSelected
    {
        get => isSelected;
        set => SetValue(ref isSelected, value);
    }

    #endregion
}
