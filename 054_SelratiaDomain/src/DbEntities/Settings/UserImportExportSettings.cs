/*
 * Remembers one file name per import or export format as plain auto-properties, each tagged with a
 * short ModelProperty alias. Nothing assigns defaults, so a format that has never been used keeps
 * a null name.
 */
using Selratia.Domain.Abstractions;

namespace Selratia.Domain.DbEntities.Settings;

public class UserImportExportSettings
{
    [ModelProperty(PropertyAlias = "PdFiNa")]
    public string PdfFileName { get; set; }
    
    [ModelProperty(PropertyAlias = "CxFiNa")]
    public string CxfFileName { get; set; }

    [ModelProperty(PropertyAlias = "GsFiNa")]
    public string GseFileName { get; set; }
    
    [ModelProperty(PropertyAlias = "IMFiNa")]
    public string InkMakerFileName { get; set; }
    
    [ModelProperty(PropertyAlias = "VaFiNa")]
    public string ValetechRexsonFileName { get; set; }
    
    [ModelProperty(PropertyAlias = "InFiNa")]
    public string InovexFileName { get; set; }
    
    [ModelProperty(PropertyAlias = "DrFiNa")]
    public string DrGraphicsFileName { get; set; }

    [ModelProperty(PropertyAlias = "FlFiNa")]
    public string FluidFileName { get; set; }
}
