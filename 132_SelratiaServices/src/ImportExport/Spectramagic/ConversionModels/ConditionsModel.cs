/*
 * Holds the measurement conditions used when converting SMNX data, with defaults filled in by the
 * constructor.
 */
using Selratia.Domain.Constants;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Services.ImportExport.Spectramagic.ConversionModels;

public class ConditionsModel
{
    public string Mode { get; set; }

    public string Geometry { get; set; }

    public string Specular { get; set; }

    public string InstrumentSupplier { get; set; }

    /// <summary>
    /// Get-only, so every instance carries the fixed origin text set in the constructor.
    /// </summary>
    public string OriginInfo { get; }

    public string InstrumentType { get; set; }

    public string InstrumentSerialNumber { get; set; }

    public string Aperture { get; set; }

    public string Origin { get; set; }

    public int? CutOff { get; set; }
        
    public StdIlluminant Illuminant { get; set; }

    public StdObserver Observer { get; set; }

    public ConditionsModel()
    {
        Mode = "Reflectance";
        Geometry = GeometryType.GEOMETRY_D8.Code;
        Specular = SpecularType.SPEX.SpecularTypeCode;
        OriginInfo = "Imported from SMNX";
        // The supplier default is copied from one specific instrument constant, while
        // InstrumentType itself stays empty.
        InstrumentSupplier = Selratia.Spectrometer.Abstractions.Constants.InstrumentType.KONICA_MINOLTA_CM_3600A_3610A.InstrumentSupplier;
        InstrumentType = "";
        InstrumentSerialNumber = "";
        Aperture = "";
        Origin = SpectrumOriginType.Measured;
        // Illuminant and Observer start null and CutOff starts at zero until a caller sets them.
        CutOff = 0;
        Illuminant = null;
        Observer = null;
    }
}
