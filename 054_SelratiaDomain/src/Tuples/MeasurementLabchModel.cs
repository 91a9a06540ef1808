/*
 * A settable model for one measurement's L, a, b, C and h values, with a colour preview, a name
 * and a timestamp. The colour values are nullable so a missing coordinate stays null rather than
 * zero. Each property reads and writes its own field.
 */
using Selratia.Domain.Abstractions.Tracking;

namespace Selratia.Domain.Tuples;

public class MeasurementLabchModel : ModelBase
{
    private double? l;
    public double? L
    {
        get => l;
        set => l = value;
    }
    
    private double? a;
    public double? A
    {
        get => a;
        set => a = value;
    }

    private double? b;
    public double? B
    {
        get => b;
        set => b = value;
    }

    private double? c;
    public double? C
    {
        get => c;
        set => c = value;
    }

    private double? h;
    public double? H
    {
        get => h;
        set => h = value;
    }

    /// <summary>
    /// Like name below, this starts as null despite its non-nullable type until a caller assigns
    /// it.
    /// </summary>
    private string colorPreview = null!;
    public string ColorPreview
    {
        get => colorPreview;
        set => colorPreview = value;
    }

    private string name = null!;
    public string Name
    {
        get => name;
        set => name = value;
    }

    private DateTime dateTime;
    public DateTime DateTime
    {
        get => dateTime;
        set => dateTime = value;
    }
}
