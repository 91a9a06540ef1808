/*
 * Defines the spectrometer driver for the SelveraP300 instrument type on a shared driver base. The
 * constructor passes that type and the "P300" string to the base. The driver takes its display
 * name from the instrument type, reports no internal-green SCE support, lists two UV filter
 * settings and loads an instrument picture from an embedded resource.
 */
using Selratia.Framework.DependencyInjection;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Spectrometer.Abstractions.OnTheWayOut;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Constants;
using ElneVia;
using GarleVia;

namespace SelveraP300;

public class SelveraP300SpectroDriver : SelveRaWifiBtDriverBase
{
    public static readonly InstrumentType MasterInstrumentType;
    private const string ImageFileName = "SelveraP300.P300.png";

    public SelveraP300SpectroDriver(IObjectFactory objectFactory)
        : base(objectFactory, MasterInstrumentType, "P300")
    {
    }

    /// <summary>
    /// A static constructor runs before any instance constructor, so the base constructor receives
    /// the assigned type rather than a default value.
    /// </summary>
    static SelveraP300SpectroDriver()
    {
        MasterInstrumentType = InstrumentType.SelveraP300;
    }

    protected override InstrumentType DriverMasterInstrumentType => MasterInstrumentType;
    public override string DriverDisplayName => DisplayName;
    public static string DisplayName => MasterInstrumentType.DisplayName;
    public override bool SupportSceInternalGreen() => false;

    public Image InstrumentImage
    {
        get
        {
            // Each read of the property opens the resource again and builds a new image; a missing
            // resource gives null.
            using var stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(ImageFileName);
            // Copying into a new Bitmap lets the image stay usable after the stream is disposed
            // when the getter returns.
            return stream != null ? new Bitmap(Image.FromStream(stream)) : null;
        }
    }

    public override List<UvFilter> GetSupportedUvFilter()
    {
        // A new list is built on every call, so a caller can change it without affecting later
        // calls.
        var list = new List<UvFilter>(2)
        {
            UvFilter.Included,
            UvFilter.Uv400
        };

        return list;
    }
}
