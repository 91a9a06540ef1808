/*
 * Describes one named, colored limit band with a range value and a display width. Each instance
 * gets a new sequential Guid when it is constructed. Only Width can change afterwards.
 */
using System.Globalization;
using Selratia.Domain.Abstractions.Notification;
using Selratia.Framework.SequentialGuids;

namespace Selratia.Ui.Widgets.JobLimits.Models;

public class JobLimitRange : NotifyingObject
{
    private string name;
    private string color;
    private double range;
    private double width;
    private Guid oid;

    public JobLimitRange(string aName, string aColor, double aRange, double aWidth = 0)
    {
        Oid = SequentialGuidCreator.NewGuid();
        Name = aName;
        Color = aColor;
        Range = aRange;
        // Width defaults to 0 when the caller does not supply it.
        Width = aWidth;
    }

    public string Name
    {
        get => name;
        private set => SetValue(ref name, value);
    }

    public string Color
    {
        get => color;
        private set => SetValue(ref color, value);
    }

    public double Range
    {
        get => range;
        private set => SetValue(ref range, value);
    }

    public double Width
    {
        get => width;
        set => SetValue(ref width, value);
    }

    /// <summary>
    /// Formats Width with two decimals under the invariant culture, so 12.5 becomes "12.50%" in any
    /// locale. It is recomputed on each read and raises no change notification of its own.
    /// </summary>
    public string WidthPercentage => Width.ToString("N2", CultureInfo.InvariantCulture) + "%";

    public Guid Oid
    {
        get => oid;
        private set => SetValue(ref oid, value);
    }
}
