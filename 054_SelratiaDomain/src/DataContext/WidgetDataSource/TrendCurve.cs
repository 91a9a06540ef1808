/*
 * Change-notifying model of one trend curve: its name, number, color, data rows, per-point status,
 * sample oids and selected sample. Every property setter goes through SetValue so bound views get
 * change notifications. A nested LimitModel names the linked limit by name and oid.
 * ContainsInvalidData scans the data for NaN values.
 */
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Notification;
using Selratia.Domain.Interfaces.Domain;
using System.Text.Json.Serialization;


namespace Selratia.Domain.DataContext.WidgetDataSource;

public class TrendCurve: NotifyingObject
{
    private string name;


    private int number;

    private string color;


    private double[][] data;


    private int[] status;

    private Guid[] oids;


    private int selectedSample;



    public string Name
    {
        get { return name; }
        set { SetValue(ref name, value, nameof(Name)); }
    }

    public int Number
    {
        get { return number; }
        set { SetValue(ref number, value, nameof(Number)); }
    }

    public string Color
    {
        get { return color; }
        set { SetValue(ref color, value, nameof(Color)); }
    }

    public double[][] Data
    {
        get { return data; }
        set { SetValue(ref data, value, nameof(Data)); }
    }

    /// <summary>
    /// Returns true at the first NaN found in any row. Data and each of its rows must be non-null,
    /// or the loops throw.
    /// </summary>
    public bool ContainsInvalidData()
    {
        foreach (var row in Data)
        {
            foreach (var col in row)
            {
                if (double.IsNaN(col))
                    return true;
            }
        }

        return false;
    }

    public int[] Status
    {
        get { return status; }
        set { SetValue(ref status, value, nameof(Status)); }
    }

    /// <summary>
    /// The oids stay on the server side and are not serialized to the UI.
    /// </summary>
    [DoNotSerializeToUi]
    public Guid[] Oids
    {
        get { return oids; }
        set { SetValue(ref oids, value, nameof(Oids)); }
    }

    public int SelectedSample
    {
        get { return selectedSample; }
        set { SetValue(ref selectedSample, value, nameof(SelectedSample)); }
    }

    /// <summary>
    /// A public field, not a property, so assigning it raises no change notification.
    /// </summary>
    public LimitModel CorrespondingLimitModel;

    /// <summary>
    /// Plain setters without SetValue, so changes here raise no notification.
    /// </summary>
    public class LimitModel : IHasReadableNameAndOid
    {
        private string name;

        private Guid oid;


        [DoNotSerializeToUi]
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        [DoNotSerializeToUi]
        public Guid Oid
        {
            get { return oid; }
            set { oid = value; }
        }
    }
}
