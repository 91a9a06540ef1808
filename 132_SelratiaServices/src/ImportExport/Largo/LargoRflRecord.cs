using System;

namespace Selratia.Services.ImportExport.Largo;

/// <summary>
/// Holds one sample read from an Rfl or Lrf file.
/// </summary>
public class LargoRflRecord(){
    /// <summary>
    /// Reflectance values, already converted to the target format when conversion is on.
    /// </summary>
    public double[] Spectrum { get; set; }
    /// <summary>
    /// Nome del sample
    /// </summary>
    public string Name { get; set; }

    /// <summary>
    /// Numero del sample
    /// </summary>
    public string Memo { get; set; }
    /// <summary>
    /// Data della misurazione
    /// </summary>
    public DateTime DateTime { get; set; }

}
